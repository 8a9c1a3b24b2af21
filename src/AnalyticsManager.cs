/*
 * Sends usage events to Unity Analytics as named custom events. Every event carries the device's
 * unique identifier, and the mission events also carry the current mission number read from
 * PlayerManager's live data. GameStart runs once from Start, and the other methods are public for
 * game code to call. This class never assigns itself as the instance: Instance only finds an
 * existing object with FindObjectOfType.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class AnalyticsManager : MonoBehaviour
{

    private static AnalyticsManager m_Instance;

    public static AnalyticsManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<AnalyticsManager>();
            }

            return m_Instance;
        }
    }

    // Use this for initialization
    void Start ()
    {
        GameStart();
    }

    public void GameStart()
    {
        string analyticEvent = "Game Started";

        Dictionary<string, object> eventData = new Dictionary<string, object>();

        eventData.Add("device ID", SystemInfo.deviceUniqueIdentifier);

        Analytics.CustomEvent(analyticEvent, eventData);
    }

    public void OnShareNewsPaperArticle()
    {
        string analyticEvent = "Newspaper article shared";

        Dictionary<string, object> eventData = new Dictionary<string, object>();

        eventData.Add("device ID", SystemInfo.deviceUniqueIdentifier);
        // PlayerManager.Instance is read at call time, so the value sent is whatever
        // currentMission holds then. If no PlayerManager exists, accessing playerData throws a
        // NullReferenceException.
        eventData.Add("Mission No.", PlayerManager.Instance.playerData.currentMission);

        Analytics.CustomEvent(analyticEvent, eventData);
    }

    public void OnMissionStarted()
    {
        string analyticEvent = "Mission Started";

        Dictionary<string, object> eventData = new Dictionary<string, object>();

        eventData.Add("device ID", SystemInfo.deviceUniqueIdentifier);
        eventData.Add("Mission No.", PlayerManager.Instance.playerData.currentMission);

        Analytics.CustomEvent(analyticEvent, eventData);
    }

    public void OnMissionOver()
    {
        string analyticEvent = "Mission Over";

        Dictionary<string, object> eventData = new Dictionary<string, object>();

        eventData.Add("device ID", SystemInfo.deviceUniqueIdentifier);
        eventData.Add("Mission No.", PlayerManager.Instance.playerData.currentMission);

        Analytics.CustomEvent(analyticEvent, eventData);
    }
}

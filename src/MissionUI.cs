/*
 * Mission HUD. It shows the mission start pop-up, the completion picture, an info strip with its
 * tween, the citizens-remaining counter and the share button, and turns clicks into
 * MISSION_MANAGER calls. The OK button flips MISSION_MANAGER.isMissionActive: with no active
 * mission it starts the timer, and with an active one it clears the flag and enables the next
 * mission. Pop-ups appear only while MAIN_PEDESTRIAN reports the player alive. Sharing copies the
 * current mission's image from StreamingAssets to persistent storage and hands it to the native
 * share call.
 */
using UnityEngine;
using UnityEngine.UI;
using static ZENVOVIK.Pedestrian;
using ZENVOVIK;
using System.IO;
using static ZENVOVIK.MissionManager;
using static ZENVOVIK.ConfigSaver;

public class MissionUI : MonoBehaviour
{
	[SerializeField]
	private GameObject m_Mission;

	[Header("Texts")]
	[SerializeField]
	private Text m_MissionHeader;
	[SerializeField]
	private Text m_MissionSummary;
	[SerializeField]
	private Text m_MissionButtonText;
	[SerializeField]
	private Text m_MissionInfoText;
	public Text missionTimerText;
	[SerializeField]
	private Text m_RemainingPedsText;

	[Header("Others")]
	[SerializeField]
	private RawImage m_MissionInfoBG;
	[SerializeField]
	private EasyTween m_MissionInfoTween;
	[SerializeField]
	private Sprite[] m_MissionCompletedSprites;
	[SerializeField]
	private Image m_MissionCompletedImage;

	[Header("Game Objects")]
	public GameObject missionStartPopUp;
	public GameObject missionTimerGameObj;
	public GameObject missionFailed;
	public GameObject subMissionPopUp;
	[SerializeField]
	private GameObject m_RemainingPedsBG;
	[SerializeField]
	private GameObject m_CameraRendererImage;
	[SerializeField]
	private GameObject m_MissionCompleted;

	[Header("Audios")]
	[SerializeField]
	private AudioClip m_MissionCompleteAudioClip;

	/// <summary>
	/// Taken from this object in Awake, so MissionUI needs an AudioSource on the same object.
	/// </summary>
	private AudioSource m_AudioSource;

	bool m_MissionInfoOpen;

	// Use this for initialization
	void Awake()
	{
		m_AudioSource = GetComponent<AudioSource> ();
	}

	public void MissionStart(string missionDescription)
	{
		if (MAIN_PEDESTRIAN.GetAlive ()) {
			m_Mission.SetActive (true);
			m_MissionButtonText.text = "Start Mission";
			m_MissionHeader.text = "Mission";
			m_MissionSummary.text = missionDescription;
		}
	}

    public void MissionCompleted()
    {
        if (MAIN_PEDESTRIAN.GetAlive())
        {
            // currentMission is 1-based: mission 1 shows sprite 0, so the array needs one sprite
            // per mission.
            m_MissionCompletedImage.sprite = m_MissionCompletedSprites[PlayerManager.Instance.playerData.currentMission - 1];
            m_MissionCompleted.SetActive(true);

            // Skips the clip while the source is already playing, so repeated calls don't stack
            // it.
            if (!m_AudioSource.isPlaying)
            {
                m_AudioSource.PlayOneShot(m_MissionCompleteAudioClip);
            }
        }
    }

    public void ShowMissionInformation(string text)
	{
		m_MissionInfoText.text = text;
	}

	public void PlayInfoAnimation()
	{
		m_MissionInfoTween.OpenCloseObjectAnimation ();
	}

	/// <summary>
	/// When missionOver is true, the tween toggles only if the info background's alpha is at least
	/// 0.9; otherwise nothing happens. When false it always toggles.
	/// </summary>
	public void PlayMissionInfoAnimation(bool missionOver)
	{
		if(missionOver)
		{
			if(m_MissionInfoBG.color.a >= 0.9f)
			{
				m_MissionInfoTween.OpenCloseObjectAnimation ();
			}
		}
		else
		{
			m_MissionInfoOpen = true;
			m_MissionInfoTween.OpenCloseObjectAnimation ();
		}
	}

	public void OnOkButtonClick()
	{
		m_Mission.SetActive (false);

		// The enabled mission, if there is one, changes state before the active flag is read.
		if (MISSION_MANAGER.actualEnabledMission != null)
			MISSION_MANAGER.actualEnabledMission.ChangeMissionState ();

        if (MISSION_MANAGER.isMissionActive)
        {
            MISSION_MANAGER.isMissionActive = false;
            MISSION_MANAGER.EnableNextMission();
        }
        else
        {
            MISSION_MANAGER.isMissionActive = true;
            missionTimerGameObj.SetActive(true);
        }

    }

    public void OnStartMissionClick()
    {
        MISSION_MANAGER.InitialiseMission();
    }

    /// <summary>
    /// Cancel hides the contract, clears the active flag and moves to the next mission without
    /// calling ChangeMissionState.
    /// </summary>
    public void OnCancelMissionClick()
    {
        m_Mission.SetActive (false);
        MISSION_MANAGER.isMissionActive = false;
        MISSION_MANAGER.EnableNextMission();
    }

	public void SetPedsRemaining(int count)
	{
		m_RemainingPedsText.text = "Citizen Remaining -> " + count;
		// The text updates either way. A count of 0 or less hides both the counter background and
		// the camera render image.
		if(count > 0)
		{
			m_RemainingPedsBG.SetActive (true);
			m_CameraRendererImage.SetActive (true);
		}
		else
		{
			m_RemainingPedsBG.SetActive (false);
			m_CameraRendererImage.SetActive (false);
		}
	}

    public void OnShareButtonClick()
    {
        AnalyticsManager.Instance.OnShareNewsPaperArticle();

        // The image is named after the mission number: mission 3 uses "3.png".
        string imageName = PlayerManager.Instance.playerData.currentMission + ".png";
        string path = Path.Combine(Application.streamingAssetsPath, imageName);

        // WWW is used because StreamingAssets can sit inside the Android package, where File APIs
        // can't read it. The empty loop holds the main thread until loading finishes.
        WWW url = new WWW(path);
        while (!url.isDone)
        {
        }
        string fileName = Path.Combine(Application.persistentDataPath, imageName);
        // WriteAllBytes replaces any earlier copy with the same name.
        File.WriteAllBytes(fileName, url.bytes);

        // The message embeds a store link built from SuperConfigurator.BUNDLE_IDENTIFIER.
        string msg = " I just helped super hero to rescue citizen. Download the game here https://play.google.com/store/apps/details?id=" + SuperConfigurator.BUNDLE_IDENTIFIER;

        SunShineNativeShare.ShareSingleFile(fileName,"image/*",msg,SuperConfigurator.PRODUCT_NAME);
    }
}

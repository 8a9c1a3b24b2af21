// Stand-in for the OneSignal push SDK (not on this machine): records the init settings and logs the init.
using System.Collections.Generic;
using UnityEngine;

public class OneSignal
{
    public static UnityBuilder StartInit(string appId, string googleProjectNumber)
    {
        return new UnityBuilder(appId, googleProjectNumber);
    }

    public class UnityBuilder
    {
        public readonly string appID;
        public readonly string googleProjectNumber;
        public readonly Dictionary<string, bool> iOSSettings = new Dictionary<string, bool>();

        public UnityBuilder(string appId, string googleProjectNumber)
        {
            appID = appId;
            this.googleProjectNumber = googleProjectNumber;
        }

        public UnityBuilder Settings(Dictionary<string, bool> settings)
        {
            foreach (KeyValuePair<string, bool> pair in settings)
            {
                iOSSettings[pair.Key] = pair.Value;
            }
            return this;
        }

        /// <summary>
        /// Registers nothing for push, unlike OneSignal's EndInit, which starts the SDK.
        /// </summary>
        public void EndInit()
        {
            string text = "OneSignal init " + appID;
            foreach (KeyValuePair<string, bool> pair in iOSSettings)
            {
                text += " " + pair.Key + "=" + pair.Value;
            }
            Debug.Log(text);
        }
    }
}

/// <summary>
/// Empty here; OneSignal's result holds the notification and the action taken.
/// </summary>
public class OSNotificationOpenedResult
{
}

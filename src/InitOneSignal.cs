/*
 * Starts OneSignal push notifications when the scene starts. It builds the SDK with an app ID and
 * a project number, then passes two option flags, both set to true.
 */
using System.Collections.Generic;
using UnityEngine;

public class InitOneSignal : MonoBehaviour 
{
    void Start()
    {
        OneSignal.UnityBuilder builder = OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER");

        Dictionary<string, bool> optionVariables = new Dictionary<string, bool>();
        optionVariables.Add("kOSSettingsAutoPrompt", true);
        optionVariables.Add("kOSSettingsInAppLaunchURL", true);

        // Settings must be applied before EndInit, because EndInit completes the builder chain.
        builder.Settings(optionVariables);

        builder.EndInit();
    }

    private static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {

    }
}

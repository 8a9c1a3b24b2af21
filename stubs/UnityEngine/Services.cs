// Stand-in for Unity's Social API and legacy Analytics (Unity is not on this machine): sign-in
// always succeeds; reports, UI calls and analytics events are written to the log.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Debug.Log("Social: signed in");
                callback?.Invoke(true);
            }
        }

        private static LocalUser s_User = new LocalUser();

        public static ILocalUser localUser { get { return s_User; } }

        // Signs the user out again (for hosts that start over).
        internal static void ResetState()
        {
            s_User = new LocalUser();
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (s_User.authenticated)
            {
                Debug.Log("ReportProgress " + achievementID + " " + progress.ToString(CultureInfo.InvariantCulture));
            }
            callback?.Invoke(s_User.authenticated);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (s_User.authenticated)
            {
                Debug.Log("ReportScore " + board + " " + score);
            }
            callback?.Invoke(s_User.authenticated);
        }

        public static void ShowAchievementsUI()
        {
            Debug.Log("Social: achievements UI");
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Social: leaderboard UI");
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        /// <summary>
        /// Ok is the only result here, unlike Unity's AnalyticsResult, which also has failure
        /// values such as TooManyItems and NotInitialized.
        /// </summary>
        Ok
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var pairs = new List<string>();
            if (eventData != null)
            {
                foreach (KeyValuePair<string, object> pair in eventData)
                {
                    pairs.Add(pair.Key + "=" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
                }
            }
            Debug.Log("Analytics " + customEventName + " " + string.Join(", ", pairs));
            // Any event name and any number of parameters give Ok in this stub, while Unity's
            // CustomEvent can report a failure result.
            return AnalyticsResult.Ok;
        }
    }
}

// Start-up services of the menu scene: ads, push, remote flag, analytics, saves.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using ZENVOVIK;

namespace Game.Tests
{
    /// <summary>
    /// Drives the menu scene's start-up services and checks what they leave behind: engine log
    /// lines, PlayerPrefs keys and save files under DataPath. Each method sets the state it needs,
    /// loads the menu or calls the saver, and then asserts. Keys and servers are prepared before
    /// the scene loads, because start-up reads them at that point. The save checks reset the
    /// engine, or clear the static saver, between writing and reading, so a matching value can only
    /// have come from disk.
    /// </summary>
    public class ServiceTests : MenuTest
    {
        /// <summary>
        /// Counts the log lines that report a shown rewarded video, so the ad check can compare
        /// totals before and after a call instead of looking for a single entry.
        /// </summary>
        static int VideosShown()
        {
            return EngineHost.Log.Count(line => line.Contains("ironSource: rewarded video shown"));
        }

        [Fact]
        public void AdsInitAndShowAVideoAtStart()
        {
            // A nonzero ads count set before loading lets one run show both effects of start-up:
            // the key is reset to zero and one video is shown.
            PlayerPrefs.SetInt("ads", 5);
            LoadMenu();
            Assert.Equal(0, PlayerPrefs.GetInt("ads"));
            Assert.True(Logged("ironSource: init YOUR_IRONSOURCE_APP_KEY"));
            Assert.Equal(1, VideosShown());
            // Adding a fresh MainManager to the MainManager root and calling ShowAdNow must raise
            // the count from one to two.
            Example.Scenes.Root("MainManager").AddComponent<MainManager>().ShowAdNow();
            Assert.Equal(2, VideosShown());
        }

        [Fact]
        public void PushStartsWithBothSettings()
        {
            LoadMenu();
            Assert.True(Logged("OneSignal init YOUR_ONESIGNAL_APP_ID kOSSettingsAutoPrompt=True kOSSettingsInAppLaunchURL=True"));
        }

        [Theory]
        [InlineData("http://sample-studio.example/files/gameservicessa.php", true, 1)]
        [InlineData("http://ads.example/files/inhouseads.php", true, 0)]
        [InlineData("http://sample-studio.example/files/gameservicessa.php", false, 0)]
        public void RemoteFlagIsOneOnlyForYes(string url, bool serverUp, int flag)
        {
            // Seeding IN with 1 - flag (0 when 1 is expected, 1 when 0 is expected) means the
            // check passes only if the reply, or its failure, overwrote the key.
            PlayerPrefs.SetInt("IN", 1 - flag);
            if (!serverUp)
            {
                // With the server disposed the request fails, and that case expects 0.
                Server.Dispose();
            }
            EngineHost.LoadScene("MainMenu");
            // The url is set after the scene loads and before the wait; only the services url with
            // the server up expects 1.
            Object.FindObjectOfType<Unity3DAds>().baseUrl = url;
            AwaitReply(url);
            Assert.Equal(flag, PlayerPrefs.GetInt("IN"));
        }

        [Theory]
        [InlineData(null, "Game Started", "")]
        [InlineData("OnMissionStarted", "Mission Started", ", Mission No.=7")]
        [InlineData("OnMissionOver", "Mission Over", ", Mission No.=7")]
        [InlineData("OnShareNewsPaperArticle", "Newspaper article shared", ", Mission No.=7")]
        public void AnalyticsEventsCarryDeviceAndMission(string method, string analyticEvent, string mission)
        {
            LoadMenu();
            // Mission 7 is set after loading, so the start event carries no mission suffix while
            // each clicked event appends ", Mission No.=7".
            PlayerManager.Instance.playerData.currentMission = 7;
            if (method != null)
            {
                Click(typeof(AnalyticsManager), method);
            }
            Assert.True(Logged("Analytics " + analyticEvent + " device ID=" + SystemInfo.deviceUniqueIdentifier + mission));
        }

        // First run writes PlayerData.dat; quitting (exit dialog's No) saves it; the next run loads it.
        [Fact]
        public void MissionProgressIsSavedOnQuitAndLoadedNextRun()
        {
            LoadMenu();
            Assert.True(File.Exists(Path.Combine(DataPath, "PlayerData.dat")));
            PlayerManager.Instance.playerData.currentMission = 4;
            Object.FindObjectOfType<exitgame>().NoPressed();
            Assert.True(Logged("Quit"));
            // Reset followed by Register starts a new run, so mission 4 after the reload must come
            // from what was saved on quit.
            EngineHost.Reset();
            Example.Scenes.Register();
            LoadMenu();
            Assert.Equal(4, PlayerManager.Instance.playerData.currentMission);
        }

        [Fact]
        public void ConfigIsCreatedOnceSavedAndReadBack()
        {
            ConfigSaver.LoadIfNotExists();
            Assert.True(File.Exists(Path.Combine(DataPath, MainDefines.SAVE_NAME + MainDefines.VERSION_NUMBER + ".dat")));
            ConfigSaver first = ConfigSaver.CONFIG_SAVER;
            first.parameters.actualTotalCash = 777;
            first.parameters.listOfUnlockedWeapons[3] = 1;
            // A second call keeps the existing instance, so the unsaved edits are still on it.
            ConfigSaver.LoadIfNotExists();
            Assert.Same(first, ConfigSaver.CONFIG_SAVER);
            first.SaveConfig();
            // Clearing the static instance forces the next load to read the file written by
            // SaveConfig, which shows that 777 and weapon slot 3 persisted.
            ConfigSaver.CONFIG_SAVER = null;
            ConfigSaver.LoadIfNotExists();
            Assert.Equal((777, 1), (ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash, ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[3]));
        }
    }
}

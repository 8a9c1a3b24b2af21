// Menu scene jobs (cash, videos, invites, rating, sharing, more games, achievements, daily reward,
// exit dialog, menu hero, hero selection, starting the game), each from its handler to its result,
// and the rules they rest on.
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZENVOVIK;

namespace Game.Tests
{
    // The menu reaches its servers by URL: http_proxy points at the local server stand-in throughout.
    public abstract class MenuTest : GameTest, IDisposable
    {
        /// <summary>
        /// The server is created as the field initializer runs, before the constructor body, so
        /// ProxyUrl already exists when http_proxy is set; xUnit builds a new test-class instance
        /// per test, so each test gets its own server.
        /// </summary>
        protected readonly LocalWebServer Server = LocalWebServer.Start();

        protected MenuTest()
        {
            // This is a process-wide environment variable, so every request the menu makes during
            // the test goes through this server's proxy URL until Dispose clears it.
            Environment.SetEnvironmentVariable("http_proxy", Server.ProxyUrl);
        }

        /// <summary>
        /// Because MenuTest lists IDisposable itself, this `new` method is the one the interface
        /// call reaches. It tears down the base first, then stops the server, then removes the
        /// proxy variable.
        /// </summary>
        public new void Dispose()
        {
            base.Dispose();
            Server.Dispose();
            // Setting null deletes the variable, so later tests that do not derive from MenuTest
            // see no proxy.
            Environment.SetEnvironmentVariable("http_proxy", null);
        }

        /// <summary>
        /// The cash is written to the saved config and the in-memory singleton is dropped before
        /// the scene loads. The menu must then take the value from the saved file, not from this
        /// object. One frame runs so the scene's first-frame setup has filled its texts before any
        /// assertion.
        /// </summary>
        protected static void LoadMenu(int savedCash = 0)
        {
            // This guarantees CONFIG_SAVER is non-null before its parameters are written.
            ConfigSaver.LoadIfNotExists();
            ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash = savedCash;
            ConfigSaver.CONFIG_SAVER.SaveConfig();
            ConfigSaver.CONFIG_SAVER = null;
            EngineHost.LoadScene("MainMenu");
            EngineHost.RunFrames(1);
        }

        /// <summary>
        /// Returns null when no active object of T exists; StartGameGoesThroughLoading relies on
        /// that null after a scene change.
        /// </summary>
        protected static T Find<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        /// <summary>
        /// This is the non-generic form for types that arrive as InlineData values. Reflection
        /// binds the parameterless FindObjectOfType&lt;T&gt; to the given type and invokes it.
        /// </summary>
        protected static object Find(Type type)
        {
            return typeof(UnityEngine.Object).GetMethod("FindObjectOfType", Type.EmptyTypes).MakeGenericMethod(type).Invoke(null, null);
        }

        protected static void Click(Type type, string handler, object[] args = null)
        {
            // With args null the handler must take no parameters. An unknown handler name gives a
            // null MethodInfo, and the call throws. Exceptions raised inside the handler come back
            // wrapped in TargetInvocationException.
            type.GetMethod(handler).Invoke(Find(type), args);
        }

        // "Root/child/..." from an active root, inactive children too.
        protected static GameObject Obj(string path)
        {
            // A split count of 2 cuts only at the first slash, so "A/B/C" gives root "A" and child
            // path "B/C", which Transform.Find walks level by level.
            string[] parts = path.Split(new[] { '/' }, 2);
            // The leading slash restricts GameObject.Find to top-level objects. GameObject.Find
            // skips inactive objects, so the root must be active, while transform.Find also
            // reaches inactive children.
            GameObject root = GameObject.Find("/" + parts[0]);
            return parts.Length == 1 ? root : root.transform.Find(parts[1]).gameObject;
        }

        protected static string TextAt(string path)
        {
            return Obj(path).GetComponent<Text>().text;
        }

        // Web replies arrive on a background task: run frames until done (bounded).
        protected static bool RunUntil(Func<bool> done)
        {
            // The wait is capped at 1000 rounds of one frame plus a 5 ms sleep, so at least about
            // 5 s of wall-clock time passes before giving up; the sleep lets the background task
            // progress between frames.
            for (int i = 0; i < 1000 && !done(); i++)
            {
                EngineHost.RunFrames(1);
                Thread.Sleep(5);
            }
            // The final check counts a condition met on the last frame; on timeout it returns
            // false and the caller's assertion reports it.
            return done();
        }

        // Waits for a request to url that started earlier to have its reply (or its error).
        protected static void AwaitReply(string url)
        {
            // One frame first lets the earlier handler issue its own request.
            EngineHost.RunFrames(1);
            // This second request to the same URL serves as a marker: once it is done, the earlier
            // one is treated as settled too, whether it succeeded or failed, as when the server
            // was disposed.
            WWW probe = new WWW(url);
            RunUntil(() => probe.isDone);
            // The sleep and the two frames give the earlier request's callback time to be
            // delivered and acted on in the scene.
            Thread.Sleep(50);
            EngineHost.RunFrames(2);
        }
    }

    public class MenuTests : MenuTest
    {
        /// <summary>
        /// Select ends in a slash, so child names append directly, e.g. Select + "BuyText".
        /// </summary>
        const string Cash = "MenuCanvas/CashText", Select = "MenuCanvas/CharacterSelection/";
        /// <summary>
        /// For store rows the expected logged URL is this prefix followed by
        /// SuperConfigurator.BUNDLE_IDENTIFIER.
        /// </summary>
        const string Store = "market://details?id=";
        /// <summary>
        /// AwaitReply probes this address to know when the failed ad-list fetch has settled.
        /// </summary>
        const string AdList = "http://ads.example/files/inhouseads.php";

        [Fact]
        public void MenuShowsSavedCash()
        {
            LoadMenu(1234);
            // The label format is "$ " plus the cash, so 1234 shows as "$ 1234".
            Assert.Equal("$ 1234", TextAt(Cash));
        }

        [Theory]
        [InlineData("OnWatchVideo", 1000, true)]
        [InlineData("OnWatchVideox2", 2500, false)]
        public void VideoAddsCashAndShowsPopupOnlyUnder2500(string handler, int added, bool popup)
        {
            LoadMenu(100);
            // The pop-up starts in the opposite of its expected final state, so the final
            // assertion proves the handler set it. The first row starts hidden and must end shown;
            // the second starts shown and must end hidden.
            Obj("MenuCanvas/CongratsPopUp").SetActive(!popup);
            string atClose = null;
            // This captures the cash label at the moment the closed event fires, to show crediting
            // happened before closing.
            Action closed = () => atClose = TextAt(Cash);
            IronSourceEvents.onRewardedVideoAdClosedEvent += closed;
            try
            {
                Click(typeof(_ManageUI), handler);
            }
            finally
            {
                // Unsubscribing in finally keeps the static event from holding this lambda into
                // later tests, even when the click throws.
                IronSourceEvents.onRewardedVideoAdClosedEvent -= closed;
            }
            // Credited by the ad's reward callback, before the video closes.
            Assert.Equal("$ " + (100 + added), atClose);
            // Worked: 100 + 1000 gives "$ 1100" for the first row, 100 + 2500 gives "$ 2600" for
            // the second.
            Assert.Equal("$ " + (100 + added), TextAt(Cash));
            Assert.Equal(popup, Obj("MenuCanvas/CongratsPopUp").activeSelf);
            // The cash-received panel shows in both rows, unlike the congratulations pop-up.
            Assert.True(Obj("MenuCanvas/CashRecieved").activeSelf);
            Assert.True(Obj("MenuCanvas").GetComponent<AudioSource>().isPlaying);
            Assert.Equal(100 + added, SavedCash());
        }

        [Fact]
        public void InviteFriendsAdds2000()
        {
            LoadMenu(500);
            Find<_ManageUI>().InviteFriends();
            // 500 + 2000 gives "$ 2500".
            Assert.Equal("$ 2500", TextAt(Cash));
            Assert.Equal(2500, SavedCash());
        }

        [Theory]
        [InlineData(typeof(_ManageUI), "RateTheUs", Store)]
        [InlineData(typeof(_ManageUI), "FacebookLikes", Store)]
        [InlineData(typeof(exitgame), "LikePressed", "https://www.facebook.com/samplestudiogames/")]
        [InlineData(typeof(PauseScreen), "OnRateUsClick", Store)]
        public void RateAndLikeOpenPages(Type type, string handler, string url)
        {
            LoadMenu();
            // The PauseScreen is created on a root object from Example.Scenes rather than found in
            // the menu; the other types come from the loaded menu scene.
            object target = type == typeof(PauseScreen) ? Example.Scenes.Root("PauseScreen").AddComponent<PauseScreen>() : Find(type);
            type.GetMethod(handler).Invoke(target, null);
            // The Facebook row expects its URL unchanged.
            Assert.True(Logged("OpenURL: " + (url == Store ? Store + SuperConfigurator.BUNDLE_IDENTIFIER : url)));
        }

        [Fact]
        public void ShareHandsTextWithStoreLink()
        {
            LoadMenu();
            Find<_ManageUI>().OnClickShare();
            // The share text is checked as two fragments, its start and its end, so the words
            // between them are not pinned down.
            Assert.True(Logged("Share text: " + SuperConfigurator.PRODUCT_NAME + ": Download the "));
            Assert.True(Logged(" from here https://play.google.com/store/apps/details?id=" + SuperConfigurator.BUNDLE_IDENTIFIER));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void MoreGamesShowsAnotherGamesBanner(bool serverUp)
        {
            LoadMenu();
            if (!serverUp)
            {
                // Disposing the server before the click makes the ad-list request fail.
                Server.Dispose();
            }
            Find<_ManageUI>().MoreGames();
            GameObject banner = Obj("InHouseAd/AdBanner");
            if (!serverUp)
            {
                // The banner must stay hidden, so there is no condition to poll; the test waits
                // for the failed request to settle and only then checks.
                AwaitReply(AdList);
                Assert.False(banner.activeSelf);
                return;
            }
            Assert.True(RunUntil(() => banner.activeSelf));
            // Index in the server's list order, 0 to 3; index 1 is this game's own entry, and -1
            // means an unknown name.
            int ad = Array.IndexOf(new[] { "Harbor Racer", "This Game", "Block Farm", "Tile Puzzle" }, TextAt("InHouseAd/AdBanner/GameName"));
            // The first banner may be any listed ad except this game's own.
            Assert.True(ad == 0 || ad > 1);
            // Images are named by 1-based list position, so ad index 0 maps to "1.png"; the
            // texture's raw data must equal that file's bytes.
            byte[] image = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "ServerData", "ads.example", "images", (ad + 1) + ".png"));
            Assert.Equal(image, ((Texture2D)Obj("InHouseAd/AdBanner/GameImage").GetComponent<RawImage>().texture).GetRawTextureData());
        }

        // From any first ad, three steps go round the list once, past this game's own ad and the end.
        [Fact]
        public void NextAdSkipsThisGameAndWrapsAround()
        {
            LoadMenu();
            Find<_ManageUI>().MoreGames();
            Assert.True(RunUntil(() => Obj("InHouseAd/AdBanner").activeSelf));
            // The list in display order with this game's own entry removed.
            string[] cycle = { "Harbor Racer", "Block Farm", "Tile Puzzle" };
            string shown = TextAt("InHouseAd/AdBanner/GameName");
            for (int step = 0; step < 3; step++)
            {
                // The expected next ad wraps with modulo 3: from "Tile Puzzle" at index 2 the next
                // is index 0, "Harbor Racer".
                string next = cycle[(Array.IndexOf(cycle, shown) + 1) % 3];
                SolveDor.Ad.InHouseAd.Instance.OpenNextAd();
                Assert.True(RunUntil(() => TextAt("InHouseAd/AdBanner/GameName") == next));
                shown = next;
            }
            SolveDor.Ad.InHouseAd.Instance.OpenGameLink();
            // The store link is the fixed package prefix plus the shown name with spaces removed
            // and lower-cased, e.g. "Tile Puzzle" becomes "tilepuzzle".
            Assert.True(Logged("OpenURL: market://details?id=com.samplestudio." + shown.Replace(" ", "").ToLowerInvariant()));
        }

        [Theory]
        [InlineData("OnAchievementClick", "Social: achievements UI")]
        [InlineData("OnLeaderboardClick", "Social: leaderboard UI")]
        public void GameServiceScreenSignsInFirst(string handler, string screen)
        {
            LoadMenu();
            Click(typeof(_ManageUI), handler);
            // The first click only signs in: the login is logged but the screen is not opened.
            Assert.True(Logged("Login True"));
            Assert.False(Logged(screen));
            Click(typeof(_ManageUI), handler);
            // The screen opens only on the second click, once signed in.
            Assert.True(Logged(screen));
        }

        [Theory]
        [InlineData("KillAchievement", "Kill", 1, "FIRST_KILL")]
        [InlineData("KillAchievement", "Kill", 2, null)]
        [InlineData("RoadRampage", "RoadRampage", 5, "ROAD_RAMPAGE")]
        [InlineData("RoadRampage", "RoadRampage", 4, null)]
        [InlineData("MissionComplete", null, 70, "ALL_MISSIONS")]
        [InlineData("MissionComplete", null, 15, null)]
        public void AchievementsReportOnlyAtTheExactCount(string method, string counter, int count, string achievement)
        {
            LoadMenu();
            // Clicking achievements first signs in to the game service, so the report below can be
            // logged.
            Find<_ManageUI>().OnAchievementClick();
            if (counter != null)
            {
                // The counter rows store their count in PlayerPrefs, which the method reads;
                // MissionComplete instead takes the count as its argument.
                PlayerPrefs.SetInt(counter, count);
            }
            Click(typeof(GPGSManager), method, counter == null ? new object[] { count } : null);
            // Reports appear only at the thresholds in the rows: Kill at 1, RoadRampage at 5,
            // MissionComplete at 70. The counts 2, 4 and 15 report nothing.
            Assert.Equal(achievement != null, Logged("ReportProgress YOUR_ACHIEVEMENT_" + achievement));
        }

        [Fact]
        public void DailyRewardOkayShowsMenuAndAdds1000()
        {
            LoadMenu(10);
            Canvas reward = Obj("DailyRewards").GetComponent<Canvas>();
            // The daily reward canvas is already up when the menu loads.
            Assert.True(reward.enabled);
            Find<DailyRewards>().okayPressed();
            Assert.True(Obj("MenuCanvas").GetComponent<Canvas>().enabled);
            Assert.False(reward.enabled);
            Assert.True(Obj("DailyRewards").GetComponent<AudioSource>().isPlaying);
            // 10 saved plus the 1000 reward gives 1010 persisted.
            Assert.Equal(1010, SavedCash());
        }

        [Fact]
        public void ExitDialogStartsHiddenShowsAndHides()
        {
            LoadMenu();
            Canvas dialog = Obj("ExitGame/ExitCanvas").GetComponent<Canvas>();
            Assert.False(dialog.enabled);
            Find<exitgame>().OnExitPressed();
            Assert.True(dialog.enabled);
            // YesPressed closes the dialog canvas again.
            Find<exitgame>().YesPressed();
            Assert.False(dialog.enabled);
        }

        [Fact]
        public void MenuHeroCyclesIdleAnimations()
        {
            LoadMenu();
            Animator anim = Obj("Heroes/Hero1").GetComponent<Animator>();
            int last = 0, changes = 0;
            float lastChange = 0f;
            for (int frame = 0; frame < 3000; frame++)
            {
                EngineHost.RunFrames(1);
                int value = anim.GetInteger("anim");
                // The idle parameter stays in 0..1 for all 3000 frames.
                Assert.InRange(value, 0, 1);
                if (value != last)
                {
                    // Each change must come at least about 3 s after the previous one, with 0.01 s
                    // of float slack. Since lastChange starts at 0, the first change cannot come
                    // before Time.time 2.99.
                    Assert.True(Time.time - lastChange >= 2.99f);
                    changes++;
                    lastChange = Time.time;
                    last = value;
                }
            }
            Assert.True(changes >= 2);
        }

        [Theory]
        [InlineData(5000, true)]
        [InlineData(4999, false)]
        public void Hero2CostsExactly5000(int cash, bool bought)
        {
            LoadMenu(cash);
            CharacterSelection selection = Find<CharacterSelection>();
            // One right click from hero 1 shows hero 2, whose price label is checked.
            selection.OnRightButtonClick();
            Assert.Equal("Buy $5000", TextAt(Select + "BuyText"));
            selection.OnBuyClick();
            // Worked: 5000 buys, leaving 0 cash, Player 2, Char2 1 and Continue shown. 4999 fails,
            // showing LowCash and keeping cash, Player 1 and Char2 0.
            Assert.Equal(!bought, Obj(Select + "LowCash").activeSelf);
            Assert.Equal(bought, Obj(Select + "Continue").activeSelf);
            Assert.Equal((bought ? 2 : 1, bought ? 1 : 0), (PlayerPrefs.GetInt("Player"), PlayerPrefs.GetInt("Char2")));
            Assert.Equal(bought ? 0 : cash, SavedCash());
            selection.OnRightButtonClick();
            // The next right click wraps back to hero 1, which reads "Select" if hero 2 was bought
            // and became current, else "Selected".
            Assert.Equal(bought ? "Select" : "Selected", TextAt(Select + "BuyText"));
        }

        [Fact]
        public void ThreeVideosGiveHero2()
        {
            LoadMenu();
            CharacterSelection selection = Find<CharacterSelection>();
            // Left from hero 1 also lands on hero 2.
            selection.OnLeftButtonClick();
            selection.OnWatchVideoClick();
            selection.OnWatchVideoClick();
            // Two of three videos watched leaves 3 - 2 = 1.
            Assert.Equal("Watch 1 Videos", TextAt(Select + "WatchVideo/Text"));
            Assert.Equal(0, PlayerPrefs.GetInt("Char2"));
            selection.OnWatchVideoClick();
            // The third video both unlocks and selects hero 2 at once.
            Assert.Equal((2, 1), (PlayerPrefs.GetInt("Player"), PlayerPrefs.GetInt("Char2")));
            Assert.False(Obj(Select + "WatchVideo").activeSelf);
            Assert.Equal("Selected", TextAt(Select + "BuyText"));
        }

        [Fact]
        public void RightWrapsAndMovesTheCamera()
        {
            LoadMenu();
            CharacterSelection selection = Find<CharacterSelection>();
            Transform camera = Obj("Main Camera").transform;
            selection.OnRightButtonClick();
            // Three seconds give the camera time to finish moving; hero 2 sits at x 3 and hero 1
            // at x 0, checked to two decimals.
            EngineHost.RunSeconds(3f);
            Assert.Equal(2, selection.m_CurrentCharId);
            Assert.Equal(3f, camera.position.x, 2);
            selection.OnRightButtonClick();
            EngineHost.RunSeconds(3f);
            Assert.Equal(1, selection.m_CurrentCharId);
            Assert.Equal(0f, camera.position.x, 2);
        }

        [Fact]
        public void StartGameGoesThroughLoading()
        {
            bool gameBuilt = false;
            // Registering a builder for the game scene makes its load observable through
            // gameBuilt.
            EngineHost.RegisterScene(Constant.GAME_SCENE, () => gameBuilt = true);
            LoadMenu();
            Find<_ManageUI>().LoadTheGame();
            // After LoadTheGame the menu is gone but the game is not built yet; the loading scene
            // sits in between until Continue.
            Assert.Null(Find<_ManageUI>());
            Find<Loading>().OnContinueClick();
            Assert.True(gameBuilt);
            Assert.Null(Find<Loading>());
        }
    }
}

// The start: plays the host for the game's scripts. It builds the menu, clicks through it into the
// game scene, waits for the first mission, accepts it, turns the hero with the look touchpad, walks
// him with the joystick and prints what happens (Debug.Log lines and a few state lines marked "host:").
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using ZENVOVIK;

namespace Example
{
    /// <summary>
    /// Drives the game through one scripted session and returns the process exit code: 0 when no
    /// logged line mentions an exception, 1 otherwise. Main starts a local web server, points
    /// http_proxy at it and registers the scene builders. It then alternates engine steps
    /// (RunSeconds, RunFrames) with direct calls on scene components, in menu, loading, game order.
    /// After each stage it reads UI text, transforms or state back and prints them through Say, so
    /// the console shows the result of every step.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            // Dispose runs when the block ends, before the log is scanned for exceptions.
            using (LocalWebServer server = LocalWebServer.Start())
            {
                // The menu's ad and flag requests go to the local stand-in server.
                Environment.SetEnvironmentVariable("http_proxy", server.ProxyUrl);
                // The names loaded below (MainMenu, Loading, Constant.GAME_SCENE) get their
                // builders here, so this must run before the first LoadScene.
                Scenes.Register();

                EngineHost.LoadScene("MainMenu");
                EngineHost.RunSeconds(1f);
                // The path matches the MenuCanvas root and its CashText child built by
                // Scenes.MainMenu; the same Text is read again after the reward and the video.
                Text cash = GameObject.Find("MenuCanvas/CashText").GetComponent<Text>();
                Say("menu shows cash " + cash.text);
                // Dismisses the daily reward before any menu call, the order the menu scene is
                // built for.
                UnityEngine.Object.FindObjectOfType<DailyRewards>().okayPressed();
                _ManageUI menu = UnityEngine.Object.FindObjectOfType<_ManageUI>();
                menu.OnWatchVideo();
                Say("after the daily reward and a video: " + cash.text);
                UnityEngine.Object.FindObjectOfType<CharacterSelection>().OnBuyClick();
                Say("hero " + PlayerPrefs.GetInt("Player") + " selected");
                menu.LoadTheGame();
                Say("scene Loading");
                // A few frames let the Loading scene come up before its continue button is
                // pressed.
                EngineHost.RunFrames(5);
                UnityEngine.Object.FindObjectOfType<Loading>().OnContinueClick();
                Say("scene " + Constant.GAME_SCENE);

                EngineHost.RunFrames(2);
                Transform hero = Pedestrian.MAIN_PEDESTRIAN.transform;
                Say("hero spawned as " + hero.name + " at " + hero.position + ", camera on " + Camera.main.transform.parent.name);

                MissionUI missions = UIManager.Instance.Mission;
                Text info = missions.transform.Find("MissionInfo/Text").GetComponent<Text>();
                Transform contract = missions.transform.Find("MissionPopUp");
                EngineHost.RunSeconds(3f);
                Say("mission info: " + info.text);
                // Steps one frame at a time until the mission pop-up turns on, giving up after
                // 4000 frames; the lines after it read the pop-up either way.
                for (int frame = 0; frame < 4000 && !contract.gameObject.activeSelf; frame++)
                {
                    EngineHost.RunFrames(1);
                }
                Say("mission started: " + contract.Find("Header").GetComponent<Text>().text + ": "
                    + contract.Find("Summary").GetComponent<Text>().text.Trim());
                missions.OnOkButtonClick();
                EngineHost.RunFrames(2);
                Say("mission accepted: " + missions.missionTimerText.text + " / " + info.text);

                // A swipe on the look touchpad turns the hero (a quarter turn at the default sensitivity).
                CrossPlatformInputManager.SetAxis("MoveTouchpad_X", 1f);
                EngineHost.RunFrames(180);
                CrossPlatformInputManager.SetAxis("MoveTouchpad_X", 0f);
                Say("hero turned to heading " + hero.eulerAngles.y.ToString("0"));

                JoystickArea stick = UnityEngine.Object.FindObjectOfType<JoystickArea>();
                Vector3 start = hero.position;
                // Cash is captured before the walk, so the later line shows any change picked up
                // on the way.
                int before = ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;
                // Press at (200, 200), then drag to (200, 260): a straight 60-unit push along the
                // screen's y axis.
                stick.OnPointerDown(new PointerEventData { position = new Vector2(200f, 200f) });
                stick.OnDrag(new PointerEventData { position = new Vector2(200f, 260f) });
                EngineHost.RunSeconds(3f);
                Say("hero walked from " + start + " to " + hero.position + " (" + Pedestrian.MAIN_PEDESTRIAN.pedState + ")");
                // Released only after the three-second walk, so the state printed just before is
                // the one while walking.
                stick.OnPointerUp(new PointerEventData { position = new Vector2(200f, 260f) });
                EngineHost.RunFrames(2);
                Say("cash " + before + " -> " + ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash + ", hero " + Pedestrian.MAIN_PEDESTRIAN.pedState);

                EngineHost.RunSeconds(30f);
                Say("30 s later: hero at " + hero.position + ", " + missions.missionTimerText.text + " / " + info.text);
            }
            // Counts every logged line containing "Exception", from any step above; any count
            // above zero makes the exit code 1.
            int errors = EngineHost.Log.FindAll(line => line.Contains("Exception")).Count;
            Say(errors + " exceptions");
            return errors == 0 ? 0 : 1;
        }

        static void Say(string text)
        {
            Console.WriteLine("host: " + text);
        }
    }
}

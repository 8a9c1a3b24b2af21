// Base of every test: a fresh engine, a fresh save folder and the example's scene builders.
using System;
using System.IO;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using ZENVOVIK;

namespace Game.Tests
{
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            EngineHost.Reset();
            Directory.CreateDirectory(DataPath);
            EngineHost.SetPersistentDataPath(DataPath);
            ConfigSaver.CONFIG_SAVER = null;
            SceneConnector.PAUSE_MODE = SceneConnector.SPECIAL_PAUSE = SceneConnector.STORE_PAUSE = false;
            PedestrianManager.KILLED_PEOPLE_SINCE_LAST_RESTART = 0;
            VehicleManager.VehicleList.Clear();
            UnityEngine.Random.InitState(1);
            Example.Scenes.Register();
        }

        public void Dispose()
        {
            EngineHost.Reset();
            Directory.Delete(DataPath, true);
        }

        // The game scene as the menu leaves it: hero 1 chosen, "_GBA" loaded, Start run.
        protected static void LoadGame()
        {
            PlayerPrefs.SetInt("Player", 1);
            EngineHost.LoadScene(Constant.GAME_SCENE);
            EngineHost.RunFrames(2);
        }

        protected static bool RunUntil(Func<bool> done, float seconds)
        {
            for (int i = 0; i < seconds / 0.02f && !done(); i++)
            {
                EngineHost.RunFrames(1);
            }
            return done();
        }

        // A virtual button pressed for one frame, then released.
        protected static void Press(string button)
        {
            CrossPlatformInputManager.SetButtonDown(button);
            EngineHost.RunFrames(1);
            CrossPlatformInputManager.SetButtonUp(button);
            EngineHost.RunFrames(1);
        }

        protected static int SavedCash()
        {
            ConfigSaver.CONFIG_SAVER = null;
            ConfigSaver.LoadIfNotExists();
            return ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;
        }

        protected static GameObject Ui(string path)
        {
            return GameObject.Find("Canvas").transform.Find(path).gameObject;
        }

        protected static bool Logged(string text)
        {
            return EngineHost.Log.Exists(line => line.Contains(text));
        }
    }
}

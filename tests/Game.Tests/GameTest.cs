// Base of every test: a fresh engine, a fresh save folder and the example's scene builders.
using System;
using System.IO;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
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

        // Bodies settle on what they were put on: the hero's and a car's colliders start about 5 cm
        // above their feet, so they stand that much lower.
        protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.06f)
        {
            Assert.True(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected + ", was " + actual);
        }

        protected static bool Logged(string text)
        {
            return EngineHost.Log.Exists(line => line.Contains(text));
        }
    }
}

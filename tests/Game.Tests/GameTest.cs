// Base of every test: a fresh engine, a fresh save folder and the example's scene builders.
using System;
using System.IO;
using System.Linq;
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

        // The game with the weapons a save has unlocked ("101": rifle and bazooka).
        protected static void LoadGameWith(string unlocked)
        {
            ConfigSaver.LoadIfNotExists();
            for (int i = 0; i < unlocked.Length; i++)
            {
                ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[i] = unlocked[i] - '0';
            }
            ConfigSaver.CONFIG_SAVER.SaveConfig();
            ConfigSaver.CONFIG_SAVER = null;
            LoadGame();
        }

        // The street pedestrians PedestrianManager linked to the spawners near the hero.
        protected static Pedestrian[] StreetPeds()
        {
            return UnityEngine.Object.FindObjectsOfType<Pedestrian>().Where(p => p.weAreAI && p.LinkedSpawner).ToArray();
        }

        protected static void Arm(string unlocked)
        {
            LoadGameWith(unlocked);
            Hold("ChangeWeapon");
            EngineHost.RunSeconds(1.2f);
        }

        // A virtual button held for some frames, then released.
        protected static void Hold(string button, int frames = 2)
        {
            CrossPlatformInputManager.SetButtonDown(button);
            EngineHost.RunFrames(frames);
            CrossPlatformInputManager.SetButtonUp(button);
            EngineHost.RunFrames(1);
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

        // The stick held at (horizontal, vertical) for some seconds, then let go.
        protected static void Drive(float horizontal, float vertical, float seconds)
        {
            CrossPlatformInputManager.SetAxis("Joystick_Horizontal", horizontal);
            CrossPlatformInputManager.SetAxis("Joystick_Vertical", vertical);
            EngineHost.RunSeconds(seconds);
            CrossPlatformInputManager.SetAxis("Joystick_Horizontal", 0f);
            CrossPlatformInputManager.SetAxis("Joystick_Vertical", 0f);
        }

        // Drives the player's vehicle to a point as a player does: full ahead, steering towards it,
        // until it is within reach (then the stick is let go).
        protected static bool DriveTo(Vector3 target, float reach, float seconds)
        {
            Transform vehicle = MainManager.MAIN_MANAGER.mainCharacter.transform;
            bool reached = RunUntil(() =>
            {
                Vector3 to = target - vehicle.position;
                to.y = 0f;
                float angle = (float)Math.Atan2(Vector3.Dot(Vector3.Cross(vehicle.forward, to), Vector3.up), Vector3.Dot(vehicle.forward, to));
                CrossPlatformInputManager.SetAxis("Joystick_Horizontal", Mathf.Clamp(angle * 3f, -1f, 1f));
                CrossPlatformInputManager.SetAxis("Joystick_Vertical", 1f);
                return to.magnitude <= reach;
            }, seconds);
            Drive(0f, 0f, 0f);
            return reached;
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

/*
 * Sets up the screen and loading background and records level changes requested through GoToLevel.
 * It also exposes the static pause flags and time-scale values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZENVOVIK;

namespace ZENVOVIK
{
    public class SceneConnector : MonoBehaviour
    {
        public static SceneConnector SCENE_CONNECTOR;

        public static bool PAUSE_MODE = false;
        public static bool SPECIAL_PAUSE = false;
        public static bool STORE_PAUSE = false;

        public static float timeScaleLimiterCounter = 0;

        public int previousLevel = 0;

        int counterBeforeLoad = 0;
        int actualLevel = 0;

        CartoonImage2D LoadingBG;
        Transform LoadingBar;
        AsyncOperation async;

        float loadedCounter = 0;

        float counterBeforeRemovingLoadingScreen = 2.0f;

        public static float maxTimeScale = 1.0f;

        void LoadALevel(int index)
        {
        }

        IEnumerator WaitForLoad()
        {
            yield return async;
        }

        void OnGUI()
        {

        }

        void Start()
        {
            SCENE_CONNECTOR = this;

            Time.timeScale = 1.0f;

            // Reduced mode switches to a full-screen 16:9 resolution 1024 wide; 1024 / 1.777…
            // truncates to 576 rows.
            if (MainDefines.REDUCED_RESOLUTION)
            {
                int newWidth = 1024;
                float aspectRatio = (16.0f / 9.0f);

                Screen.SetResolution(newWidth, (int)(newWidth / aspectRatio), true);
            }

            LoadingBG = BasicFunctions.GetTransformInChildsByName(this.transform, "LoadingBG").GetComponent<CartoonImage2D>();
            LoadingBar = BasicFunctions.GetTransformInChildsByName(this.transform, "LoadingBar");
            // The bar starts hidden. The background is looked up first because GoToLevel, called
            // next, fades it.
            LoadingBar.gameObject.SetActive(false);

            GoToLevel(1, 2.0f);
        }

        /// <summary>
        /// A positive loadingTime shows the loading background fully (fade 1), while zero or less
        /// hides it. The previous level is remembered and counterBeforeLoad is set to 4. All three
        /// pause flags are cleared, so a newly entered level never starts paused.
        /// </summary>
        public void GoToLevel(int l, float loadingTime)
        {
            counterBeforeRemovingLoadingScreen = loadingTime;
            if (counterBeforeRemovingLoadingScreen > 0)
            {
                LoadingBG.SetFading(1.0f);
            }
            else
            {
                LoadingBG.SetFading(0);
            }

            previousLevel = actualLevel;
            actualLevel = l;
            counterBeforeLoad = 4;

            PAUSE_MODE = false;
            SPECIAL_PAUSE = false;
            STORE_PAUSE = false;
        }

        public void ReloadLevel()
        {
        }

        void HandleBasics()
        {
        }

        void Update()
        {
        }
    }
}

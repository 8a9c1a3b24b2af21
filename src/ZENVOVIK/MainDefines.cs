/*
 * Static switches and tuning values shared across the game, covering camera, vehicles, object
 * restoring, mission text, pedestrians, mouse look and save naming.
 */
using UnityEngine;

namespace ZENVOVIK
{
    /// <summary>
    /// These fields are static but not readonly. Any script can change one at runtime, and every
    /// later reader sees the new value until the app restarts.
    /// </summary>
    public class MainDefines
    {
        public static bool GRAY_WASTED = false;
        public static bool REDUCED_RESOLUTION = true;
        public static bool INSTANT_DESCRIPTIONS = true;
        public static bool INSTANT_RACE_CAMERA = true;
        public static bool AUTORESTORABLE_OBJECTS_ALLOWED = true;
        public static bool ENTERING_CAR_ANIMATIONS = true;
        public static bool MISSION_TEXT_STOPS_ALL = false;
        public static bool MISSION_TEXT_MANUAL_REMOVEMENT = false;
        public static float AUTORESTORABLE_OBJECTS_ACTIVATION_DISTANCE = 150;
        public static float VEHICLES_ACTIVATION_DISTANCE = 150;
        public static bool NEW_CAR_POSITIONATING_METHOD = true;
        public static bool FPS_CAMERA = false;

        public static string SAVE_NAME = "RSAG";
        public static string VERSION_NUMBER = "0009";

        public static float PEDESTRIANS_BASE_OFFSET = -0.05f;
        public static float MOUSE_LOOK_SMOOTH_SPEED = 0.2f;
        public static float MOUSE_LOOK_SPEED = 2;
    }
}

/*
 * Static, mutable game-wide settings for store identity and ad timing; BUNDLE_IDENTIFIER and
 * PRODUCT_NAME are read by the menu to build store and share links.
 */
using UnityEngine;

namespace ZENVOVIK
{
    public class SuperConfigurator
    {
        public static string COMPANY_NAME = "Sample Studio Games";
        public static string PRODUCT_NAME = "Vice Spider Rope Hero";
        public static string BUNDLE_IDENTIFIER = "com.samplestudio.vicespiderropehero";
        public static string BUNDLE_VERSION = "1.0.0.0";
        public static int BUNDLE_VERSION_CODE = 1;
        public static bool ADDS_ENABLED = true;
        public static float TIME_BETWEEN_AUTOMATIC_ADDS = 600.0f;
        public static bool SHOW_ADDS_ON_MISSION_FINISHED = true;
    }
}

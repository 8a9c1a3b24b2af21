/*
 * The saved config data held by ConfigSaver: cash, chosen outfit and the 0/1 flag lists of done
 * missions, unlocked weapons and unlocked properties (indices 9-11 are outfits 1-3).
 */
using System;

namespace ZENVOVIK
{
    [Serializable]
    public class ConfigParameters
    {
        // Longer than any weapon or mission list: Pedestrian reads one weapon flag past the list.
        public const int MAX_WEAPONS = 32;
        public const int MAX_MISSIONS = 100;
        public const int MAX_PROPERTIES = 32;

        public int actualTotalCash = 0;
        public int selectedOufit = 0;
        public int[] listOfDoneMissions = new int[MAX_MISSIONS];
        public int[] listOfUnlockedWeapons = new int[MAX_WEAPONS];
        public int[] listOfUnlockedProperties = new int[MAX_PROPERTIES];
    }
}

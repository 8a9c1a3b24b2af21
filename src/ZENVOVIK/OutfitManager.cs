/*
 * Stores the outfit materials and reads the selected outfit from the saved config. ChangeOutfit
 * steps to the next unlocked outfit and saves the choice.
 */
using System.Collections.Generic;
using UnityEngine;
using ZENVOVIK;

namespace ZENVOVIK
{
    public class OutfitManager : MonoBehaviour
    {
        public static OutfitManager OUTFIT_MANAGER = null;

        public List<Material> outfitMaterialList;

        void Start()
        {
            OUTFIT_MANAGER = this;
        }

        public Material GetActualOutfitMaterial()
        {
            // OutfitIndex falls back to 0 when no config instance exists.
            return outfitMaterialList[OutfitIndex];
        }

        public int OutfitIndex
        {
            get
            {
                if (ConfigSaver.CONFIG_SAVER != null)
                {
                    return ConfigSaver.CONFIG_SAVER.parameters.selectedOufit;
                }

                return 0;
            }
        }

        /// <summary>
        /// Outfit 0 needs no unlock. Outfits 1 to 3 are accepted only when unlock flags 9, 10 and
        /// 11 respectively are 1, and passing the list end wraps to 0 and stops. For example,
        /// starting from 0 with flag 9 at 0 and flag 10 at 1, index 1 is skipped and 2 is chosen.
        /// Indexes above 3 meet neither condition and are passed over.
        /// </summary>
        public void ChangeOutfit()
        {
            if (ConfigSaver.CONFIG_SAVER != null)
            {
                bool searching = true;
                while (searching)
                {
                    ConfigSaver.CONFIG_SAVER.parameters.selectedOufit++;
                    if (ConfigSaver.CONFIG_SAVER.parameters.selectedOufit >= outfitMaterialList.Count)
                    {
                        ConfigSaver.CONFIG_SAVER.parameters.selectedOufit = 0;
                        searching = false;
                    }
                    else if (
                        (ConfigSaver.CONFIG_SAVER.parameters.selectedOufit == 1 &&
                        ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedProperties[9] == 1) ||
                        (ConfigSaver.CONFIG_SAVER.parameters.selectedOufit == 2 &&
                        ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedProperties[10] == 1) ||
                        (ConfigSaver.CONFIG_SAVER.parameters.selectedOufit == 3 &&
                        ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedProperties[11] == 1))
                    {
                        searching = false;
                    }
                }

                ConfigSaver.CONFIG_SAVER.SaveConfig();
            }
        }

        void Update()
        {

        }
    }
}

/*
 * String constants for GameObject tags, grouped into trigger areas, actors and world objects.
 * PLAYER, CHAR_1 and CHAR_2 have the same spelling as the PlayerPrefs keys that CharacterSelection
 * writes as literals. "Player" is also the tag that CharacterSetUp gives the spawned hero.
 */
using UnityEngine;

namespace ZENVOVIK	
{
	public class Tag
	{
        public const string BULLET = "Bullet";
                                         
        /// <summary>
        /// UNTAGGED is Unity's built-in default tag. Each other string must be defined in the
        /// project's tag list, or Unity rejects assigning it as a tag.
        /// </summary>
        public const string UNTAGGED = "Untagged";

        public const string VEHICLE_AREA = "VehicleArea";
        public const string HUMAN_AREA = "HumanArea";
        public const string BUILDING_AREA = "BuildingArea";
        public const string GUNSTORE_AREA = "GunStoreArea";
        public const string RESTAURANT_AREA = "RestaurantArea";
        public const string DANCEBAR_AREA = "DanceBarArea";
        public const string BLAST_TRIGGER = "BlastTrigger";

        public const string PLAYER          = "Player";
        public const string CHAR_1          = "Char1";
        public const string CHAR_2          = "Char2";
        public const string RESCUE_PED      = "RescuePed";
        public const string HUMAN           = "Human";
        public const string VEHICLE         = "Vehicle";
        public const string GROUND          = "Ground";

        public const string BLAST_OBJ       = "BlastObj";

        public const string OCEAN           = "Ocean";

        public const string BUILDING        = "Building";
        public const string PARKING         = "Parking";

        public const string STOP_VEHICLE    = "StopVehicle";

        public const string ENTER_BUILDING  = "EnterBuilding";
        public const string EXIT_BUILDING   = "ExitBuilding";

        public const string PURCHASE        = "Purchase";

        public const string RESCUE_MISSION  = "RescueMission";
        public const string RESCUE_POINT    = "RescuePoint";
	}
}

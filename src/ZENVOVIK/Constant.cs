/*
 * Shared constants: a vehicle damage cap, an icon distance, the menu and game scene names, and
 * three identifier strings named for cash amounts.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class Constant
	{
        public const int MAX_VEHICLE_DAMAGE = 10;

		public const float ICON_DISTANCE = 130;

        public const string MENU_SCENE = "MainMenu";
        public const string GAME_SCENE = "_GBA";

        public const string CASH_1000 = "com.quarivo.spidysanandreas.cash1000";
        public const string CASH_4999 = "com.quarivo.spidysanandreas.cash4999";
        public const string CASH_10000 = "com.quarivo.spidysanandreas.cash10000";
	}
}

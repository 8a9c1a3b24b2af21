/*
 * Registers the object with the minimap once, on the first Update in which MINIMAP_MANAGER exists,
 * choosing the indicator from indicatorType. After that it only calls UpdateExtended every frame
 * for subclasses.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class IndicableObject : GenericObject
	{
		public IndicatorType indicatorType;

		private bool addIndicatorToMinimap = true;

		public enum IndicatorType
		{
			car,
			place,
			player,
			bought
		}

		void Update()
		{
			if(addIndicatorToMinimap && MiniMapManager.MINIMAP_MANAGER)
			{
				// The flag is cleared before registering, so no later frame adds the indicator
				// again.
				addIndicatorToMinimap = false;

				switch(indicatorType)
				{
					case IndicatorType.car:
					{
						MiniMapManager.MINIMAP_MANAGER.AddSpecialCarIndicator(this);
						break;
					}
					case IndicatorType.player:
					{
						MiniMapManager.MINIMAP_MANAGER.AddSpecialPlayerIndicator(this);
						break;
					}
					case IndicatorType.place:
					{
						MiniMapManager.MINIMAP_MANAGER.AddSpecialPlaceIndicator(this);
						break;
					}
					// Bought objects share the place indicator.
					case IndicatorType.bought:
					{
						MiniMapManager.MINIMAP_MANAGER.AddSpecialPlaceIndicator(this);
						break;
					}
				}
			}

			UpdateExtended ();
		}

		protected virtual void UpdateExtended ()
		{
			
		}
	}
}

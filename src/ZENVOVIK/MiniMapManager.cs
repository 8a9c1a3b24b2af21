using UnityEngine;
using System.Collections.Generic;

namespace ZENVOVIK
{
	public class MiniMapManager : MonoBehaviour
	{
		public static MiniMapManager MINIMAP_MANAGER = null;
		public GameObject MiniMapFogPrefab;
		public GameObject MiniMapArrowPrefab;
		public GameObject MiniMapCarPrefab;
		public GameObject MiniMapPlayerPrefab;
		public GameObject MiniMapPlacePrefab;
		public GameObject MiniMapBoughtPrefab;
		private Transform MiniMapCamera;
		private float updateCounter = 0f;
		private GameObject indicatorsContainer;
		
		private GameObject MiniMapFog;
		private GameObject playerIndicator; 
		
		// Special indicators to cars with cash, loans and items o role plays
		private List<GameObject> specialObjectIndicatorList = new List<GameObject>();
		private List<GenericObject> specialObjectList = new List<GenericObject>();
		
		/* -- Attributes of visibility ---
		 * Public property 'indicatorEnabledEvenWithGameObjectDisabled' keeps the indicator enabled even if its parent is disabled.
		 * Public property 'IndicatorForcedToEnable' force enable the indicator, prior to any other case.
		 * Public property 'IndicatorForcedToDisable' force disable the indicator.
		 */

		void Awake()
		{
			MINIMAP_MANAGER = this;
			
			// Set special parents
			indicatorsContainer = BasicFunctions.CreateContainerIfNotExists ("_INDICATORS");
			MiniMapCamera = BasicFunctions.GetTransformInChildsByName(transform, "MiniMapCamera");
			
			MiniMapFog = Instantiate (MiniMapFogPrefab) as GameObject;
			MiniMapFog.transform.parent = indicatorsContainer.transform;
			playerIndicator = Instantiate (MiniMapArrowPrefab) as GameObject;
			playerIndicator.transform.parent = indicatorsContainer.transform;
		}
		
		// To add an indicator on the minimap (it will move with the player)
		public void AddSpecialCarIndicator (GenericObject carParent)
		{
			GameObject carIndicator = Instantiate (MiniMapCarPrefab) as GameObject;
			carIndicator.transform.parent = indicatorsContainer.transform;
			carIndicator.GetComponent<Renderer>().material.color = carParent.indicatorColor;
			specialObjectIndicatorList.Add(carIndicator);
			specialObjectList.Add (carParent);
		}
		
		// To add an indicator on the minimap (it will move with the player)
		public void AddSpecialPlayerIndicator (GenericObject playerParent)
		{
			GameObject playerInd = Instantiate (MiniMapPlayerPrefab) as GameObject;
			playerInd.transform.parent = indicatorsContainer.transform;
			playerInd.GetComponent<Renderer>().material.color = playerParent.indicatorColor;
			specialObjectIndicatorList.Add(playerInd);
			specialObjectList.Add (playerParent);
		}
		
		// To add an indicator on the minimap (it will move with the player)
		public void AddSpecialPlaceIndicator (GenericObject placeParent)
		{
			GameObject placeInd = Instantiate (MiniMapPlacePrefab) as GameObject;
			placeInd.transform.parent = indicatorsContainer.transform;
			placeInd.GetComponent<Renderer>().material.color = placeParent.indicatorColor;
			specialObjectIndicatorList.Add(placeInd);
			specialObjectList.Add (placeParent);
		}
		
		// To add an indicator on the minimap (it will move with the player)
		public void AddSpecialBoughtIndicator (GenericObject boughtParent)
		{
			GameObject boughtInd = Instantiate (MiniMapBoughtPrefab) as GameObject;
			boughtInd.transform.parent = indicatorsContainer.transform;
			boughtInd.GetComponent<Renderer>().material.color = boughtParent.indicatorColor;
			specialObjectIndicatorList.Add(boughtInd);
			specialObjectList.Add (boughtParent);
		}

		void Update ()
		{
			if (MainManager.MAIN_MANAGER)
			{
				if (updateCounter <= 0f)
				{
					// This is equivalent to 5 times per second approximately
					updateCounter = 0.2f;
					
					MiniMapCamera.GetComponent<Camera>().enabled = true;
					
					Transform mainCharaterTransform = MainManager.MAIN_MANAGER.mainCharacter.transform;
					
					// Player indicator update
					playerIndicator.transform.position = 
						new Vector3 (mainCharaterTransform.position.x, 350f, mainCharaterTransform.position.z);
					playerIndicator.transform.rotation = 
						Quaternion.Euler (0f, -180f + mainCharaterTransform.eulerAngles.y, 0f);
					
					// Special car indicator update
					for (int i=0; i<specialObjectIndicatorList.Count; i++)
					{
						bool mustToDisable = false;
						if (MainManager.MAIN_MANAGER.mainCharacter.gameObject == specialObjectList[i].gameObject)
						{
							// Disable if the parent is controlled by the play
							mustToDisable = true;
						}
						else if (specialObjectList[i].IndicatorForcedToDisable || (!specialObjectList[i].indicatorEnabledEvenWithGameObjectDisabled && !specialObjectList[i].gameObject.activeSelf))
						{
							// Disable if the parent is disable or forced to disable
							mustToDisable = true;
						}
						
						// In this point can overwrite all cases that forced to disable the indicator
						if (specialObjectList[i].IndicatorForcedToEnable)
							mustToDisable = false;
						
						
						// Depending on the case enable or disable indicators
						if (mustToDisable)
						{
							if (specialObjectIndicatorList[i].transform.position != BasicDefines.TOO_FAR_POSITION)
							{
								// Set it away
								specialObjectIndicatorList[i].transform.position = BasicDefines.TOO_FAR_POSITION;
							}
						}
						else
						{
							Vector3 carPosition = 
								new Vector3 (specialObjectList[i].transform.position.x, 350f, specialObjectList[i].transform.position.z);
							
							float distance = Vector3.Distance (playerIndicator.transform.position, carPosition);
							
							float maxDistance = 30f;
							if (distance > maxDistance)
							{
								Vector3 direction = (carPosition - playerIndicator.transform.position).normalized;
								carPosition = playerIndicator.transform.position + maxDistance*direction;
							}
							// Search for the correct height
							carPosition.y = 300f;
							
							specialObjectIndicatorList[i].transform.position = carPosition;
							
							specialObjectIndicatorList[i].transform.rotation = 
								Quaternion.Euler (0f, -180f + mainCharaterTransform.eulerAngles.y, 0f);
						}
					}
					
					Vector3 posFog = MiniMapFog.transform.position;
					// These coordinates to see the full mini map without cutting the map
					posFog.y = 380f;
					posFog.x = mainCharaterTransform.position.x;
					posFog.z = mainCharaterTransform.position.z;
					MiniMapFog.transform.position = posFog;
					
					Vector3 cameraPos = MiniMapCamera.transform.position;
					cameraPos.x = mainCharaterTransform.position.x;
					cameraPos.z = mainCharaterTransform.position.z;
					MiniMapCamera.transform.position = cameraPos;
					MiniMapCamera.transform.rotation = Quaternion.Euler (90f, mainCharaterTransform.transform.eulerAngles.y, 0f);
				}
				else
				{
					MiniMapCamera.GetComponent<Camera>().enabled = false;
				}
				updateCounter -= Time.deltaTime;
			}
		}
	}
}

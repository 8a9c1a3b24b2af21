/*
 * Connects a wheeled vehicle to the shared controllable logic. It switches between player input
 * and FollowAI, applies the e-brake whenever input is off, and lets the player get out only when
 * at least two wheels are grounded and the main pedestrian isn't swimming. CheckActivation enables
 * a car's physics only within 50 units of the main character and deactivates the vehicle beyond
 * that distance.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace ZENVOVIK{
	public class GenericCar : GenericVehicle {
		
		private VehicleParent vehicleParent;
		private VehicleAssist vehicleAssist;
		private BasicInput basicInput;
		private FollowAI followAI;
		
		public bool automaticReactivation = false;
		public bool hasNitro = false;
		
		/// <summary>
		/// Cleared after the first registration so the minimap indicator is added once.
		/// </summary>
		private bool addIndicatorToMinimap = true;
		
		protected override void StartExtended(){
			vehicleParent = GetComponent<VehicleParent>();
			vehicleAssist = GetComponent<VehicleAssist>();
			basicInput = GetComponent<BasicInput>();
			followAI = GetComponent<FollowAI>();
			if(followAI){
				followAI.enabled = false;
			}
		}
		
		protected override void UpdateExtended(){
			if(!basicInput.enabled){
				vehicleParent.SetEbrake(1);
			}
			
			// Hits on pedestrians use fixed damage 100 and the car's current speed.
			pedestrianKiller.damage = 100;
			pedestrianKiller.speed = vehicleParent.velMag;
			
			if(addIndicatorToMinimap && MiniMapManager.MINIMAP_MANAGER){
				addIndicatorToMinimap = false;
				MiniMapManager.MINIMAP_MANAGER.AddSpecialCarIndicator(this);
			}
		}
		
		public override bool GetMainPedestrianNear(){
			return (MainPedestrianNearCounter > 0 && WeCanLeaveIt());
		}
		
		public override bool GetHasNitro(){
			return hasNitro;
		}
		
		public override bool WeCanLeaveIt(){
			if(Pedestrian.MAIN_PEDESTRIAN){
				if(Pedestrian.MAIN_PEDESTRIAN.Swimming){
					return false;
				}
			}
			
			return (vehicleParent.groundedWheels >= 2);
		}
		
		public override void EnableManualDriving(bool yes){
			GetComponent<BasicInput>().enabled = yes;
			if(followAI){
				followAI.enabled = !yes;
			}
		}
		
		public override void CheckActivation(){
			if(MainManager.MAIN_MANAGER && MainManager.MAIN_MANAGER.mainCharacter){
				
				float distance = Vector3.Distance(MainManager.MAIN_MANAGER.mainCharacter.transform.position, transform.position);
				
				// Only the car type toggles physics by distance; out of range, the rigidbody
				// becomes kinematic.
				if(controllableType == cControllableType.car){
					vehicleParent.enabled = (distance < 50);
					vehicleAssist.enabled = vehicleParent.enabled;
					GetComponent<Rigidbody>().isKinematic = !vehicleParent.enabled;
				}
				
				basicInput.enabled = (MainManager.MAIN_MANAGER.mainCharacter.gameObject == gameObject);
				
				if(distance < 50){
					// Coming back within 50 units reactivates the vehicle only when
					// automaticReactivation is set; beyond 50 it is always deactivated.
					if(automaticReactivation && !gameObject.activeSelf){
						gameObject.SetActive(true);
					}
				}else{
					gameObject.SetActive(false);
				}
			}
		}
	}
}

/*
 * Fires a physics bullet from the weapon's launch zone. Shoot sets up its PedestrianKiller with
 * the shooter, speed 45 and random damage from 50 to 99. It aims at the main character for AI
 * shots or at whatever lies under the screen centre for player shots, then launches at velocity 40
 * along that line. FixedUpdate counts down the lifetime and deactivates the bullet at zero, and
 * any collision cuts the remaining life to 0.25 seconds.
 */
using UnityEngine;

namespace ZENVOVIK{
	public class GenericPhyBullet : MonoBehaviour {
		
		private float lifeTime;
		
		private void Start () {
			
		}
		
		public void Shoot(bool AIShoot, GameObject shooter, GenericWeapon weapon, float lifeTime){
			PedestrianKiller pedKiller = GetComponent<PedestrianKiller>();
			pedKiller.killer = shooter;
			
			this.lifeTime = lifeTime;
			
			Transform launchZone = null;
			
			if(MainManager.MAIN_MANAGER && MainManager.MAIN_MANAGER.mainCharacter){
				launchZone = weapon.GetActualWeaponLaunchZone();
			}
			
			pedKiller.speed = 45;
			pedKiller.damage = Random.Range(50, 100);
			
			pedKiller.weAreABullet = true;
			
			if(launchZone){
				// Each axis gets the same offset in [-d, +d). For example, with d = 0.2 and a roll
				// of 750 the offset is -0.2 + 0.75 * 0.4 = 0.1.
				Vector3 dispersionV = (-weapon.dispersionFactor + ((float)Random.Range(0, 1000)/1000) * 2*weapon.dispersionFactor) * Vector3.one;
				
				// This is the fallback direction for player shots when the centre ray hits nothing
				// within 10000.
				Vector3 direction = launchZone.transform.up - 0.35f*Vector3.up;
				
				if(AIShoot){
					direction = ((MainManager.MAIN_MANAGER.mainCharacter.transform.position + 1.250f*Vector3.up + dispersionV) - launchZone.transform.position).normalized;
				}else{
					Ray mainRay = Camera.main.ScreenPointToRay(new Vector2(0.5f * Screen.width, 0.5f * Screen.height));
					RaycastHit mainRayHit;
					
					if(Physics.Raycast(mainRay, out mainRayHit, 10000)){
						direction = ((mainRayHit.point + dispersionV) - launchZone.transform.position).normalized;
					}
				}
				
				transform.position = launchZone.position;
				GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
				GetComponent<Rigidbody>().velocity = 40 * direction;
				
				pedKiller.bulletDirection = GetComponent<Rigidbody>().velocity;
				
				transform.rotation = launchZone.rotation;
			}else{
				print("NOTE -> no launchZone defined, you have to add it");
			}
		}
		
		private void OnCollisionEnter(Collision col){
			// Only a live bullet is shortened; one already at zero stays expired.
			if(lifeTime > 0){
				lifeTime = 0.25f;
			}
		}
		
		private void FixedUpdate () {
			lifeTime -= Time.deltaTime;
			if(lifeTime <= 0){
				lifeTime = 0;
				
				gameObject.SetActive(false);
			}
		}
	}
}

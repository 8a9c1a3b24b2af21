/*
 * Drives a crocodile that the player controls. Each physics step reads the animal buttons while
 * the crocodile is the main character, turns them into a forward speed, a steering rate and an
 * animation clip, and writes the speed into the rigidbody. A PedestrianKiller bites pedestrians,
 * and when it reports a kill, an inactive copy of that pedestrian held in the jaws is shown for
 * about two seconds along with a scream. Ocean contact from the trigger callback sets a short
 * timer that switches on swimming, splashes and a bobbing body. Both timers count down at the end
 * of FixedUpdate.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using System.Collections.Generic;

namespace ZENVOVIK{
	public class Crocodrile : GenericVehicle {
		
		private Rigidbody mainRigidbody;
		
		private Transform WaterSplashBig;
		private Transform BloodSplashBig;
		private AudioSource WaterSound;
		
		private float forwardSpeed;
		
		/// <summary>
		/// When true, the bite trigger stays active whatever the attack button is doing.
		/// </summary>
		public bool automaticEating = true;
		
		/// <summary>
		/// Seconds of ocean contact left. The trigger sets it to 0.5 while in deep water and
		/// FixedUpdate counts it down, so swimming ends about half a second after leaving the
		/// water.
		/// </summary>
		private float weAreOnOcean;
		
		private AudioSource actualAudio;
		
		private Transform PedBase;
		private Transform MainBody;
		
		private bool driveAllowed;
		
		private List<EatablePedestrian> eatablePedestrianList = new List<EatablePedestrian>();
		private Transform PlaceToEat;
		private float mainRotation;
		private Animation actualAnimation;
		
		/// <summary>
		/// Seconds left in the current bite. A kill sets it to 2 and each FixedUpdate lowers it.
		/// </summary>
		private float eatingCounter;
		
		
		protected override void StartExtended(){
			canSwim = false;
			
			mainRigidbody = GetComponent<Rigidbody>();
			
			WaterSplashBig = BasicFunctions.GetTransformInChildsByName(transform, "WaterSplashBig");
			WaterSound = BasicFunctions.GetTransformInChildsByName(transform, "WaterSound").GetComponent<AudioSource>();
			BloodSplashBig = BasicFunctions.GetTransformInChildsByName(transform, "BloodSplashBig");
			
			actualAudio = gameObject.GetComponent<AudioSource>();
			
			PedBase = BasicFunctions.GetTransformInChildsByName(transform, "PedBase");
			MainBody = BasicFunctions.GetTransformInChildsByName(transform, "MainBody");
			
			PlaceToEat = BasicFunctions.GetTransformInChildsByName(transform, "PlaceToEat");
			
			actualAnimation = BasicFunctions.GetTransformInChildsByName(transform, "Model").GetComponent<Animation>();
			
			if(PedBase){
				BasicFunctions.DesactivateChildsRigidBody(PedBase.transform);
			}
			
			if(PedestrianManager.PEDESTRIAN_MANAGER){
				// The list is filled only while it is empty, with one copy per pedestrian prefab,
				// each parented under PlaceToEat.
				if(eatablePedestrianList.Count <= 0){
					for(int i=0; i<PedestrianManager.PEDESTRIAN_MANAGER.pedestrianPrefabList.Count; i++){
						GameObject newObj = GameObject.Instantiate(PedestrianManager.PEDESTRIAN_MANAGER.pedestrianPrefabList[i].gameObject) as GameObject;
						newObj.transform.parent = PlaceToEat.transform;
						
						Pedestrian pedSc = newObj.GetComponent<Pedestrian>();
						// The copies are parked far away and deactivated. Kills are matched to
						// them by name, so each copy takes the prefab's name instead of the clone
						// name that Instantiate gives.
						pedSc.Load(BasicDefines.TOO_FAR_POSITION);
						pedSc.gameObject.SetActive(false);
						
						EatablePedestrian eat = pedSc.gameObject.AddComponent<EatablePedestrian>();
						
						pedSc.enabled = false;
						
						pedSc.name = PedestrianManager.PEDESTRIAN_MANAGER.pedestrianPrefabList[i].gameObject.name;
						
						eatablePedestrianList.Add(eat);
					}
				}
			}
			
			// The camera uses a narrower field of view and looks lower than the base defaults.
			cameraFOV = 45;
			
			cameraLookAtOffset = new Vector3(0, -1, 0);
		}
		
		/// <summary>
		/// The player can never leave the crocodile.
		/// </summary>
		public override bool WeCanLeaveIt(){
			return false;
		}
		
		public override Vector3 GetBasicLeavingPosition () {
			return transform.position - 3.5f*transform.right - 0.5f*Vector3.up;
		}
		
		protected override void OnTriggerStayExtended(Collider col){
			if(col.name == "Ocean"){
				if(Ocean.MAIN_OCEAN){
					// The crocodile counts as swimming only while its pivot is more than 0.6 below
					// the ocean height.
					if(transform.position.y < Ocean.MAIN_OCEAN.Height - 0.6f){
						weAreOnOcean = 0.5f;
					}
				}
			}
		}
		
		/// <summary>
		/// While driven, hitting anything without SolidGroundForSeaVehicles stops forward motion.
		/// Angular velocity is cleared on every collision so impacts don't spin the body.
		/// </summary>
		private void OnCollisionEnter(Collision col){
			if(driveAllowed){
				SolidGroundForSeaVehicles solidGroundP = col.collider.GetComponent<SolidGroundForSeaVehicles>();
				if(!solidGroundP){
					forwardSpeed = 0;
				}
			}
			
			mainRigidbody.angularVelocity = Vector3.zero;
		}
		
		protected override void UpdateExtended(){
			if(MainManager.MAIN_MANAGER && Pedestrian.MAIN_PEDESTRIAN){
				MainManager.MAIN_MANAGER.ForceVehicle(this);
			}
		}
		
		private bool WeAreEating(){
			
			return (eatingCounter>0);
		}
		
		private void FixedUpdate() {
			bool upf=false;
			bool downf=false;
			
			bool runf=false;
			
			bool rightf=false;
			bool leftf=false;
			
			bool attackf=false;
			
			Vector3 fVel = mainRigidbody.velocity;
			string actualAnimationStr = "idleStand";
			
			if(MainManager.MAIN_MANAGER && Pedestrian.MAIN_PEDESTRIAN){
				if(MainManager.MAIN_MANAGER.mainCharacter && PedBase){
					// The rider on PedBase is shown only when the main character's SpecialIndex
					// matches this object's.
					PedBase.gameObject.SetActive(MainManager.MAIN_MANAGER.mainCharacter.SpecialIndex == SpecialIndex);
				}
				
				driveAllowed = gameObject == MainManager.MAIN_MANAGER.mainCharacter.gameObject && Pedestrian.MAIN_PEDESTRIAN.GetAlive();
				
				if(driveAllowed){
					upf = CrossPlatformInputManager.GetButton("AnimalForward") || upf;
					downf = CrossPlatformInputManager.GetButton("AnimalBackward") || downf;
					
					rightf = CrossPlatformInputManager.GetButton("AnimalRight") || rightf;
					leftf = CrossPlatformInputManager.GetButton("AnimalLeft") || leftf;
					
					runf = CrossPlatformInputManager.GetButton("AnimalRun") || runf;
					
					attackf = CrossPlatformInputManager.GetButton("AnimalAttack") || attackf;
				}
				
				// New attack presses are ignored during a bite, so attackf stays false until
				// eatingCounter runs out.
				if(eatingCounter > 0){
					attackf = false;
				}
				
				if(attackf || WeAreEating()){
					actualAnimationStr = "biteHigh";
				}
				
				// Running overrides walking. Forward speed is 10 when running, 4 when walking, -3
				// when backing up and 0 otherwise.
				if(upf || runf){
					if(runf){
						
						if(attackf || WeAreEating()){
							actualAnimationStr = "runBite";
						}else{
							actualAnimationStr = "run";
						}
						
						forwardSpeed = 10;
					}else{
						if(attackf || WeAreEating()){
							actualAnimationStr = "walkBite";
						}else{
							actualAnimationStr = "walk";
						}
						
						forwardSpeed = 4;
					}
				}else if(downf){
					if(attackf || WeAreEating()){
						actualAnimationStr = "walkBite";
					}else{
						actualAnimationStr = "walk";
					}
					
					forwardSpeed = -3;
				}else{
					forwardSpeed = 0;
				}
				
				// n reverses steering when backing up. Turning in one direction resets any
				// rotation left from the other direction, then builds up by 0.6 per second for
				// left or 0.4 for right. For example, after half a second of holding left, the
				// body turns by -0.3 degrees each step.
				if(upf || runf || downf){
					int n = 1;
					if(downf){
						n = -1;
					}
					if(leftf){
						if(downf){
							if(mainRotation <= 0){
								mainRotation = 0;
							}
						}else{
							if(mainRotation >= 0){
								mainRotation = 0;
							}
						}
						
						mainRotation -= 0.6f * n * Time.deltaTime;
					}else if(rightf){
						if(downf){
							if(mainRotation >= 0){
								mainRotation = 0;
							}
						}else{
							if(mainRotation <= 0){
								mainRotation = 0;
							}
						}
						
						mainRotation += 0.4f * n * Time.deltaTime;
					}else{
						mainRotation = 0;
					}
				}else{
					mainRotation = 0;
				}
			}else{
				// When the crocodile isn't driven, its speed eases toward zero.
				forwardSpeed = Mathf.Lerp(forwardSpeed, 0, Time.deltaTime);
			}
			
			RaycastHit rhitInfo;
			// The up vector tilts gradually toward the ground normal straight below.
			if(Physics.Raycast(transform.position, -Vector3.up, out rhitInfo)){
				transform.up = Vector3.Lerp(transform.up, rhitInfo.normal, 2*Time.deltaTime);
			}
			
			MainBody.transform.Rotate(mainRotation*Vector3.up);
			
			// Victims are hidden rather than left bleeding. The bite trigger is live only with
			// automaticEating on, or when attack is pressed outside a bite.
			pedestrianKiller.freeCashGivers = false;
			pedestrianKiller.showBlood = false;
			pedestrianKiller.hidePedestrianOnDiying = true;
			pedestrianKiller.gameObject.SetActive(automaticEating || (attackf && !WeAreEating()));
			
			fVel = forwardSpeed * MainBody.transform.forward;
			// Vertical velocity is kept from physics so gravity still applies; only the horizontal
			// part follows MainBody's forward direction.
			fVel.y = mainRigidbody.velocity.y;
			mainRigidbody.velocity = fVel;
			
			WaterSplashBig.gameObject.SetActive(weAreOnOcean > 0 && (upf || runf));
			
			if(WaterSound){
				if(weAreOnOcean > 0 && (upf || runf)){
					if(!WaterSound.isPlaying){
						Debug.Log("Play WaterSound");
						WaterSound.Play();
					}
				}else{
					WaterSound.Stop();
				}
			}
			
			Vector3 mainPos = Vector3.zero;
			float animMagn = 1;
			
			// In water the clip is always swim, played at 2x speed when walking or 4x when
			// running. The body bobs between 0.3 and 0.5 above its local origin as PingPong runs
			// over 0 to 0.2.
			if(weAreOnOcean > 0){
				if(upf || runf){
					animMagn = 2;
					if(runf){
						animMagn = 4;
					}
				}
				
				actualAnimationStr = "swim";
				mainPos = (0.5f-Mathf.PingPong(0.1f*Time.time, 0.2f))*Vector3.up;
			}else{
				mainPos = Vector3.zero;
			}
			MainBody.transform.localPosition = mainPos;
			
			foreach (AnimationState state in actualAnimation) {
				state.speed = animMagn;
			}
			actualAnimation.CrossFade(actualAnimationStr, 0.25f);
			
			//KILL
			if(pedestrianKiller.LastKilledPedestrian){
				// A kill starts a two-second bite and shows the eaten copy whose name matches the
				// victim. The reference is then cleared so each kill is handled once.
				eatingCounter = 2;
				
				for(int i=0; i<eatablePedestrianList.Count; i++){
					if(pedestrianKiller.LastKilledPedestrian.name == eatablePedestrianList[i].name){
						eatablePedestrianList[i].gameObject.SetActive(true);
					}
				}
				
				Pedestrian.cVisualType cVisual = pedestrianKiller.LastKilledPedestrian.gameObject.GetComponent<Pedestrian>().visualType;
				AudioClip actualClip = PedestrianManager.PEDESTRIAN_MANAGER.GetRandomScreamAudio(cVisual);
				GetComponent<AudioSource>().PlayOneShot(actualClip);
				
				pedestrianKiller.LastKilledPedestrian = null;
			}
			
			// Once the bite timer has run out, every eaten copy is hidden again.
			if(eatingCounter <= 0){
				for(int i=0; i<eatablePedestrianList.Count; i++){
					eatablePedestrianList[i].gameObject.SetActive(false);
				}
			}
			
			BloodSplashBig.gameObject.SetActive(eatingCounter >= 0);
			
			if(actualAudio){
				// The object's own AudioSource is restarted whenever it stops while driven, and is
				// stopped otherwise.
				if(driveAllowed){
					if(!actualAudio.isPlaying){
						actualAudio.Stop();
						actualAudio.Play();
					}
				}else{
					actualAudio.Stop();
				}
			}
			
			weAreOnOcean -= Time.deltaTime;
			eatingCounter -= Time.deltaTime;
		}
	}
}

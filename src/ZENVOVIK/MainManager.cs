/*
 * Moves the player between walking as a pedestrian and controlling a vehicle, and keeps the camera
 * and stats in step with it. Each frame Update reads the enter/exit button and dispatches on
 * mainCharacter's type: a pedestrian runs the entering state machine in UpdateWalking, vehicles
 * run the leaving state machine in UpdateInsideAVehicle, and a bicycle exits straight through
 * ExitBicycle. Each of these machines resets the other one's state at its start, so a fresh
 * sequence begins whenever the controlled type changes. Other code reads mainCharacter and
 * lastRealVehicle through the static MAIN_MANAGER set in Awake. SetMainCharToPlayer is the shared
 * way back to pedestrian control and the pedestrian-mounted camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.CrossPlatformInput;

namespace ZENVOVIK
{
	public class MainManager : MonoBehaviour
	{
		/// <summary>
		/// Steps of getting into a vehicle, advanced one at a time by UpdateWalking; most steps
		/// poll a condition each frame and stay put until it holds.
		/// </summary>
		enum EnteringVehicleState
		{
			positionateCorrectVehicle,
			positionatePlayer,
			openDoor,
			enterTheCar,
			closeDoor,
			allDone
		};
		
		/// <summary>
		/// Steps of getting out of a vehicle, advanced by UpdateInsideAVehicle in the same polling
		/// way.
		/// </summary>
		enum LeavingVehicleState
		{
			catchingAction,
			openDoor,
			leaveTheCar,
			closeDoor,
			positionatePlayer,
			allDone
		};
		
		#region public attributes
		/// <summary>
		/// Assigned in Awake, so the most recently awoken instance is the one other scripts reach.
		/// </summary>
		public static MainManager MAIN_MANAGER = null;
		/// <summary>
		/// The object the player currently controls; Update switches on its controllableType every
		/// frame, so it must be set before the first Update.
		/// </summary>
		public GenericControllable mainCharacter;
		[HideInInspector]
		public GenericControllable MainPedestrian;
		#endregion public attributes
		
		#region serialized private attributes
		[SerializeField] private SmoothFollow m_SmoothFollow = null;
		#endregion serialized private attributes

		#region private attributes
		// Change between different entering vehicle states
		private bool actionEnterOrExitVehicle = false;
		private EnteringVehicleState enteringVehicleState = EnteringVehicleState.positionateCorrectVehicle;
		private LeavingVehicleState leavingVehicleState = LeavingVehicleState.catchingAction;
		/// <summary>
		/// The vehicle being entered, ridden or left; it becomes null once leaving finishes or the
		/// bicycle is exited.
		/// </summary>
		public GenericVehicle lastRealVehicle = null;
		/// <summary>
		/// Set only when a cycle is mounted and cleared by ExitBicycle, which relies on it being
		/// non-null.
		/// </summary>
		private BicycleCode m_CurrentBicycle = null;
		#endregion private attributes

		#region serialized private attributes

		[SerializeField] private Transform m_MainCamera;
		[SerializeField] private IconManager m_IconManager;
		[SerializeField] private Transform m_HospitalSpawnPoint;
		[SerializeField] private GameObject m_Canvas;

		#endregion serialized private attributes

		#region public void
		void Awake()
		{
			MAIN_MANAGER = this;
			// timeScale is global and survives scene loads, so this restores normal speed for the
			// deltaTime-driven lerps below.
			Time.timeScale = 1f;
		}

		void Start()
		{
			ShowAdNow();
			ConfigSaver.LoadIfNotExists();
			// Requires a scene object named exactly MainPedestrian with a GenericControllable; it
			// must be found before SetMainCharToPlayer assigns it as mainCharacter.
			MainPedestrian = GameObject.Find ("MainPedestrian").GetComponent<GenericControllable> ();
			SetMainCharToPlayer();

			// Set once to the pedestrian's transform and not updated when control later moves to a
			// vehicle.
			m_IconManager.mainChar = mainCharacter.transform;
		}

		IEnumerator WaitAndActiveCanvas()
		{
			yield return new WaitForSeconds(5f);
			m_Canvas.SetActive(true);
		}

		/// <summary>
		/// Hands control to v directly, skipping the entering sequence and camera setup; Update
		/// then runs the leaving machine for it.
		/// </summary>
		public void ForceVehicle (GenericVehicle v)
		{
			mainCharacter = v;
			lastRealVehicle = v;
		}

		// Get properties
		public void AddNewCash (int prize)
		{
			// Adds to the persisted total and saves at once, so a negative prize lowers the stored
			// cash.
			ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash +=  prize;
			ConfigSaver.CONFIG_SAVER.SaveConfig();
		}

		/// <summary>
		/// True when the current controllable can be left and is either already a vehicle or a
		/// pedestrian with a vehicle nearby; a walking pedestrian with nothing near gives false.
		/// </summary>
		public bool GetEnterOrExitVehicleButtonPosible ()
		{
			if (mainCharacter.WeCanLeaveIt())
			{
				if (mainCharacter.controllableType != GenericControllable.cControllableType.pedestrian)
				{
					return true;
				}
				else
				{
					if ((VehicleManager.VEHICLE_MANAGER) && (VehicleManager.VEHICLE_MANAGER.GetVehicleNearMainPedestrian()))
					{
						return true;
					}
				}
			}
			return false;
		}
		
		
		void UpdateInsideAVehicle()
		{
			// Keeps the entering machine at its first step so the next time the player walks,
			// entering starts over.
			enteringVehicleState = EnteringVehicleState.positionateCorrectVehicle;
			switch (leavingVehicleState)
			{
				case LeavingVehicleState.catchingAction:
					// Swimming forces the exit even without a button press.
					if (actionEnterOrExitVehicle || lastRealVehicle.Swimming)
					{
						// Hack to prevent connection between eneteringVehicle and leavingVehicle
						lastRealVehicle = mainCharacter.GetComponent<GenericVehicle>();
						// If leaving a vehicle should be activated near traffic vehicles if none in a certain range
						if (lastRealVehicle.ReplacedImpostor)
						{
							// Returns the impostor this real vehicle stood in for to the traffic
							// bookkeeping, clearing both near-pedestrian counters and the link.
							lastRealVehicle.ReplacedImpostor.ReplacedByReal = true;
							lastRealVehicle.MainPedestrianNearCounter = 0f;
							lastRealVehicle.ReplacedImpostor.MainPedestrianNearCounter = 0f;
							lastRealVehicle.ReplacedImpostor = null;
						}
						// The animated route is used only with entering animations on, a dry
						// vehicle with doors that can be left; anything else exits in this same
						// frame.
						if ((MainDefines.ENTERING_CAR_ANIMATIONS) && (!lastRealVehicle.Swimming)
							&& (lastRealVehicle.GetHasDoors())
							&& (lastRealVehicle.WeCanLeaveIt()))
						{
							// Open if this type of vehicle has doors
							Pedestrian.MAIN_PEDESTRIAN.EnableSpecialCamera = true;
							lastRealVehicle.EnableSpecialCamera = true;
							leavingVehicleState = LeavingVehicleState.openDoor;
						}
						else
						{
							// Otherwise leave simply the vehicle, like cycles for instance
							Pedestrian.MAIN_PEDESTRIAN.LeavingTheCar = true;
							// Instant exit: the pedestrian is placed and unparented, control
							// returns to it and the vehicle is deactivated; with a pedestrian in
							// control, Update runs UpdateWalking next frame.
							MainPedestrian.transform.position = mainCharacter.GetBasicLeavingPosition();
							lastRealVehicle.isPlayerSitting = false;
							MainPedestrian.transform.SetParent (null);
							// Set the main character to the main pedestrian
							SetMainCharToPlayer();
							lastRealVehicle.gameObject.SetActive (false);
						}
					}
					break;
				
				case LeavingVehicleState.openDoor:
					// Waits until the pedestrian's door animation has finished and the vehicle
					// reports its door fully open.
					if (!Pedestrian.MAIN_PEDESTRIAN.OpenCarDoor && lastRealVehicle.OpenCarDoor())
					{
						Pedestrian.MAIN_PEDESTRIAN.LeavingTheCar = true;
						// The pedestrian starts the exit from the seat transform, then is
						// unparented so it no longer moves with the vehicle.
						Pedestrian.MAIN_PEDESTRIAN.transform.position = lastRealVehicle.GetPlayerTransformToSitInsideTheCar().position;
						Pedestrian.MAIN_PEDESTRIAN.transform.rotation = lastRealVehicle.GetPlayerTransformToSitInsideTheCar().rotation;
						lastRealVehicle.isPlayerSitting = false;
						MainPedestrian.transform.SetParent (null);
						lastRealVehicle.openDoorAudioSource.Play();
						leavingVehicleState = LeavingVehicleState.leaveTheCar;
					}
					break;
				
				case LeavingVehicleState.leaveTheCar:
					Vector3 pos = Pedestrian.MAIN_PEDESTRIAN.transform.position;
					// Fallback exit point 2.5 units to the vehicle's left and 0.5 below its
					// origin, used when no exit transform exists.
					Vector3 finalPoint = lastRealVehicle.transform.position - 2.5f*lastRealVehicle.transform.right - 0.5f*Vector3.up;
					// Hack: if this type of vehicle has no playerTransformToLeaveTheCar (might happen when cars are dammaged)
					if (lastRealVehicle.GetPlayerTransformToLeaveTheCar())
					{
						finalPoint = lastRealVehicle.GetPlayerTransformToLeaveTheCar().position;
					}
					// Moves a fraction 2*deltaTime of the remaining gap each frame, about 3.3% at
					// 60 fps, so the point is only approached; the step ends on the LeavingTheCar
					// flag instead.
					pos = Vector3.Lerp (pos,
					                    finalPoint,
					                    2.0f*Time.deltaTime);
					Pedestrian.MAIN_PEDESTRIAN.transform.position = pos;
					// Check the main pedestrian is accoplished
					if (!Pedestrian.MAIN_PEDESTRIAN.LeavingTheCar)
					{
						leavingVehicleState = LeavingVehicleState.closeDoor;
					}
					break;
					
				case LeavingVehicleState.closeDoor:
					// Polled each frame until the vehicle reports its door closed.
					if (lastRealVehicle.CloseCarDoor())
					{
						lastRealVehicle.closeDoorAudioSource.Play();
						leavingVehicleState = LeavingVehicleState.positionatePlayer;
					}
					break;
				
				case LeavingVehicleState.positionatePlayer:
					// Makes the abandoned vehicle kinematic so it stays where it was left;
					// entering's closeDoor step turns physics back on.
					lastRealVehicle.transform.GetComponent<Rigidbody>().isKinematic = true;
					Pedestrian.MAIN_PEDESTRIAN.EnableSpecialCamera = false;
					lastRealVehicle.EnableSpecialCamera = false;
					// Cleared before control returns to the pedestrian, after which Update runs
					// UpdateWalking.
					lastRealVehicle = null;
					
					// Set the main character to the main pedestrian
					SetMainCharToPlayer();
					InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.Vehicle, false);
					leavingVehicleState = LeavingVehicleState.allDone;
					break;
					
				case LeavingVehicleState.allDone:
					Pedestrian.MAIN_PEDESTRIAN.IdleInCar = false;
					break;
			}
		}
		
		void UpdateWalking()
		{
			leavingVehicleState = LeavingVehicleState.catchingAction;
			switch (enteringVehicleState)
			{
				case EnteringVehicleState.positionateCorrectVehicle:
					// Only a button press in this frame starts entering; without a nearby vehicle
					// nothing changes.
					if (actionEnterOrExitVehicle)
					{
						// Determine which vehicle in the scene enter to.
						GenericVehicle vehicle = VehicleManager.VEHICLE_MANAGER.GetVehicleNearMainPedestrian ();
						if (vehicle) 
						{
							lastRealVehicle = vehicle;
							
							// If this vehicle is an impostor in fact, place correctly a real car
							if (vehicle.Impostor)
							{
								// An impostor is swapped for the real vehicle at the same index:
								// same pose and driver index, impostor hidden, real one shown with
								// its driver spawned.
								GenericVehicle impostorVehicle = vehicle;
								impostorVehicle.ReplacedByReal = true;
								int realVehicleIndex = vehicle.GetComponent<VehicleImpostor>().realTrafficVehicleIndex;
								VehicleImpostor originalVehicle = vehicle.GetComponent<VehicleImpostor>();
								// Activate after correctly positioned
								lastRealVehicle = VehicleManager.VEHICLE_MANAGER.GetRealRealVehicleByIndex (realVehicleIndex).GetComponent<GenericVehicle>();
								lastRealVehicle.ReplacedImpostor = impostorVehicle;
								lastRealVehicle.transform.position = vehicle.transform.position;
								lastRealVehicle.transform.rotation = vehicle.transform.rotation;
								// Replace for the driver
								lastRealVehicle.GetComponent<AIDriver>().driverIndex = impostorVehicle.GetComponent<AIDriver>().driverIndex;
								impostorVehicle.gameObject.SetActive (false);
								lastRealVehicle.gameObject.SetActive (true);
								lastRealVehicle.GetComponent<AIDriver>().SpawnDriver();
								lastRealVehicle.GetBasics();
								Pedestrian.MAIN_PEDESTRIAN.PlayAudio (AudioType.StealingCar);
								
								// A timer bomb on the impostor moves onto the real vehicle and
								// detonates at once.
								if (originalVehicle.timerBomb != null)
								{
									originalVehicle.timerBomb.transform.SetParent (lastRealVehicle.transform);
									originalVehicle.timerBomb.BlastNow();
									originalVehicle.timerBomb = null;
								}
							}
							
							// Change of camera passes after planting the character near the car
							if ((MainDefines.ENTERING_CAR_ANIMATIONS) && (lastRealVehicle.GetHasDoors())
								&& ((lastRealVehicle.WeCanLeaveIt()) || (vehicle.Impostor) || (vehicle.controllableType == GenericControllable.cControllableType.helicopter)))
							{
								// Open the car's door if this type of vehicle has doors And the player is not owner nor car belongs to a friend
								Pedestrian.MAIN_PEDESTRIAN.EnableSpecialCamera = true;
								lastRealVehicle.EnableSpecialCamera = true;
								enteringVehicleState = EnteringVehicleState.positionatePlayer;
							}
							else
							{
								// Non-animated route: control passes to the vehicle in this frame
								// and the follow camera detaches to track it.
								mainCharacter = lastRealVehicle;
								
								// Change previous configuration
								m_SmoothFollow.enabled = true;
								m_SmoothFollow.target = mainCharacter.GetCameraFollowFocus();
								m_SmoothFollow.transform.SetParent (null);
								Pedestrian.MAIN_PEDESTRIAN.freeLookCam.enabled = false;
								
								switch (lastRealVehicle.controllableType)
								{
									// Bicycles finish at once: the pedestrian is parented to the
									// bike and hidden, and the rider model shown; with a cycle in
									// control, Update calls ExitBicycle on the next press.
									case GenericControllable.cControllableType.cycle:
										enteringVehicleState = EnteringVehicleState.allDone;
										UIManager.Instance.ToggleScreen(ScreenType.FadeBG, true);
										m_CurrentBicycle = lastRealVehicle.GetComponent<BicycleCode>();
										Pedestrian.MAIN_PEDESTRIAN.transform.SetParent (m_CurrentBicycle.transform);
										Pedestrian.MAIN_PEDESTRIAN.gameObject.SetActive (false);
										m_CurrentBicycle.isPlayerRiding = true;
										m_CurrentBicycle.currentCycleRider.SetActive(true);

										InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.Vehicle, false);
										InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.Vehicle, true);

										// GetInt returns 0 for a missing key, so the first ride
										// stores 1; motorcycles, boats and other types record
										// nothing.
										PlayerPrefs.SetInt("CycleRide", PlayerPrefs.GetInt("CycleRide")+1);
										GPGSManager.Instance.CycleRide();
										break;
									case GenericControllable.cControllableType.car:
										PlayerPrefs.SetInt("CarSteel", PlayerPrefs.GetInt("CarSteel")+1);
										GPGSManager.Instance.SteelCar();
										break;
									case GenericControllable.cControllableType.helicopter:
										PlayerPrefs.SetInt("FlyCopter", PlayerPrefs.GetInt("FlyCopter")+1);
										GPGSManager.Instance.FlyCopter();
										break;
								}
							}
						}
					}
					break;
				
				// This state also inicializate de settings while the car door is open
				case EnteringVehicleState.positionatePlayer:
					// Position the character near the car
					Pedestrian.MAIN_PEDESTRIAN.transform.position = lastRealVehicle.GetPlayerTransformToOpenDoor().position;
					Pedestrian.MAIN_PEDESTRIAN.transform.rotation = lastRealVehicle.GetPlayerTransformToOpenDoor().rotation;
					
					Pedestrian.MAIN_PEDESTRIAN.OpenCarDoor = true;
					
					// Change previous configuration
					m_SmoothFollow.enabled = true;
					// mainCharacter is still the pedestrian here, so the follow camera tracks the
					// pedestrian while the door sequence plays.
					m_SmoothFollow.target = mainCharacter.GetCameraFollowFocus();
					m_SmoothFollow.transform.SetParent (null);
					Pedestrian.MAIN_PEDESTRIAN.freeLookCam.enabled = false;
					
					enteringVehicleState = EnteringVehicleState.openDoor;
					break;
				
				case EnteringVehicleState.openDoor:
					// Cars lose their AI driver once the door is open and the pedestrian climbs
					// in.
					if (!Pedestrian.MAIN_PEDESTRIAN.OpenCarDoor && lastRealVehicle.OpenCarDoor())
					{
						if (lastRealVehicle.controllableType == GenericControllable.cControllableType.car){
							lastRealVehicle.GetComponent<AIDriver>().RemoveDriver();
						}
						Pedestrian.MAIN_PEDESTRIAN.EnteringTheCar = true;
						enteringVehicleState = EnteringVehicleState.enterTheCar;
						// Activate open door sound	
						lastRealVehicle.openDoorAudioSource.Play();
					}
					break;
				
				case EnteringVehicleState.enterTheCar:
					Vector3 pos = Pedestrian.MAIN_PEDESTRIAN.transform.position;
					// Same fractional lerp as when leaving; the step ends when the pedestrian
					// clears its EnteringTheCar flag.
					pos = Vector3.Lerp (pos,
					                    lastRealVehicle.GetPlayerTransformToSitInsideTheCar().position,
					                    2.0f*Time.deltaTime);
					Pedestrian.MAIN_PEDESTRIAN.transform.position = pos;
					// Check the main pedestrian is accoplished
					if (!Pedestrian.MAIN_PEDESTRIAN.EnteringTheCar)
					{
						enteringVehicleState = EnteringVehicleState.closeDoor;
						lastRealVehicle.isPlayerSitting = true;
						// Parenting to the seat with zero local offset makes the pedestrian ride
						// along with the vehicle.
						MainPedestrian.transform.SetParent (lastRealVehicle.GetPlayerTransformToSitInsideTheCar());
						MainPedestrian.transform.localPosition = Vector3.zero;
						MainPedestrian.transform.localRotation = Quaternion.identity;
					}
					break;
				
				case EnteringVehicleState.closeDoor:
					if (lastRealVehicle.CloseCarDoor())
					{
						Pedestrian.MAIN_PEDESTRIAN.EnableSpecialCamera = false;
						lastRealVehicle.EnableSpecialCamera = false;
						// Control and the camera target switch to the vehicle only after the door
						// has closed.
						mainCharacter = lastRealVehicle;
						m_SmoothFollow.target = mainCharacter.GetCameraFollowFocus();
						
						// Activate close door sound	
						lastRealVehicle.closeDoorAudioSource.Play();
						// Hands the vehicle back to physics, undoing the kinematic lock set when
						// it was left.
						lastRealVehicle.transform.GetComponent<Rigidbody>().isKinematic = false;
						enteringVehicleState = EnteringVehicleState.allDone;
					}
					break;
				
				case EnteringVehicleState.allDone:
					break;
			}
		}

		
		// Update is called once per frame
		void Update ()
		{
			// All input handling is skipped while no VehicleManager exists.
			if (VehicleManager.VEHICLE_MANAGER)
			{
				// Cleared every frame so a button press acts for exactly one frame.
				actionEnterOrExitVehicle = false;

				// Read entering vehicle action
				if (CrossPlatformInputManager.GetButtonDown("EnterOrExitVehicle"))
				{
					actionEnterOrExitVehicle = true;
				}

				// Types not listed here fall through and do nothing.
				switch (mainCharacter.controllableType)
				{
					case GenericControllable.cControllableType.car:
					case GenericControllable.cControllableType.motorcycle:
					case GenericControllable.cControllableType.plane:
					case GenericControllable.cControllableType.helicopter:
					case GenericControllable.cControllableType.boat:
					case GenericControllable.cControllableType.animal:
					case GenericControllable.cControllableType.sportsCar:
						UpdateInsideAVehicle();
						break;
						
					case GenericControllable.cControllableType.pedestrian:
						UpdateWalking();
						break;
						
					case GenericControllable.cControllableType.cycle:
						// Straight read the exit character from the bicycle 
						if (actionEnterOrExitVehicle)
						{
							ExitBicycle ();
						}
						break;
				}
			}
		}
		#endregion public void
		
		#region public void
		public void SetMainCharToPlayer ()
		{
			// Camera is parented to the pedestrian's focus at zero offset and smooth follow is
			// turned off, undoing the vehicle camera setup.
			mainCharacter = MainPedestrian;
			// Guarded because the pedestrian singleton may not exist yet, as when called from
			// Start.
			if (Pedestrian.MAIN_PEDESTRIAN != null)
				Pedestrian.MAIN_PEDESTRIAN.freeLookCam.enabled = true;
			
			// Reset the camera
			m_MainCamera.SetParent (mainCharacter.GetMainFocus());
			m_MainCamera.localPosition = Vector3.zero;
			m_MainCamera.localRotation = Quaternion.identity;
			m_SmoothFollow.enabled = false;
		}
		
		// Special void to exit the bicycle and adjust some parameters
		public void ExitBicycle()
		{
			UIManager.Instance.ToggleScreen(ScreenType.FadeBG, true);
			SetMainCharToPlayer();
			// Levels the bike, keeping only its yaw so it is left upright.
			m_CurrentBicycle.transform.localEulerAngles = new Vector3 (0f, m_CurrentBicycle.transform.localEulerAngles.y, 0f);
			Pedestrian.MAIN_PEDESTRIAN.transform.SetParent(null);
			Pedestrian.MAIN_PEDESTRIAN.transform.position = m_CurrentBicycle.pedExit.position;
			Pedestrian.MAIN_PEDESTRIAN.gameObject.SetActive (true);
			
			// Disable the bicycle rider and stop the bicycle
			m_CurrentBicycle.currentCycleRider.SetActive(false);
			m_CurrentBicycle.bikeSpeed = 0f;
			m_CurrentBicycle.isPlayerRiding = false;
			m_CurrentBicycle = null;
			
			lastRealVehicle = null;
			// Resets entering so the next press while walking searches for a new vehicle.
			enteringVehicleState = EnteringVehicleState.positionateCorrectVehicle;
		}

		#endregion public void

		#region public properties
		public Transform HospitalSpawnPoint
		{
			get{ return m_HospitalSpawnPoint;}
		}

		#endregion public properties
		#region ironsource
		public void ShowAdNow()
		{
			// Shows a rewarded video only when one is available; otherwise nothing happens.
			if (IronSource.Agent.isRewardedVideoAvailable())
			{
				IronSource.Agent.showRewardedVideo();
			}
		}
		#endregion ironsource
	}
}

/*
 * Registers a vehicle with VehicleManager, looks up its named child points (door, seat, exit,
 * siren, pedestrian killer) and runs short per-frame timers for pedestrian proximity and water
 * contact. Trigger and collision callbacks set those timers to fixed values and Update subtracts
 * deltaTime, so the related flags stay true only while contacts keep arriving. Bullet triggers
 * count hits up to a threshold; DisableOnDamage then spawns the damaged model, kills a seated
 * player and records the blast, once per enable. Subclasses extend it through StartExtended,
 * UpdateExtended and OnTriggerStayExtended.
 */
using UnityEngine;

namespace ZENVOVIK
{
	[System.Serializable]
	public class GenericVehicle : GenericControllable
	{
		private GenericVehicle replacedImpostor;
		protected bool impostor;
		protected PedestrianKiller pedestrianKiller;
		private float mainPedestrianNearCounter;
		private bool replacedByReal;
		private TrafficContainer trafficContainer;
		private float splineCounter;
		private Vector3 realPosition;
		private Quaternion realRotation;
		private Vector3 previousPosition;
		private Transform PlayerTransformToOpenDoor;
		private Transform PlayerTransformToSitInsideTheCar;
		private Transform PlayerTransformToLeaveTheCar;
		private Transform doorTransform;
		private float swimmingCounter;
		private Transform lightSiren;

		public float floorOffset = 0.6f;
		private float lastFloorYPosition = 9999;
		private Vector3 lastFloorNormal = Vector3.up;

		/// <summary>
		/// Keeps GetBasics to a single run, so the child lookups and StartExtended happen once even
		/// if another script calls GetBasics before Start does.
		/// </summary>
		private bool hasToGetBasics = true;
		protected bool canSwim = true;
		public int m_BulletHitCount = 0;
		[SerializeField] protected Transform m_Explosion;
		public LayerMask trafficCarLayer;

		[SerializeField] private Transform m_DamagedVehicle;
		private bool m_IsDamageVehicleSpawned = false;
		[HideInInspector] public bool isPlayerSitting;

        [Header("Sounds")]
        public AudioSource openDoorAudioSource;
        public AudioSource closeDoorAudioSource;
        public AudioSource engineAudioSource;

		/// <summary>
		/// Clears the guard used by DisableOnDamage, so a re-enabled vehicle can be destroyed
		/// again.
		/// </summary>
		private void OnEnable()
        {
			m_IsDamageVehicleSpawned = false;
		}

        private void OnDisable()
        {
			mainPedestrianNearCounter = 0;
		}

		void Start()
		{
			// GetBasics does nothing if it already ran. Resurrect then snaps realPosition and
			// realRotation to wherever the object currently stands.
			VehicleManager.AddCar(this);
			GetBasics();
			Resurrect(transform.position);
		}

		private void AddOutfitControllerIItsPossible()
		{
			Transform t = BasicFunctions.GetTransformInChildsByName (transform, "PedBase");

			if(t)
			{
				t.gameObject.AddComponent<OutfitController> ();
			}
		}

		public void GetBasics ()
		{
			if(hasToGetBasics)
			{
				hasToGetBasics = false;
                AddOutfitControllerIItsPossible();
                // This lookup is dereferenced directly, so the prefab needs a child named
                // PedestrianKiller.
                pedestrianKiller = BasicFunctions.GetTransformInChildsByName(transform, "PedestrianKiller").gameObject.GetComponent<PedestrianKiller>();
				PlayerTransformToOpenDoor = BasicFunctions.GetTransformInChildsByName(transform, "OpenDoor");

				// The marker's own mesh, if it has one, is hidden so that only its position and
				// rotation are used.
				if(PlayerTransformToOpenDoor && PlayerTransformToOpenDoor.GetComponent<MeshRenderer>())
				{
					PlayerTransformToOpenDoor.GetComponent<MeshRenderer>().enabled = false;
				}

				PlayerTransformToSitInsideTheCar = BasicFunctions.GetTransformInChildsByName(transform, "SitPos");

				if(PlayerTransformToSitInsideTheCar && PlayerTransformToSitInsideTheCar.GetComponent<MeshRenderer>())
				{
					PlayerTransformToSitInsideTheCar.GetComponent<MeshRenderer>().enabled = false;
				}

				PlayerTransformToLeaveTheCar = BasicFunctions.GetTransformInChildsByName(transform, "LeaveCar");

				if(PlayerTransformToLeaveTheCar && PlayerTransformToLeaveTheCar.GetComponent<MeshRenderer>())
				{
					PlayerTransformToLeaveTheCar.GetComponent<MeshRenderer>().enabled = false;
				}

                lightSiren = BasicFunctions.GetTransformInChildsByName(transform, "LightSiren");
                doorTransform = BasicFunctions.GetTransformInChildsByName(transform, "DoorDriver");

				StartExtended();
			}
		}

		void OnCollisionStay (Collision col)
		{
			if(col.collider.name == "WaterDetector")
			{
				// Update counts this down, so Swimming stays true for about 0.1 s after the last
				// water contact.
				swimmingCounter = 0.1f;
			}
		}

		public override bool Swimming
		{
			get
			{
				// Needs both remaining contact time and canSwim.
				return swimmingCounter > 0 && canSwim;//OJO NO TOTES ES POT FICAR A L'AIGUA
			}
		}

		public bool Impostor
		{
			get{ return impostor; }
		}

		public GenericVehicle ReplacedImpostor
		{
			get{ return replacedImpostor; }
			set{ replacedImpostor = value; }
		}

		public float SplineCounter
		{
			get{ return splineCounter; }
			set{ splineCounter = value; }
		}

		public Vector3 RealPosition
		{
			get{ return realPosition; }
			set{ realPosition = value; }
		}

		public Quaternion RealRotation
		{
			get{ return realRotation; }
			set{ realRotation = value; }
		}

		public Vector3 PreviousPosition
		{
			get{ return previousPosition; }
			set{ previousPosition = value; }
		}

		public Vector3 LastFloorNormal
		{
			get{ return lastFloorNormal; }
			set{ lastFloorNormal = value; }
		}

		public bool GetHasDoors()
		{
			return doorTransform != null;
		}

		public Transform GetPlayerTransformToOpenDoor()
		{
			return PlayerTransformToOpenDoor;
		}

		public Transform GetPlayerTransformToSitInsideTheCar()
		{
			return PlayerTransformToSitInsideTheCar;
		}

		public Transform GetPlayerTransformToLeaveTheCar()
		{
			return PlayerTransformToLeaveTheCar;
		}

		/// <summary>
		/// Called every frame until it returns true. It lerps the local Y angle toward 110 and
		/// clamps at 90, so the target beyond 90 makes the door actually reach 90. Example: angle 0
		/// and dt 0.02 give t 0.18, so the new angle is 19.8. A vehicle without a door reports
		/// success at once.
		/// </summary>
		public bool OpenCarDoor()
		{
			if(doorTransform)
			{
				float openAngle = doorTransform.localRotation.eulerAngles.y;

				openAngle = Mathf.Lerp(openAngle, 110, 9 * Time.deltaTime);

				if(openAngle >= 90)
				{
					openAngle = 90;
				}

				doorTransform.localRotation = Quaternion.Euler(openAngle * Vector3.up);

				return openAngle >= 90;
			}

			return true;
		}

		/// <summary>
		/// Mirrors OpenCarDoor, lerping toward -20 and clamping at 0. Example: angle 90 and dt 0.02
		/// give 90 - 110*0.18 = 70.2.
		/// </summary>
		public bool CloseCarDoor()
		{
			if(doorTransform)
			{
				float openAngle = doorTransform.localRotation.eulerAngles.y;

				openAngle = Mathf.Lerp(openAngle, -20, 9 * Time.deltaTime);

				if(openAngle <= 0)
				{
					openAngle = 0;
				}

				doorTransform.localRotation = Quaternion.Euler(openAngle * Vector3.up);

				return openAngle <= 0;
			}

			return true;
		}
			
		public float LastFloorYPosition
		{
			get
			{
				return lastFloorYPosition;
			}
			set
			{
				lastFloorYPosition = value;
			}
		}
		
		public float MainPedestrianNearCounter
		{
			get
			{
				return mainPedestrianNearCounter;
			}
			set
			{
				mainPedestrianNearCounter = value;
			}
		}

		/// <summary>
		/// The base version logs an error and falls back to one unit above realPosition.
		/// </summary>
		public virtual Vector3 GetFloorPosition()
		{
			Debug.Log ("ERROR -> GetFloorPosition not overrided");
			return realPosition + Vector3.up;
		}

		public bool ReplacedByReal
		{
			get{ return replacedByReal; }
			set{ replacedByReal = value; }
		}

		public TrafficContainer TrafficContainer
		{
			get{ return trafficContainer; }
			set{ trafficContainer = value; }
		}

		/// <summary>
		/// Both checks run for every collider, and the subclass hook runs last whatever the
		/// collider was.
		/// </summary>
		void OnTriggerStay (Collider col)
		{
			if(col.name == "MainPedestrian")
			{
				WarnThereIsAPedesitrianNear();
			}

			if(col.name == "WaterDetector")
			{
				swimmingCounter = 0.1f;
			}

			OnTriggerStayExtended (col);
		}

		protected virtual void OnTriggerStayExtended (Collider col)
		{
			
		}

		public void WarnThereIsAPedesitrianNear ()
		{
			// Gives a 0.25 s window that Update counts down; GetMainPedestrianNear is true while
			// it stays positive.
			mainPedestrianNearCounter = 0.25f;
		}

		public virtual bool GetMainPedestrianNear ()
		{
			return (mainPedestrianNearCounter > 0);
		}

		protected virtual void StartExtended ()
		{
			
		}
		
		public virtual void EnableManualDriving (bool yes)
		{
			
		}

		protected virtual void UpdateExtended ()
		{
			
		}

		/// <summary>
		/// Keeps the current rotation and moves only the position.
		/// </summary>
		public void Resurrect(Vector3 p)
		{
			realPosition = p;
			realRotation = transform.rotation;
			transform.position = realPosition;
		}

		public Vector3 GetDirection()
		{
			// Points from the current position back toward previousPosition. It is zero if the
			// vehicle has not moved.
			return (previousPosition - transform.position).normalized;
		}

		public override bool LightSiren
		{
			get
			{
				return lightSiren != null;
			}
		}

		void UpdateLightSiren ()
		{
			if(LightSiren)
			{
				// The siren follows lightSirenEnabled only when the main character's SpecialIndex
				// matches this vehicle's and no pause flag is set. Otherwise it is hidden.
				if(MainManager.MAIN_MANAGER.mainCharacter.SpecialIndex == SpecialIndex && !SceneConnector.STORE_PAUSE && !SceneConnector.PAUSE_MODE && !SceneConnector.SPECIAL_PAUSE)
				{
					lightSiren.gameObject.SetActive(lightSirenEnabled);
				}
				else
				{
					lightSiren.gameObject.SetActive(false);
				}
			}
		}

		void Update()
		{
			UpdateExtended ();
			UpdateLightSiren ();

			// Both counters keep falling below zero; only their sign is ever checked.
			mainPedestrianNearCounter -= Time.deltaTime;
			swimmingCounter -= Time.deltaTime;
		}

        private void OnTriggerEnter(Collider col)
        {
			if (col.CompareTag("Bullet"))
            {
				m_BulletHitCount++;

				// Each bullet trigger adds one hit. When the count reaches
				// Constant.MAX_VEHICLE_DAMAGE, an explosion spawns at the vehicle and it is
				// disabled.
				if (m_BulletHitCount >= Constant.MAX_VEHICLE_DAMAGE)
                {
					m_Explosion.Spawn(transform.position);
					DisableOnDamage();
                }
            }
        }

        protected virtual void BlastOffVehicle()
        {
			m_BulletHitCount = 0;
        }

        public override void DisableOnDamage()
        {
			// Lets the effects and the CarBlast count happen once until OnEnable clears the flag.
			if (!m_IsDamageVehicleSpawned)
            {
				m_IsDamageVehicleSpawned = true;

				if (isPlayerSitting)
                {
					// The player is moved to the open-door point before dying, so the death
					// happens outside the car.
					Pedestrian.MAIN_PEDESTRIAN.transform.position = GetPlayerTransformToOpenDoor().position;
					Pedestrian.MAIN_PEDESTRIAN.DieForcefully();
                }

				if (m_DamagedVehicle != null)
				{
					m_DamagedVehicle.Spawn(transform.position, transform.rotation);
				}

				// Persistent total, where a missing key reads as 0. It is then reported to
				// GPGSManager before the base class disables the vehicle.
				PlayerPrefs.SetInt("CarBlast", PlayerPrefs.GetInt("CarBlast") + 1);
				GPGSManager.Instance.CarBlast();
				base.DisableOnDamage();
			}
        }
    }
}

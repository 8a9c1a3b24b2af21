/*
 * Drives one humanoid character, either the player-controlled hero or an AI pedestrian, depending
 * on weAreAI. Each frame Update picks an animator state name from pedState and weaponState. Car,
 * hit, swim and interaction states can then overwrite that name, and CrossFadeAnimation plays
 * whichever name was written last. FixedUpdate runs CheckActions, which clears the one-step action
 * flags, refills them from touch input or from the AI rules, steps the weapon state machine and
 * writes the rigidbody velocity. Hit subtracts damage from AI life and, once life is at or below
 * zero, turns the character into a ragdoll or hides it. The player's Start publishes itself in
 * MAIN_PEDESTRIAN, which AI code reads when an AI dies.
 */
using UnityEngine;
using System.Collections;
using ZENVOVIK;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Cameras;

namespace ZENVOVIK
{
	/// <summary>
	/// One component serves both roles: weAreAI picks the bone names, the input source, whether the
	/// rigidbody is kinematic and which trigger and collision handlers do anything.
	/// </summary>
	public class Pedestrian : GenericControllable
	{
		/// <summary>
		/// Dance-bar types skip the normal Update path and run UpdateDanceBar instead. When hit,
		/// dance-bar types always turn hostile, while male and female pick between attacking and
		/// fleeing at random.
		/// </summary>
		public enum cVisualType
		{
			male,
			female,
			danceBarFemale,
			danceBarMale
		}
		/// <summary>
		/// Update maps each value to an animator state name. Only the player reaches fly, through
		/// CheckManualControls and UpdateFlying.
		/// </summary>
		public enum cPedState
		{
			idle,
			walkingForward,
			walkingBackward,
			running,
			runningFromUs,
			strafeLeft,
			strafeRight,
			reloading,
			falling,
			dancing,
			fly
		}
		/// <summary>
		/// arming, disarming and shooting are transient: each waits until the current animation's
		/// normalizedTime passes 0.99 and then settles into armed or notArmed. reloading has no
		/// behaviour of its own in this class.
		/// </summary>
		public enum cWeaponState
		{
			notArmed,
			armed,
			arming,
			reloading,
			disarming,
			shooting
		}
		/// <summary>
		/// peace wanders or flees. killing makes melee pedestrians chase the main character and
		/// makes shooters fire at it.
		/// </summary>
		public enum cAIState
		{
			peace,
			killing
		}

		/// <summary>
		/// When true, LoadWeapons creates no weapons at all. An AI with this flag that dies also
		/// does not make the player play the KilledPedestrian sound.
		/// </summary>
		public bool forcePunchFight;
		public cVisualType visualType;
		public cAIState AIState;
		public cWeaponState weaponState;
		/// <summary>
		/// False marks the player. Start then registers it in MAIN_PEDESTRIAN, GetBasics uses the
		/// player rig's bone names, and the rigidbody is left non-kinematic so velocity can move
		/// it.
		/// </summary>
		public bool weAreAI = true;

		/// <summary>
		/// Assigned only by a non-AI pedestrian's Start. When an AI dies, Hit dereferences it, so
		/// the player has to have started before any AI can be killed.
		/// </summary>
		public static Pedestrian MAIN_PEDESTRIAN = null;


		private PedestrianSpawner linkedSpawner;

		private Transform PedBase;
		private Animator mainAnimator;
		private UnityEngine.AI.NavMeshAgent mainAgent;
		private Rigidbody mainRigidBody;
		private Collider mainCollider;
		private SmoothMouseLook smoothMouseLook;
		private PedestrianAnimator m_PedestrianAnimator;

        /// <summary>
        /// Looked up by child name, with "H_DDS_LowRes" as the fallback when the first name is
        /// absent.
        /// </summary>
        private Transform H_DDS_CrowdRes;

		/// <summary>
		/// AI damage is divided by this: a hit of 50 with resistance 2 removes 25 life.
		/// </summary>
		public float resistance = 1f;
		/// <summary>
		/// Melee AI in killing state only chase inside this radius. Any landed hit raises it to
		/// 999999 so the pedestrian keeps chasing from anywhere.
		/// </summary>
		public float detectionDistance = 30f;
		/// <summary>
		/// Multiplies the base 75 damage of AI melee hitboxes created in GetBasics, so 0.5 gives
		/// 37.5.
		/// </summary>
		public float damageFactor = 1f;
		/// <summary>
		/// Centre of the random wander targets in peace state, within ±20 units on x and z.
		/// Resurrect sets it.
		/// </summary>
		private Vector3 basePosition;
		private Vector3 targetPosition;
		public cPedState pedState = cPedState.idle;
		/// <summary>
		/// Speed the AI logic wants. Update copies it into mainAgent.speed every frame, but forces
		/// 0 while receivingShoot or attacking.
		/// </summary>
		private float actualAgentSpeed;

		[HideInInspector]
		public bool triyingToScape = false;
		private bool AICanAttack = false;
		/// <summary>
		/// Seconds until a peace-state AI rolls a new idle or wander choice. Update counts it down,
		/// and ChangeStateIfNeededForAI resets it to a whole number from 2 to 8.
		/// </summary>
		private float counterInStates = 1f;
		private Quaternion m_OriginalRotation;
		private Transform Spine2;
		private Quaternion Spine2OriginalRotation;
		private Transform Spine1;
		/// <summary>
		/// Built in Load from three z points (0, 15, 0). Each shot restarts it, and UpdateMainFocus
		/// advances it while armed.
		/// </summary>
		private GenericSplineFunction spine1ExtraRotationSpline;
		private Quaternion Spine1OriginalRotation;
		private Transform Hips;
		private float distanceToMainCharacter;
		private Vector3 spine2Rotation = Vector3.zero;
		/// <summary>
		/// Animator state to play this frame. Many methods write it, and the write that happens
		/// last before CrossFadeAnimation wins.
		/// </summary>
		public string actualAnimationName = "vincent@idlenormal";
		/// <summary>
		/// Kept as float so fractional damage (damage / resistance) accumulates. The Life property
		/// exposes it truncated.
		/// </summary>
		public float life = 100f;
		private int ammo = 100;
		private Vector3 PedBaseLocalPositionOffset = Vector3.zero;
		/// <summary>
		/// Lets Load run its body only once per instance.
		/// </summary>
		private bool needToBeLoaded = true;
		/// <summary>
		/// Shot cooldown in seconds. Update decrements it, firing needs it at or below zero, and
		/// each shot sets it to timeBetweenShoots (player) or timeBetweenShoots + 2 (AI).
		/// </summary>
		private float weaponAttackTimer = 0f;
		/// <summary>
		/// Index i here lines up with entry i of ConfigSaver's listOfUnlockedWeapons, and every
		/// weapon-cycling loop relies on that pairing.
		/// </summary>
		private List<GenericWeapon> weaponList = new List<GenericWeapon>();
		private Transform Weapons;
        /// <summary>
        /// Marks an armed AI. Update then calls CheckToShootPlayer every frame, and Hit sends it
        /// straight into killing state.
        /// </summary>
        public bool AICanShoot;
		/// <summary>
		/// Hit-reaction flag. While set, the AI cannot act and plays Rifle_Hit_L_2 until that clip
		/// ends. The player ignores further hits, and Hit grants no reward.
		/// </summary>
		private bool receivingShoot;
		/// <summary>
		/// OnCollisionStay resets it to 0.1 while touching "WaterDetector", and Update decrements
		/// it. Swimming therefore ends about a tenth of a second after contact stops.
		/// </summary>
		private float swimmingCounter = 0f;
		/// <summary>
		/// In FPS camera mode, once this runs below zero, the child "Generic" is reparented under
		/// Weapons every frame.
		/// </summary>
		private float FPSCameraStabilizationCounter = 1f;
		private bool openCarDoor = false;
		private bool enteringTheCar = false;
		private bool leavingTheCar = false;
		private bool weHaveAHandWeapon = false;
        /// <summary>
        /// Melee move index chosen in UpdateAttack: 0 uppercut, 1 cross punch, 2 kick. It also
        /// selects which hitbox timer runs in Update.
        /// </summary>
        private int actualInteractiveAnimation = 0;
        /// <summary>
        /// Set for one frame when the enter-car animation finishes. The next Update turns it into
        /// m_IdleInCar.
        /// </summary>
        private bool m_InsideCar = false;
        private bool m_IdleInCar = false;
		private bool m_RaiseHand = false;

		[HideInInspector]
		public bool attacking = false;

		private int cullCounter = 0;
	

		private int actualWeaponIndex = 0;

        private Transform ManualWeaponMain;
        private Transform ManualWeaponSecondary;

		/// <summary>
		/// Per-hitbox attack timers: once one passes its limit while that move plays,
		/// weCanDoManualAttackNow is cleared.
		/// </summary>
		private float counterForManualWeaponMain = 0f;
		private float counterForManualWeaponSecondary = 0f;
		private bool weCanDoManualAttackNow = false;

        private Transform m_ManualRightLeg;
        private float m_CounterRightLeg;

		private Transform JetPack;
		private bool JetPackEnabled;
		/// <summary>
		/// Scales ground velocity in CheckActions. It is kept between 1 and 10 by the jet pack
		/// block in Update.
		/// </summary>
		private float jetpackSpeedMultiplier = 1f;

		private GenericSplineFunction jetpackMovementSpline;
		private Vector3 pedBaseRotation = Vector3.zero;

		/// <summary>
		/// Every one-step action flag is cleared at the start of CheckActions and refilled from
		/// input or AI rules, so each holds for a single physics step.
		/// </summary>
		private bool actionForward;
		private bool actionBackward;
		private bool actionLeft;
		private bool actionRight;
		private bool actionRun;
		private bool actionChangeWeapon;
		private bool actionUseHands;
		private bool actionJetPackUp;
		private bool actionChangeJetPackState;
		private bool actionAttack1;

		/// <summary>
		/// Unlike the other action flags, these two are not reset each step. actionFly stays true
		/// until UpdateFlying reaches take-off height.
		/// </summary>
		private bool actionFly;
		private bool actionLand;

		/// <summary>
		/// Reach of the forward interaction ray. Staying in a BlastTrigger sets it to 1.5.
		/// </summary>
		[SerializeField] private float m_InteractionRaycastDistance;
		[SerializeField] private Transform m_InteractionRaycast;
		[SerializeField] private Transform m_GroundRaycast;
		[SerializeField] private Transform m_ClimbingRaycast;

		/// <summary>
		/// Gates RaycastInteractionObjects. Trigger stays set it, and any trigger exit clears it.
		/// </summary>
		private bool m_IsInisdeInteractingArea = false;
		private bool m_IsInteracting = false;
		private bool m_ActionTouch = false;
		private bool m_ActionSlap = false;
		private bool m_ActionKick = false;
		private bool m_ActionKiss = false;
		private bool m_EnterExitBuilding = false;
		private bool m_IsInteractingWithHuman = false;
		private bool m_DanceRequest = false;
		private bool m_IsTimerBomb = false;
		private bool m_IsShowMiddleFinger = false;
		/// <summary>
		/// Written by GroundCheck, and forced true during take-off. While false, movement is
		/// blocked and pedState becomes falling.
		/// </summary>
		private bool m_IsGrounded;
		private float m_GroundTimer;
		private bool m_IsSuicide = false;
		private bool m_IsPlayerInsideDanceBar = false;
		private bool m_IsIdle = false;
		/// <summary>
		/// Seconds the player has stood idle and unarmed in the dance bar. Reaching 5 switches
		/// pedState to dancing.
		/// </summary>
		private float m_DanceIdleTime = 0;

		[HideInInspector]
		public bool firstAttack;

		/// <summary>
		/// Building remembered from the dance-bar entrance trigger until EnterDanceBar consumes it.
		/// </summary>
		private Building m_DanceBar = null;

		[HideInInspector]
		public bool purchasingGun = false;

		private PedestrianSound m_PedestrianSound = null;


		private bool m_ActionFlyBoost = false;

		/// <summary>
		/// Units per second the hero moves toward webFlyTargetPos while a web throw is active.
		/// </summary>
		[SerializeField] private float m_WebFlySpeed = 0f;

		/// <summary>
		/// Both are set when a thrown web hits a Building. canClimb allows wall movement, and
		/// isClimbing keeps flying and ground checks off.
		/// </summary>
		[HideInInspector]
		public bool canClimb = false;

		[HideInInspector]
		public bool isClimbing = false;

		[HideInInspector]
		public bool throwWeb = false;

		/// <summary>
		/// Vector3.zero means no web target, and UpdateAttack then does not pull the hero.
		/// </summary>
		[HideInInspector]
		public Vector3 webFlyTargetPos = Vector3.zero;

		/// <summary>
		/// A dismount is running. Ground movement input is ignored until StopClimbing clears it.
		/// </summary>
		private bool m_ClimbDown = false;

		public FreeLookCam freeLookCam;
		/// <summary>
		/// Set by the player's interaction ray on this pedestrian. AI logic then stops and turns
		/// toward the main character instead of walking.
		/// </summary>
		public bool isPlayerNearBy = false;
		private Pedestrian m_Player;
		/// <summary>
		/// The pedestrian the player's interaction ray is currently on. It receives gesture
		/// reactions and has its isPlayerNearBy flag cleared on release.
		/// </summary>
		private Pedestrian m_AIPedestrian;

		[SerializeField] private float m_LookRotationSpeed = 0f;
		/// <summary>
		/// Keeps a gesture from triggering an AI reaction more than once for the same target.
		/// </summary>
		private bool m_AIStateChanged;
		[SerializeField] private Transform m_Blood;
		[Header("Fly")]
		[SerializeField] private float m_MinFlyDistance = 0f;
		[SerializeField] private float m_NormalFlySpeed = 0f;
		[SerializeField] private float m_FlyBoostSpeed = 0f;
		[SerializeField] private GameObject m_FlyEffect;

		/// <summary>
		/// Starts at normal speed, then drifts toward the boost or normal value in UpdateFlying.
		/// Releasing FlyBoost snaps it back to normal.
		/// </summary>
		private float m_CurrentFlySpeed = 0f;
		private bool m_isFlying = false;

		private Transform m_MainCamera;
		private SuperHero m_SuperHero = null;

		/// <summary>
		/// Setup order matters. Config must be loaded before RetrieveWeaponList reads the unlock
		/// flags, GetBasics must cache the rigidbody and collider before they are touched, and Load
		/// must create WeaponsContainer before the player's weapon list is gathered from it.
		/// </summary>
		void Start ()
		{
			if (!weAreAI)
			{
				MAIN_PEDESTRIAN = this;
				if(MainDefines.FPS_CAMERA)
				{
					weaponState = cWeaponState.armed;
				}

				m_SuperHero = GetComponent<SuperHero> ();
			}
			ConfigSaver.LoadIfNotExists ();

			H_DDS_CrowdRes = BasicFunctions.GetTransformInChildsByName (transform, "H_DDS_CrowdRes");
            if (!H_DDS_CrowdRes)
            {
                H_DDS_CrowdRes = BasicFunctions.GetTransformInChildsByName(transform, "H_DDS_LowRes");
            }
			
			GetBasics ();
			// Child rigidbodies stay off until death switches the character into a ragdoll.
			BasicFunctions.DesactivateChildsRigidBody (transform);

			// AI are moved by their NavMeshAgent, so their rigidbody is kinematic. The player's is
			// dynamic so CheckActions can drive it through velocity.
			mainRigidBody.isKinematic = weAreAI;
			mainCollider.enabled = true;
            Load(transform.position);

			m_PedestrianSound = GetComponent<PedestrianSound>();

			m_OriginalRotation = transform.rotation;

			if (!weAreAI)
			{
				RetrieveWeaponList();
			}

			m_MainCamera = Camera.main.transform;
			m_CurrentFlySpeed = m_NormalFlySpeed;
		}

		/// <summary>
		/// Runs its body once: it builds the spine recoil spline, creates or finds the weapons and
		/// caches components. GetBasics here does nothing after Start, since PedBase is already
		/// cached.
		/// </summary>
		public void Load(Vector3 pos)
		{
			if(needToBeLoaded)
			{
				needToBeLoaded = false;

				spine1ExtraRotationSpline = new GenericSplineFunction();
				spine1ExtraRotationSpline.AddPoint(new Vector3(0f, 0f, 0f), false);
				spine1ExtraRotationSpline.AddPoint(new Vector3(0f, 0f, 15f), false);
				spine1ExtraRotationSpline.AddPoint(new Vector3(0f, 0f, 0f), true);

                LoadWeapons();

				GetBasics ();
			}
		}

		public void Scare()
		{
			triyingToScape = true;
		}


		#region 'Getters-Setters'

		public PedestrianSpawner LinkedSpawner
		{
			get
			{
				return linkedSpawner;
			}
			set
			{
				linkedSpawner = value;
			}
		}

		public bool OpenCarDoor
		{
			get
			{
				return openCarDoor;
			}
			set
			{
				openCarDoor = value;
			}
		}

		public bool EnteringTheCar
		{
			get
			{
				return enteringTheCar;
			}
			set
			{
				enteringTheCar = value;
			}
		}

		public bool LeavingTheCar
		{
			get
			{
				return leavingTheCar;
			}
			set
			{
				leavingTheCar = value;
			}
		}

		/// <summary>
		/// The getter truncates: 42.7 life reads as 42.
		/// </summary>
		public int Life
		{
			get
			{
				return (int)life;
			}
			set
			{
				life = value;
			}
		}

		public int Ammo
		{
			get
			{
				return ammo;
			}
		}

		/// <summary>
		/// Indexes weaponList with actualWeaponIndex. On an empty list the List indexer throws
		/// ArgumentOutOfRangeException, so reads are meant to happen only in armed states.
		/// </summary>
		public GenericWeapon CurrentWeapon
		{
			get
			{
				return weaponList[actualWeaponIndex];
			}
		}
		public bool IsSuicide
		{
			get
			{
				return m_IsSuicide;
			}
		}

		/// <summary>
		/// Clearing it also clears m_InsideCar, so the next Update does not put the character
		/// straight back into the idle-in-car pose.
		/// </summary>
		public bool IdleInCar
		{
			get{return m_IdleInCar;}
			set
			{
				m_IdleInCar = value;
				if(!value)
				{
					m_InsideCar = false;
				}
			}
		}

		public SuperHero SuperHero { get { return m_SuperHero; }}


		#endregion

		/// <summary>
		/// Runs only when Weapons exists and the list is still empty, so a second call adds no
		/// duplicates. Each child of WeaponsContainer becomes a weapon and is unlocked from the
		/// config entry at the same index. listOfUnlockedWeapons therefore needs at least as many
		/// entries as there are children.
		/// </summary>
		void RetrieveWeaponList()
		{
			if(Weapons && weaponList.Count<=0)
			{
				Transform parentTr = BasicFunctions.GetTransformInChildsByName(Weapons, "WeaponsContainer");

				foreach(Transform wTr in parentTr.transform)
				{
					weaponList.Add(wTr.gameObject.GetComponent<GenericWeapon>());
				}
				for(int i = 0; i < weaponList.Count; i ++)
				{
					if(ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[i] == 1)
					{
						weaponList[i].isUnlocked = true;
					}
					// Every weapon, locked or not, is handed to the gun store UI.
					UIManager.Instance.GunStore.SetWeapon(weaponList[i]);
				}
			}
		}

		/// <summary>
		/// Armed AI reuse a WeaponsContainer already present in their hierarchy. Everyone else gets
		/// a fresh copy of the shared weapons prefab named "WeaponsContainer", so
		/// RetrieveWeaponList can find it by name. Non-shooting AI receive that copy too, but their
		/// weaponList stays empty.
		/// </summary>
		void LoadWeapons()
		{
			if(!forcePunchFight)
			{
				if(weAreAI && AICanShoot)
				{
					Weapons = BasicFunctions.GetTransformInChildsByName(transform, "Weapons");

					Transform parentTr = BasicFunctions.GetTransformInChildsByName(Weapons, "WeaponsContainer");

					if(parentTr)
					{
						foreach(Transform wTr in parentTr.transform)
						{
							weaponList.Add(wTr.gameObject.GetComponent<GenericWeapon>());
						}
					}
				}
				else
				{
					Weapons = BasicFunctions.GetTransformInChildsByName(transform, "Weapons");
					if(Weapons)
					{
						GameObject weaponsContainer = (GameObject)GameObject.Instantiate(WeaponManager.WEAPON_MANAGER.weaponsPrefab);
						weaponsContainer.transform.parent = Weapons;
						weaponsContainer.transform.localScale = Vector3.one;
						weaponsContainer.transform.localPosition =Vector3.zero;
						weaponsContainer.transform.localRotation = Quaternion.identity;
						weaponsContainer.name = "WeaponsContainer";
					}
				}
			}
		}

		/// <summary>
		/// Runs its body only while PedBase is unset, so repeated calls from Start, Load and
		/// Resurrect are cheap. The "PedBase" child must exist, because its Animator and
		/// localPosition are read right away.
		/// </summary>
		void GetBasics()
		{
			if(!PedBase)
			{
				PedBase = BasicFunctions.GetTransformInChildsByName(transform, "PedBase");
				mainAnimator = PedBase.GetComponent<Animator>();

				mainAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
				mainRigidBody = GetComponent<Rigidbody>();
				mainCollider = GetComponent<Collider>();
				smoothMouseLook = GetComponent<SmoothMouseLook>();



				// Remembered so Update can reapply it every frame. Swimming then overwrites it
				// with its own offsets.
				PedBaseLocalPositionOffset = PedBase.transform.localPosition;

				if(!weAreAI)
				{
					PedBase.gameObject.AddComponent<OutfitController>();
					m_PedestrianAnimator = PedBase.GetComponent<PedestrianAnimator>();

					// PlayerPrefs returns 0 for a missing key, so a first run stores a sensitivity
					// of 1 before the camera turn speed is derived from it.
					if(PlayerPrefs.GetFloat("Sensitivity") <= 0f)
					{
						PlayerPrefs.SetFloat("Sensitivity", 1f);
					}

					UpdateSensitivity();
				}


				// AI and player rigs use different spine bone names, so the lookup name depends on
				// weAreAI. The original local rotations are kept so death and respawn can restore
				// the pose.
				if(weAreAI)
				{
					Spine2 = BasicFunctions.GetTransformInChildsByName(transform, "Spine2");
				}
				else
				{
					Spine2 = BasicFunctions.GetTransformInChildsByName(transform, "mixamorig:Spine2");
				}
				Spine2OriginalRotation = Spine2.localRotation;


				if(weAreAI)
				{
					Spine1 = BasicFunctions.GetTransformInChildsByName(transform, "Spine1");
				}
				else
				{
					Spine1 = BasicFunctions.GetTransformInChildsByName(transform, "mixamorig:Spine1");
				}
				Spine1OriginalRotation = Spine1.localRotation;

				
				Hips = BasicFunctions.GetTransformInChildsByName(transform, "Hips");

				mainAgent.angularSpeed = 200f;
				mainAgent.stoppingDistance = 1f;


				mainAgent.baseOffset = MainDefines.PEDESTRIANS_BASE_OFFSET;

				// Three melee hitboxes (left hand, right hand, right foot) come from the rig if
				// present, or are created from ManualWeaponPrefab. AI hits deal 75 * damageFactor
				// and player hits deal 10, with speed 2 so they pass Hit's speed check.
				ManualWeaponMain = BasicFunctions.GetTransformInChildsByName(transform, "ManualWeapon");
                if(!ManualWeaponMain)
                {
                    Transform leftHandTr = BasicFunctions.GetTransformInChildsByName(transform, "LeftHand");
                    if(leftHandTr)
                    {
                        GameObject objTmp = (GameObject)GameObject.Instantiate(WeaponManager.WEAPON_MANAGER.ManualWeaponPrefab);
                        objTmp.name = "ManualWeapon";
                        objTmp.transform.parent = leftHandTr.transform;
                        objTmp.transform.localPosition = Vector3.zero;
                        objTmp.transform.localRotation = Quaternion.identity;
                        objTmp.GetComponent<PedestrianKiller>().damageRandomSplitter = 3f;
                        if(weAreAI)
                        {
                            objTmp.GetComponent<PedestrianKiller>().damage = 75f * damageFactor;
                        }
                        else
                        {
                            objTmp.GetComponent<PedestrianKiller>().damage = 10f;
                        }
                        objTmp.GetComponent<PedestrianKiller>().speed = 2f;
                        objTmp.GetComponent<PedestrianKiller>().weAreAI = weAreAI;
                        ManualWeaponMain = objTmp.transform;
                    }
                }

                ManualWeaponSecondary = BasicFunctions.GetTransformInChildsByName(transform, "ManualWeaponSecondary");
                if(!ManualWeaponSecondary)
                {
                    Transform rightHandTr = BasicFunctions.GetTransformInChildsByName(transform, "RightHand");
                    if(rightHandTr)
                    {
                        GameObject objTmp = (GameObject)GameObject.Instantiate(WeaponManager.WEAPON_MANAGER.ManualWeaponPrefab);
                        objTmp.name = "ManualWeaponSecondary";
                        objTmp.transform.parent = rightHandTr.transform;
                        objTmp.transform.localPosition = Vector3.zero;
                        objTmp.transform.localRotation = Quaternion.identity;
                        objTmp.GetComponent<PedestrianKiller>().damageRandomSplitter = 3f;
                        if(weAreAI)
                        {
                            objTmp.GetComponent<PedestrianKiller> ().damage = 75f * damageFactor;
                        }
                        else
                        {
                            objTmp.GetComponent<PedestrianKiller> ().damage = 10f;
                        }
                        objTmp.GetComponent<PedestrianKiller>().speed = 2f;
                        objTmp.GetComponent<PedestrianKiller>().weAreAI = weAreAI;
                        ManualWeaponSecondary = objTmp.transform;
                    }
                }

                m_ManualRightLeg = BasicFunctions.GetTransformInChildsByName(transform, "ManualRightLeg");
                if(!m_ManualRightLeg)
                {
                    Transform rightLegTr = BasicFunctions.GetTransformInChildsByName(transform, "RightFoot");
                    if(rightLegTr)
                    {
                        GameObject objTmp = (GameObject)GameObject.Instantiate(WeaponManager.WEAPON_MANAGER.ManualWeaponPrefab);
                        objTmp.name = "ManualRightLeg";
                        objTmp.transform.parent = rightLegTr.transform;
                        objTmp.transform.localPosition = Vector3.zero;
                        objTmp.transform.localRotation = Quaternion.identity;
                        objTmp.GetComponent<PedestrianKiller>().damageRandomSplitter = 3f;
                        if(weAreAI)
                        {
                            objTmp.GetComponent<PedestrianKiller>().damage = 75f * damageFactor;
                        }
                        else
                        {
                            objTmp.GetComponent<PedestrianKiller>().damage = 10f;
                        }
                        objTmp.GetComponent<PedestrianKiller>().speed = 2f;
                        objTmp.GetComponent<PedestrianKiller>().weAreAI = weAreAI;
                        m_ManualRightLeg = objTmp.transform;
                    }
                }

                // If either hand hitbox is marked as a hand weapon, UpdateAttack plays the throw
                // animation instead of punches.
                if(ManualWeaponMain && ManualWeaponMain.GetComponent<PedestrianKiller>() &&
                    ManualWeaponMain.GetComponent<PedestrianKiller>().handWeapon)
                {
                    weHaveAHandWeapon = true;
                }
                if(ManualWeaponSecondary && ManualWeaponSecondary.GetComponent<PedestrianKiller>() &&
                    ManualWeaponSecondary.GetComponent<PedestrianKiller>().handWeapon)
                {
                    weHaveAHandWeapon = true;
                }
			}
		}

		/// <summary>
		/// Runs after Update, so the animator helper receives the interactionType chosen this
		/// frame. Only the player has that helper.
		/// </summary>
		void LateUpdate()
		{
			if (alive && !weAreAI)
			{
				UpdateInteraction();
			}
		}

        public override void CheckActivation ()
		{
		}

		/// <summary>
		/// The agent is turned off while the transform moves and back on afterwards, so it starts
		/// from the new position instead of overriding the move. The ragdoll is undone and life, AI
		/// state and fleeing are reset.
		/// </summary>
		public void Resurrect(Vector3 p)
		{
			GetBasics();

			mainAgent.enabled = false;
			transform.position = p;
			mainAgent.enabled = true;
			basePosition = p;
			targetPosition = p;

			BasicFunctions.DesactivateChildsRigidBody(transform);

			mainRigidBody.isKinematic = weAreAI;
			mainCollider.enabled = true;

			mainAnimator.enabled = true;

			pedState = cPedState.idle;
			AIState = cAIState.peace;
			triyingToScape = false;

			alive = true;
			life = 100f;
		}

		/// <summary>
		/// Only living melee AI switch here. Shooters enter killing through detection in
		/// ChangeStateIfNeededForAI or through Hit.
		/// </summary>
		public void TurnToKillingState()
		{
			if(GetAlive() && !AICanShoot)
			{
				AIState = cAIState.killing;
			}
		}

		public void AttackComplete()
		{
			attacking = false;
		}

		/// <summary>
		/// Ignores hits with |speed| below 2 and dead targets. Only AI lose life: with 100 life and
		/// resistance 1, a 30-damage hit leaves 70 and starts a reaction, and a hit taking life to
		/// 0 or less kills. The return value reports whether the hit earns a reward.
		/// </summary>
		public bool Hit(Vector3 pos, float speed, float damage, bool freeCashGivers, bool showBlood, bool hideOnDiying, string zone)
		{
			bool reachReward = false;
			if(alive)
			{
				if(Mathf.Abs(speed)>=2f)
				{
					// No reward while a hit reaction is already running. The player also ignores
					// such repeat hits, but AI still take their damage.
					reachReward = !receivingShoot;
					if(!receivingShoot || weAreAI)
					{
						if (showBlood)
						{
							m_Blood.Spawn (pos);
						}

						if(weAreAI)
						{
							detectionDistance = 999999f;
							life -= damage/resistance;
						}

						if(life>0)
						{

							if(weAreAI)
							{
								if(AICanShoot)
								{
									AIState = cAIState.killing;
								}
								else
								{
									// Dance-bar pedestrians fight back immediately. Street
									// pedestrians roll a coin in WaitAndChangeAIState.
									switch(visualType)
									{
										case cVisualType.danceBarFemale:
										case cVisualType.danceBarMale:
											AIState = cAIState.killing;
											receivingShoot = true;
										break;

										case cVisualType.male:
										case cVisualType.female:
											StartCoroutine(WaitAndChangeAIState(2f));
										break;
									}

								}
							}
						}
						else
						{
							life = 0;

					
							if (weAreAI)
							{
								// Only melee AI killed by a cash-giving hit count toward the kill
								// stat and achievement and pay 200 cash.
								if(freeCashGivers && !AICanShoot)
								{
									if(weAreAI)
									{
										mainRigidBody.isKinematic = true;
										PlayerPrefs.SetInt("Kill", PlayerPrefs.GetInt("Kill") + 1);
										GPGSManager.Instance.KillAchievement();
										UIManager.Instance.RecieveCash(200);                                   
									}
								}

								m_AIStateChanged = false;
								// The kill sound plays only when the player is not sitting in a
								// car. alive is still true at this point, because it is cleared
								// further down.
								if(!MAIN_PEDESTRIAN.IdleInCar)
								{
						            if(!forcePunchFight)
									{
										MAIN_PEDESTRIAN.PlayAudio(AudioType.KilledPedestrian);	
									}

									if(alive)
									{
										MAIN_PEDESTRIAN.firstAttack = false;
									}
								}
								
							}
							else
							{
							    // Player death resets the spine bones and starts the wasted-screen
							    // sequence after 3 seconds.
							    mainRigidBody.isKinematic = true;
								Spine2.localRotation = Spine2OriginalRotation;
								Spine1.localRotation = Spine1OriginalRotation;
								StartCoroutine (WaitShowWastedScreen(3f));
							}

							// A dead character stops colliding, animating and navigating. Update
							// keeps the animator and agent off because both follow alive.
							mainCollider.enabled = false;
							mainAnimator.enabled = false;
							mainAgent.enabled = false;

							// hideOnDiying removes the body at once by deactivating it and parking
							// it far away. Otherwise child rigidbodies turn on for a ragdoll, and
							// an AI's three melee hitboxes stay kinematic.
							if(hideOnDiying)
							{
								gameObject.SetActive(false);
								transform.position = BasicDefines.TOO_FAR_POSITION;

							}
							else
							{
								BasicFunctions.ActivateChildsRigidBody(transform);

								if(weAreAI)
								{
                                    ManualWeaponMain.GetComponent<Rigidbody>().isKinematic = true;
                                    ManualWeaponSecondary.GetComponent<Rigidbody>().isKinematic = true;
                                    m_ManualRightLeg.GetComponent<Rigidbody>().isKinematic = true;
								}

							}

							alive = false;

							PedestrianManager.KILLED_PEOPLE_SINCE_LAST_RESTART++;
						}
					}
				}
			}
			return reachReward;
		}

		/// <summary>
		/// Random.Range with int arguments yields 0 to 99, so values below 50 (half the rolls)
		/// attack at once. The other half wait waitTime seconds before fleeing. receivingShoot is
		/// set only after that wait, so the fleeing path starts its reaction late.
		/// </summary>
		IEnumerator WaitAndChangeAIState(float waitTime)
		{
			float random = UnityEngine.Random.Range(0, 100);
            if (random < 50)
            {
                AIState = cAIState.killing;
            }
            else
            {
                yield return new WaitForSeconds(waitTime);
                triyingToScape = true;
            }
			receivingShoot = true;
		}

		/// <summary>
		/// AI movement brain, called from several pedState cases in Update. It clears AICanAttack
		/// first, so attacks are allowed only in frames where the killing branch finds the player
		/// in range.
		/// </summary>
		void ChangeStateIfNeededForAI()
		{
			if(weAreAI)
			{
				AICanAttack = false;
				switch(AIState)
				{
					case cAIState.killing:
						if(AICanShoot)
						{
						}
						else
						{

							// Melee attackers always face the main character. Inside
							// detectionDistance they run above 3 units and walk above 0 units. The
							// 5 and 2 defaults are always replaced here because this branch only
							// runs without guns. At 10 units: running at speed 4. At 2 units:
							// walking at speed 1.
							mainAgent.transform.LookAt(MainManager.MAIN_MANAGER.mainCharacter.transform);
							if (distanceToMainCharacter < detectionDistance)
							{
								AICanAttack = true;
                                float minDistanceForRun = 5f;
                                float minDistanceForWalk = 2f;

                                if(!AICanShoot)
                                {
                                    minDistanceForRun = 3f;
                                    minDistanceForWalk = 0f;
                                }

                                if (!attacking)
								{
                                    if (distanceToMainCharacter > minDistanceForRun)
									{
										pedState = cPedState.running;
										targetPosition = MainManager.MAIN_MANAGER.mainCharacter.transform.position;
										mainAgent.SetDestination(targetPosition);

										actualAgentSpeed = 4f;
									}
                                    else if (distanceToMainCharacter > minDistanceForWalk)
									{
										pedState = cPedState.walkingForward;
										targetPosition = MainManager.MAIN_MANAGER.mainCharacter.transform.position;
										mainAgent.SetDestination(targetPosition);
										actualAgentSpeed = 1f;
									}
                                    else if(isPlayerNearBy)
                                    {
                                        CheckPlayerNearBy();
                                    }
								}

								// Stops hunting once the player's life is gone.
								if(MAIN_PEDESTRIAN.life <= 0f)
								{
									AIState = cAIState.peace;
								}
							}
							else
							{
							    // Out of range: stand and keep the destination on the player, or
							    // turn to face the player if the interaction ray marked this
							    // pedestrian.
							    pedState = cPedState.idle;
                                if (isPlayerNearBy)
                                {
                                    CheckPlayerNearBy();
                                }
                                else
                                {
                                    targetPosition = MainManager.MAIN_MANAGER.mainCharacter.transform.position;
                                    mainAgent.SetDestination(targetPosition);
                                    actualAgentSpeed = 0f;
                                }
							}

						}

					break;

					case cAIState.peace:
						// A new wander choice is due only when the timer expired, or when a
						// walking pedestrian is within stoppingDistance + 0.2 (1.2 units) of its
						// target.
						bool presentingNewTarget = true;


                        if (pedState == cPedState.idle)
						{
							presentingNewTarget = false;
						}

						if(mainAgent.remainingDistance > (mainAgent.stoppingDistance+0.2f) )
						{
							presentingNewTarget = false;
						}

						if(triyingToScape)
						{
							pedState = cPedState.runningFromUs;
							// The flee target lies 4 units straight away from the main character
							// on the ground plane: with the player due east, the target is 4 units
							// west.
							Vector3 direction = MainManager.MAIN_MANAGER.mainCharacter.transform.position - transform.position;

							direction.y = 0f;
							direction = direction.normalized;
							targetPosition = transform.position - 4f * (direction);
							mainAgent.SetDestination(targetPosition);

							actualAgentSpeed = 4f;
						}
						else if(counterInStates <= 0f || presentingNewTarget)
						{
							counterInStates = UnityEngine.Random.Range(2, 9);


							// Even split between standing still and walking to a random point up
							// to 20 units around basePosition.
							float random = UnityEngine.Random.Range(0, 100);

							if(random < 50f )
							{
								pedState = cPedState.idle;
								targetPosition = transform.position;
								mainAgent.SetDestination(targetPosition);
								actualAgentSpeed = 0f;

							}
                            else
							{
								pedState = cPedState.walkingForward;

								targetPosition = basePosition + new Vector3( UnityEngine.Random.Range(-20, 20 ), 0f, UnityEngine.Random.Range(-20, 20 ) );
								mainAgent.SetDestination(targetPosition);
								actualAgentSpeed =   1f;
							}
						}
                        else if(isPlayerNearBy)
                        {
                            CheckPlayerNearBy();
                        }


                        // Armed AI start shooting as soon as the main character comes within
                        // detection distance.
                        if(distanceToMainCharacter < detectionDistance && AICanShoot)
						{
							AIState = cAIState.killing;
						}
					break;
				}
			}
		}

        /// <summary>
        /// Reads touch input only for the living player who is currently the main character, and
        /// only outside every pause mode. pedState gets a baseline (falling, dance logic or idle)
        /// first, and CheckActions then overrides it with movement.
        /// </summary>
        void CheckManualControls()
        {
            if(alive && MainManager.MAIN_MANAGER.mainCharacter == this && !weAreAI && !SceneConnector.PAUSE_MODE && !SceneConnector.SPECIAL_PAUSE && !SceneConnector.STORE_PAUSE)
            {
                if(!m_IsGrounded && !isClimbing && !m_isFlying)
				{
					pedState = cPedState.falling;
				}
				else if (m_IsPlayerInsideDanceBar)
				{
					UpdatePlayerDance ();
				}
                else if(!m_isFlying)
                {
                    pedState = cPedState.idle;
                }
                   
                // Stick thresholds: vertical above 0.5 walks forward, above 0.75 also runs, below
                // -0.5 walks back, and horizontal beyond ±0.1 strafes.
                if( CrossPlatformInputManager.GetAxis("Joystick_Vertical")>0.5f )
                {
					actionForward = true;
                }

				if(CrossPlatformInputManager.GetAxis("Joystick_Vertical")>0.75f)
				{
					actionRun = true;
				}

                if( CrossPlatformInputManager.GetAxis("Joystick_Vertical")<-0.5f )
				{
					actionBackward = true;
				}

                if(CrossPlatformInputManager.GetAxis("Joystick_Horizontal")<-0.1f )
                {
					actionLeft = true;
                }

                if(CrossPlatformInputManager.GetAxis("Joystick_Horizontal")>0.1f )
                {
					actionRight = true;
                }
                
                if(CrossPlatformInputManager.GetButtonDown("ChangeWeapon"))
                {
					actionChangeWeapon = true;
                }

				if(CrossPlatformInputManager.GetButtonDown("UseHands"))
				{
					actionUseHands = true;
				}
                     
                // Gameplay buttons use GetButton, so they stay set for every step they are held.
                // Weapon change and hands use GetButtonDown and fire once per press.
                if(CrossPlatformInputManager.GetButton("Attack1Button"))
                {
					actionAttack1 = true;
                }

                if (CrossPlatformInputManager.GetButton("TouchButton"))
                {
					m_ActionTouch = true;
                }

                if (CrossPlatformInputManager.GetButton("Slap"))
                {
                    m_ActionSlap = true;
                }

				if(CrossPlatformInputManager.GetButton("KickButton"))
				{
					m_ActionKick = true;
				}

				if(CrossPlatformInputManager.GetButton("KissButton"))
				{
					m_ActionKiss = true;
				}

				if(CrossPlatformInputManager.GetButton("EnterOrExitBuilding"))
				{
					m_EnterExitBuilding = true;
				}

				if(CrossPlatformInputManager.GetButton("TimerBomb"))
				{
					m_IsTimerBomb = true;
				}

				if(CrossPlatformInputManager.GetButton("MiddleFinger"))
				{
					m_IsShowMiddleFinger = true;
				}

				if(CrossPlatformInputManager.GetButton("DanceRequest"))
				{
					m_DanceRequest = true;
				}

                // Fly and Land switch the flying mode and swap which HUD buttons are visible.
                // Take-off itself happens in UpdateFlying.
                if(CrossPlatformInputManager.GetButtonDown("Fly"))
                {
					actionFly = true;
					actionLand = false;
					m_isFlying = true;
					UIManager.Instance.flyButton.SetActive(false);
					UIManager.Instance.flyBoostButton.SetActive(true);
					UIManager.Instance.landButton.SetActive(true);
                }

				if(CrossPlatformInputManager.GetButtonDown("Land"))
				{
					actionLand = true;
					m_isFlying = false;
					mainRigidBody.useGravity = true;
					UIManager.Instance.flyButton.SetActive(true);
					UIManager.Instance.flyBoostButton.SetActive(false);
					UIManager.Instance.landButton.SetActive(false);
				}

				if(CrossPlatformInputManager.GetButtonDown("FlyBoost"))
				{
					m_ActionFlyBoost = true;
				}
				else if(CrossPlatformInputManager.GetButtonUp("FlyBoost"))
				{
					m_ActionFlyBoost = false;
					m_CurrentFlySpeed = m_NormalFlySpeed;
				}

				// In water, forward always means the run speed and every other action is
				// cancelled.
				if(Swimming)
				{
					actionRun = actionForward;

					actionLeft = false;
					actionRight = false;
					actionChangeWeapon = false;
					actionUseHands = false;
					actionAttack1 = false;
					actionJetPackUp = false;
					actionChangeJetPackState = false;

					//Special properties
					m_ActionKick = false;
					m_ActionKiss = false;
					m_ActionSlap = false;
					m_ActionTouch = false;
					m_IsTimerBomb = false;
					m_EnterExitBuilding = false;
					m_IsShowMiddleFinger = false; 
					m_DanceRequest = false;
				}
            }
        }

        /// <summary>
        /// In killing state, and only while ChangeStateIfNeededForAI allowed attacking, sets the
        /// attack flag. Shooters attack whenever the main character lives. Melee AI attack only
        /// within stoppingDistance + 0.5 (1.5 units).
        /// </summary>
        void CheckAIControls()
        {
            if(alive && weAreAI)
            {
                switch(AIState)
                {
                    case cAIState.peace:
                        //Nothing
                    break;

                    case cAIState.killing:
                        if(AICanAttack)
                        {
							actionAttack1 = (MainManager.MAIN_MANAGER.mainCharacter.GetAlive() && (AICanShoot || distanceToMainCharacter <= mainAgent.stoppingDistance+0.5f)) ;

							if(AICanShoot)
							{
								weaponState = cWeaponState.armed;
							}
							else
							{
								weaponState = cWeaponState.notArmed;	
							}
                        }

                    break;
                }
            }
        }

        /// <summary>
        /// Checks only as many config entries as there are weapons in weaponList.
        /// </summary>
        public bool WeHaveUnlockedWeapons()
        {
            for (int i = 0; i < weaponList.Count; i++)
            {
                if (ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[i] == 1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns 0 when nothing is unlocked, so callers check WeHaveUnlockedWeapons first.
        /// </summary>
        public int GetFirstUnlockedWeaponIndex()
        {
            for (int i = 0; i < weaponList.Count; i++)
            {
                if (ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[i] == 1)
                {
                    return i;
                }
            }
            return 0;
        }

		/// <summary>
		/// Runs every physics step (and also from UpdateDanceBar). Horizontal velocity starts at
		/// zero and only the current vertical speed is kept, so a character with no movement input
		/// stops at once.
		/// </summary>
		void CheckActions()
		{
			Vector3 tmpV = mainRigidBody.velocity;
			tmpV.x = 0f;
			tmpV.z = 0f;

			//Reset input
			float speed = 0f;
			float sideSpeed = 0f;
			actionForward = false;
			actionBackward = false;
			actionLeft = false;
			actionRight = false;
			actionRun = false;
			actionChangeWeapon = false;
			actionUseHands = false;
			actionAttack1 = false;
			actionJetPackUp = false;
			actionChangeJetPackState = false;

			//Special properties
			m_ActionKick = false;
			m_ActionKiss = false;
			m_ActionSlap = false;
			m_ActionTouch = false;
			m_IsTimerBomb = false;
			m_EnterExitBuilding = false;
			m_IsShowMiddleFinger = false; 
			m_DanceRequest = false;

			// Player input is gathered first, then AI rules. Each does nothing for the other kind
			// of pedestrian.
			CheckManualControls();
			CheckAIControls();


			// Movement is off during an AI hit reaction, any car phase, an interaction animation
			// or while airborne.
			bool actionBlocked = (weAreAI && receivingShoot) || (openCarDoor || enteringTheCar || leavingTheCar || m_InsideCar || m_IdleInCar || m_IsInteracting || !m_IsGrounded);
			bool jetPackFlying = false;

			if(JetPack)
			{
				if(JetPackEnabled && !Swimming)
				{
					jetPackFlying = true;
					actionRun = false;
				}

			}
			switch(weaponState)
			{
				case cWeaponState.armed:

					// Short-cooldown grenades skip the timer. Their inUse flag, set during the
					// throw, is what spaces them out.
					if(CurrentWeapon.type == WeaponType.Grenade && CurrentWeapon.timeBetweenShoots <= 1f)
					{
						weaponAttackTimer = 0f;
					}

                    // For bazookas, WeaponManager's canShootBazooka flag replaces the timer
                    // altogether.
                    if(CurrentWeapon.type == WeaponType.Bazooka)
                    {
                        if(WeaponManager.WEAPON_MANAGER.canShootBazooka)
                        {
                            weaponAttackTimer = 0f;
                        }
                        else
                        {
                            weaponAttackTimer = CurrentWeapon.timeBetweenShoots;
                        }
                    }

					if(actionAttack1 && weaponAttackTimer <= 0f && weaponList.Count > 0 && !CurrentWeapon.inUse)
					{
						weaponAttackTimer = CurrentWeapon.timeBetweenShoots;

						WeaponManager.WEAPON_MANAGER.ShootNewPhyBullet(weAreAI, this, CurrentWeapon, "CheckManualControls");

						switch (CurrentWeapon.type)
						{
							case WeaponType.Rifle:
							break;

							case WeaponType.Grenade:
								CurrentWeapon.inUse = true;
								actualAnimationName = "GrenadeThrow";
							break;

							case WeaponType.Bazooka:
							break;
						}

						spine1ExtraRotationSpline.Restart();
					}
					else if (actionChangeWeapon)
					{
									

                        // Steps forward to the next unlocked weapon. Running past the end resets
                        // the index to 0 and holsters to hands instead of wrapping. With four
                        // weapons unlocked as 1,1,0,1 and index 1, it lands on 3. From 3 it
                        // holsters.
                        bool searchingTheNextOneUnlocked = true;
                        bool foundTheNextOneUnlocked = false;
                        while (searchingTheNextOneUnlocked)
                        {
                            actualWeaponIndex++;
                            if (actualWeaponIndex < weaponList.Count && ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[actualWeaponIndex] == 1)
                            {
                                searchingTheNextOneUnlocked = false;
                                foundTheNextOneUnlocked = true;
                            }
                            if (actualWeaponIndex >= weaponList.Count)
                            {
                                searchingTheNextOneUnlocked = false;
                                actualWeaponIndex = 0;
                            }
                        }

                        if (foundTheNextOneUnlocked)
                        {
                            switch (CurrentWeapon.type)
                            {
                                case WeaponType.Rifle:
                                    actualAnimationName = "EquipRifle";

                                    weaponState = cWeaponState.arming;
                                    m_IsIdle = false;
                                    break;

                                case WeaponType.Grenade:
                                    actualAnimationName = "vincent@idlenormal";

                                    weaponState = cWeaponState.armed;
                                    m_IsIdle = false;
                                    break;

                                case WeaponType.Bazooka:
                                    actualAnimationName = "EquipRifle";
                                    weaponState = cWeaponState.arming;
                                    m_IsIdle = false;
                                    break;
                            }

                            WeaponManager.WEAPON_MANAGER.gunImage.sprite = CurrentWeapon.gunSprite;
                            WeaponManager.WEAPON_MANAGER.gunImage.SetNativeSize();
                        }
                        else
                        {
                            WeaponManager.WEAPON_MANAGER.gunImage.sprite = WeaponManager.WEAPON_MANAGER.handSprite;
                            WeaponManager.WEAPON_MANAGER.gunImage.SetNativeSize();

                            actualAnimationName = "HolsterRifle";
                            m_IsIdle = false;
                            weaponState = cWeaponState.disarming;
                        }						
					}
					else if(actionUseHands)
					{
                        actualWeaponIndex = 0;
                        WeaponManager.WEAPON_MANAGER.gunImage.sprite = WeaponManager.WEAPON_MANAGER.handSprite;
                        WeaponManager.WEAPON_MANAGER.gunImage.SetNativeSize();

                        actualAnimationName = "HolsterRifle";
                        m_IsIdle = false;
                        weaponState = cWeaponState.disarming;
					}
					else if(CurrentWeapon.inUse)
					{
						AnimatorStateInfo animatorInfo = mainAnimator.GetCurrentAnimatorStateInfo(0);
						
						switch (CurrentWeapon.type)
						{
							case WeaponType.Rifle:
								break;

							case WeaponType.Grenade:
								if(animatorInfo.IsName("GrenadeThrow") && animatorInfo.normalizedTime>0.99f)
								{
									actualAnimationName = "vincent@idlenormal";
								}
								break;

							case WeaponType.Bazooka:
							
								break;
						}
					}
					else if(!m_IsInteracting)
					{
						CheckInteraction();
					}


				break;
					

				case cWeaponState.shooting:
					
					if(mainAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime>0.99f)
					{
						weaponState = cWeaponState.armed;
					}

				break;

				// Unarmed attacks and weapon changes only start while standing still.
				case cWeaponState.notArmed:
					if(!actionForward && !actionBackward && !actionLeft && !actionRight)
					{
						if(actionAttack1)
						{
							if(!attacking)
							{
								attacking = true;
								weCanDoManualAttackNow = true;
							}

						}
						else if(actionChangeWeapon)
						{
							if (WeHaveUnlockedWeapons())
							{
								actualWeaponIndex = GetFirstUnlockedWeaponIndex();
								m_IsIdle = false;

								actualAnimationName = "EquipRifle";
								weaponState = cWeaponState.arming;

								WeaponManager.WEAPON_MANAGER.gunImage.sprite = CurrentWeapon.gunSprite;
								WeaponManager.WEAPON_MANAGER.gunImage.SetNativeSize();
							}
						}
						else if(!m_IsInteracting)
						{
							CheckInteraction();
						}
					}
				break;

				case cWeaponState.arming:
					
					if(mainAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime>0.99f)
					{
						weaponState = cWeaponState.armed;
					}
					// While a weapon is drawn or holstered, movement is blocked unless the jet
					// pack is flying. This replaces the earlier blocking decision.
					actionBlocked = !jetPackFlying;
					break;

				case cWeaponState.reloading:
					
				break;

				case cWeaponState.disarming:

					if(mainAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime>0.99f)
					{
						weaponState = cWeaponState.notArmed;
					}
					actionBlocked = !jetPackFlying;
				 break;
			}
				


			// Climbing moves along the wall's up and right axes at twice the stick values. On the
			// ground only one direction applies, in priority forward, backward, left, right: run
			// 6, walk 2, back -4, strafe ±2.
			if(!actionBlocked && pedState != cPedState.falling)
			{
				if (canClimb) 
				{
					mainAnimator.SetFloat("Horizontal", CrossPlatformInputManager.GetAxis("Joystick_Horizontal"));
					mainAnimator.SetFloat("Vertical", CrossPlatformInputManager.GetAxis("Joystick_Vertical"));

					speed = 2f * CrossPlatformInputManager.GetAxis("Joystick_Vertical");
					sideSpeed = 2f * CrossPlatformInputManager.GetAxis("Joystick_Horizontal");

					tmpV = jetpackSpeedMultiplier * speed * transform.up + sideSpeed * transform.right;
				}
                else if (!m_ClimbDown)
				{
					if(actionForward)
					{
						if(actionRun)
						{
							speed = 6f;
							if (m_isFlying) 
							{
								pedState = cPedState.fly;
							} 
							else 
							{
								pedState = cPedState.running;
							}
						}
						else
						{
							speed = 2f;
							if (m_isFlying) 
							{
								pedState = cPedState.fly;
							} 
							else 
							{
								pedState = cPedState.walkingForward;
							}
						}
					}
					else if(actionBackward)
					{
						if (m_isFlying) 
						{
							pedState = cPedState.fly;
						} 
						else 
						{
							pedState = cPedState.walkingBackward;
						}
						speed = -4f;
					}
					else if(actionLeft)
					{
						if (m_isFlying) 
						{
							pedState = cPedState.fly;
						} 
						else 
						{
							pedState = cPedState.strafeLeft;
						}
						sideSpeed = -2f;
					}
					else if(actionRight)
					{
						if (m_isFlying) 
						{
							pedState = cPedState.fly;
						} 
						else 
						{
							pedState = cPedState.strafeRight;
						}
						sideSpeed = 2f;
					}

					freeLookCam.isPlayerFlying = m_isFlying;
					if(m_isFlying)
					{
						mainAnimator.SetFloat("Horizontal", CrossPlatformInputManager.GetAxis("Joystick_Horizontal") * 0.5f);
						mainAnimator.SetFloat("Vertical", CrossPlatformInputManager.GetAxis("Joystick_Vertical") * 0.5f);

						if(!actionFly)
						{
							// In flight, speed and sideSpeed scale the current fly speed along
							// PedBase's facing. During take-off tmpV keeps only the vertical
							// speed.
							tmpV = speed * m_CurrentFlySpeed * PedBase.transform.forward + sideSpeed * m_CurrentFlySpeed * PedBase.transform.right;
						}

						if(Mathf.Abs(CrossPlatformInputManager.GetAxis("Joystick_Vertical")) > 0 || Mathf.Abs(CrossPlatformInputManager.GetAxis("Joystick_Horizontal")) > 0)
						{
							if(UIManager.Instance.shootButtonContainer.activeSelf)
							{
								UIManager.Instance.shootButtonContainer.SetActive(false);	
							}

							if(!m_FlyEffect.activeSelf)
							{
								m_FlyEffect.SetActive(true);		
								m_PedestrianSound.FlyAudio(true);						
							}

							Quaternion finalRotation = mainFocus.localRotation;
							// While the stick moves, the body eases toward mainFocus's local
							// rotation at a rate scaled by fly speed. Otherwise it eases back
							// upright.
							PedBase.transform.localRotation = Quaternion.Lerp(PedBase.transform.localRotation, finalRotation, Time.deltaTime * m_CurrentFlySpeed); 
						}
						else 
						{
							if(!UIManager.Instance.shootButtonContainer.activeSelf)
							{
								UIManager.Instance.shootButtonContainer.SetActive(true);	
							}
							if(m_FlyEffect.activeSelf)
							{
								m_FlyEffect.SetActive(false);	
								m_PedestrianSound.FlyAudio(false);																
							}

							PedBase.transform.localRotation = Quaternion.Lerp(PedBase.transform.localRotation, Quaternion.identity, Time.deltaTime * m_CurrentFlySpeed);
						}
					}
					else
					{
						// Ground movement follows the root's facing, scaled by the jet pack
						// multiplier. The old vertical velocity is kept below so gravity still
						// acts.
						tmpV = jetpackSpeedMultiplier * speed * transform.forward + sideSpeed * transform.right;

						if(!weAreAI)
						{
							if(!Swimming)
							{
								m_PedestrianSound.UpdateFootSounds(speed, m_IsGrounded);
								m_PedestrianSound.UpdateFootSounds(sideSpeed, m_IsGrounded);
							}
						}



						if(Mathf.Abs(CrossPlatformInputManager.GetAxis("Joystick_Vertical")) > 0 || Mathf.Abs(CrossPlatformInputManager.GetAxis("Joystick_Horizontal")) > 0)
						{
							if(UIManager.Instance.shootButtonContainer.activeSelf)
							{
								UIManager.Instance.shootButtonContainer.SetActive(false);	
							}
						}
						else 
						{
							if(!UIManager.Instance.shootButtonContainer.activeSelf)
							{
								UIManager.Instance.shootButtonContainer.SetActive(true);	
							}
						}

						if(m_FlyEffect.activeSelf)
						{
							m_FlyEffect.SetActive(false);
							m_PedestrianSound.FlyAudio(false);
						}

						tmpV.y = mainRigidBody.velocity.y;
					}
				}
			}

			// The velocity is written every physics step, even when every branch above was
			// skipped.
			mainRigidBody.velocity = tmpV;
		}

		/// <summary>
		/// Moves the camera focus toward the normal or shooting anchor at a rate of 2 * deltaTime,
		/// and lets the vertical touchpad tilt spine2Rotation.z. A step past ±30 degrees (±15 in
		/// FPS mode) is undone. The camera offset is sensitivity / 50 * tilt: sensitivity 1 and
		/// tilt 20 give 0.4.
		/// </summary>
		void UpdateMainFocus()
		{
			float focusDelta = 2f * Time.deltaTime;
			float localSpeed = 0f;

			if(weaponState==cWeaponState.notArmed)
			{
				mainFocus.transform.position = Vector3.Lerp(mainFocus.transform.position, mainFocusNormal.transform.position + focusOffset, focusDelta);
				mainFocus.transform.rotation = Quaternion.Lerp(mainFocus.transform.rotation, mainFocusNormal.transform.rotation, focusDelta);

				localSpeed = CrossPlatformInputManager.GetAxis("MoveTouchpad_Y");

				focusOffset.y += 0.01f * localSpeed;
				spine2Rotation.z += 1f * localSpeed;

				float maxRadius = 30f;

				if(MainDefines.FPS_CAMERA)
				{
					maxRadius = 15f;
				}

				if(spine2Rotation.z > maxRadius || spine2Rotation.z< -maxRadius)
				{
					focusOffset.y -= 0.01f * localSpeed;
					spine2Rotation.z -= 1f * localSpeed;
				}

				cameraLookAtExtraOffset.y = PlayerPrefs.GetFloat("Sensitivity")/50f * spine2Rotation.z;
				cameraLookAtExtraOffset.y = Mathf.Clamp(cameraLookAtExtraOffset.y, 0f, 1.5f);

				focusOffset.y = Mathf.Clamp(focusOffset.y, -0.1f, 0.1f);

				focusOffset.y = 0f;
			}
			else
			{
				mainFocus.transform.position = Vector3.Lerp(mainFocus.transform.position, mainFocusShooting.transform.position + focusOffset, focusDelta);
				mainFocus.transform.rotation = Quaternion.Lerp(mainFocus.transform.rotation, mainFocusShooting.transform.rotation, focusDelta);
				
				localSpeed = CrossPlatformInputManager.GetAxis("MoveTouchpad_Y");

				focusOffset.y += 0.01f * localSpeed;
				spine2Rotation.z += 1f * localSpeed;


				float maxRadius = 30f;

				if(MainDefines.FPS_CAMERA)
				{
					maxRadius = 15f;
				}

				if(spine2Rotation.z > maxRadius || spine2Rotation.z< -maxRadius)
				{
					focusOffset.y -= 0.01f * localSpeed;
					spine2Rotation.z -= 1f * localSpeed;
				}

				cameraLookAtExtraOffset.y = PlayerPrefs.GetFloat("Sensitivity")/50f * spine2Rotation.z;


				focusOffset.y = Mathf.Clamp(focusOffset.y , -0.1f, 0.1f);


				focusOffset.y = 0f;

				spine1ExtraRotationSpline.UpdateUntilEnd(10000f * Time.deltaTime);
			}
		}

		public override bool GetCrossHairEnabled()
		{
			return GetArmed();
		}

		/// <summary>
		/// Counts shooting as armed, so the crosshair stays on during a shot.
		/// </summary>
		public override bool GetArmed()
		{
			return weaponState == cWeaponState.armed || weaponState == cWeaponState.shooting;
		}

		public override bool Swimming
		{
			get
			{
				return  swimmingCounter>0f;
			}
		}
       
        /// <summary>
        /// Below height 220, holding jet pack up adds 20 units/s² of lift. At or above 220, upward
        /// speed decays by 1.5 * velocity per second (10 loses 0.3 in a 0.02 s frame). Height is
        /// then capped at 270. Without a jet pack the multiplier and tilt are reset.
        /// </summary>
        void UpdateJetPack() 
        {
            if(JetPack)
            {
				Vector3 tmp = transform.position;


				if(JetPackEnabled && !Swimming)
				{
					if(actionJetPackUp)
					{
						Vector3 velocity = mainRigidBody.velocity;
						if(tmp.y >= 220f)
						{
							if(velocity.y > 0f)
                            {
								velocity.y -= 1.5f * velocity.y * Time.deltaTime;
                            }
						}
						else
						{
							velocity.y += 20f * Time.deltaTime;
						}
						mainRigidBody.velocity = velocity;
					}

					JetPack.GetComponent<JetPack>().SetState(true, actionJetPackUp);
					jetpackMovementSpline.Update(1000f * Time.deltaTime);
				}
				else
				{
					JetPack.GetComponent<JetPack>().SetState(false, false);
					jetpackMovementSpline.Restart();
				}

				if(tmp.y >= 270f)
				{
					tmp.y = 270f;
				}

				transform.position = tmp;
			}
            else
            {
                jetpackSpeedMultiplier = 1f;
                pedBaseRotation.x = 0f;
            }
        }


        /// <summary>
        /// Hides the base class Update. Dance-bar pedestrians take their own path. Everyone else
        /// chooses an animation, applies car and interaction phases, plays the animation, syncs
        /// agent, weapons, colliders and timers, and finally runs the player's ground or flight
        /// check.
        /// </summary>
        new void Update ()
		{
			if(MainManager.MAIN_MANAGER && MainManager.MAIN_MANAGER.mainCharacter)
			{
				if(visualType == cVisualType.danceBarFemale || visualType == cVisualType.danceBarMale)
				{
					UpdateDanceBar();
				}
				else
				{
				  	// The player counts as always reachable. AI animate and move only while their
				  	// agent is enabled and on the NavMesh.
				  	bool reachableNavMesh = true;
					if(weAreAI)
					{
                        distanceToMainCharacter = Vector3.Distance (transform.position, MainManager.MAIN_MANAGER.mainCharacter.transform.position);

						reachableNavMesh = mainAgent.isOnNavMesh && mainAgent.isActiveAndEnabled;

						if(AICanShoot)
						{
							CheckToShootPlayer();
						}
					}



					if(!weAreAI)
					{
						if(MainDefines.FPS_CAMERA)
						{
							weaponState = cWeaponState.armed;
						}
					}
                    
                    
                    // While idle in a car the state machine is skipped, so the car phases below
                    // choose the animation.
                    if(reachableNavMesh && !m_IdleInCar)
					{
						switch(pedState)
						{
							case cPedState.idle:
								
								ChangeStateIfNeededForAI();
								if( weaponState==cWeaponState.armed && !CurrentWeapon.inUse)
								{
									
									switch (CurrentWeapon.type)
									{
										case WeaponType.Rifle:
											actualAnimationName = "Rifle_Idle";	
											m_IsIdle = false;
											break;

										case WeaponType.Grenade:
											actualAnimationName = "vincent@idlenormal";
											m_IsIdle = false;
										break;

										case WeaponType.Bazooka:
											actualAnimationName = "RocketLauncherIdle";
											m_IsIdle = false;
										break;
									}
								}
                                else
								if( weaponState==cWeaponState.notArmed)
								{
									// A climbing player keeps the climb pose only while still
									// allowed to climb and not dismounting. Otherwise the unarmed
									// idle also clears isClimbing and resumes flying if flight
									// mode is on.
									if(isClimbing && !weAreAI)
									{
										if (canClimb && !m_ClimbDown)
										{
											actualAnimationName = "Climb";
										}
									}
									else if(!attacking && !throwWeb)
									{
										actualAnimationName = "vincent@idlenormal";
										m_IsIdle = true;

										isClimbing = false;
										if(m_isFlying)
										{
											pedState = cPedState.fly;
										}
									}
								}																

							break;

							case cPedState.walkingForward:


								ChangeStateIfNeededForAI();
								m_IsIdle = false;

								if(weaponState == cWeaponState.armed)
								{
									CurrentWeapon.inUse = false;
									switch(CurrentWeapon.type)
									{
										case WeaponType.Rifle:
											actualAnimationName = "Rifle_WalkFwdLoop";
										break;

										case WeaponType.Grenade:
											actualAnimationName = "walking 0";
										break;

										case WeaponType.Bazooka:
											actualAnimationName = "Rifle_WalkFwdLoop";
										break;
									}
								}
								else
								if(weaponState == cWeaponState.notArmed)
								{

									actualAnimationName = "walking 0";
								}
								
								
								
							break;

							case cPedState.walkingBackward:

								m_IsIdle = false;

								if(weaponState == cWeaponState.armed)
								{
									CurrentWeapon.inUse = false;
									switch(CurrentWeapon.type)
									{
										case WeaponType.Rifle:
											actualAnimationName = "Rifle_WalkBwdLoop 0";
										break;

										case WeaponType.Grenade:
											actualAnimationName = "RunBackward";
										break;

										case WeaponType.Bazooka:
											actualAnimationName = "Rifle_WalkBwdLoop 0";
										break;
									}
								}
								else
								if(weaponState == cWeaponState.notArmed)
								{

									actualAnimationName = "RunBackward";
								}
							break;

							case cPedState.running:
								ChangeStateIfNeededForAI();
								m_IsIdle = false;

								if(weaponState == cWeaponState.armed)
								{
									CurrentWeapon.inUse = false;
									switch(CurrentWeapon.type)
									{
										case WeaponType.Rifle:
											actualAnimationName = "Rifle_RunFwdLoop";
										break;

										case WeaponType.Grenade:
											actualAnimationName = "RunForward";
										break;

										case WeaponType.Bazooka:
											actualAnimationName = "Rifle_RunFwdLoop";
										break;
									}
								}
								else
								if(weaponState == cWeaponState.notArmed)
								{
									actualAnimationName = "RunForward";
								}
							break;

							case cPedState.strafeLeft:

								m_IsIdle = false;

								if(weaponState == cWeaponState.armed)
								{
									CurrentWeapon.inUse = false;
									switch(CurrentWeapon.type)
									{
										case WeaponType.Rifle:
											actualAnimationName = "Rifle_StrafeLeftLoop";
										break;

										case WeaponType.Grenade:
											actualAnimationName = "strafeLeft";
										break;

										case WeaponType.Bazooka:
											actualAnimationName = "Rifle_StrafeLeftLoop";
										break;
									}
								}
								else
									if(weaponState == cWeaponState.notArmed)
								{
									actualAnimationName = "strafeLeft";
								}
							break;

							case cPedState.strafeRight:

								m_IsIdle = false;

								if(weaponState == cWeaponState.armed)
								{
									CurrentWeapon.inUse = false;
									switch(CurrentWeapon.type)
									{
										case WeaponType.Rifle:
											actualAnimationName = "Rifle_StrafeRightLoop";
										break;

										case WeaponType.Grenade:
											actualAnimationName = "strafeRight";
										break;

										case WeaponType.Bazooka:
											actualAnimationName = "Rifle_StrafeRightLoop";
										break;
									}
								}
								else
								if(weaponState == cWeaponState.notArmed)
								{
									actualAnimationName = "strafeRight";
								}
							break;

							case cPedState.runningFromUs:

								m_IsIdle = false;
								
								ChangeStateIfNeededForAI();

								if(weaponState == cWeaponState.armed)
								{
									CurrentWeapon.inUse = false;
									switch(CurrentWeapon.type)
									{
										case WeaponType.Rifle:
											actualAnimationName = "Rifle_StrafeLeftLoop";
										break;

										case WeaponType.Grenade:
											actualAnimationName = "running";
										break;

										case WeaponType.Bazooka:
											actualAnimationName = "Rifle_StrafeLeftLoop";
										break;
									}

								}
								else
								if(weaponState == cWeaponState.notArmed)
								{
									actualAnimationName = "running";
								}
							break;


							case cPedState.falling:

								m_IsIdle = false;
								actualAnimationName = "Falling";

							break;

							case cPedState.dancing:
								m_IsIdle = true;
								actualAnimationName = "Dancing";
							break;

							case cPedState.fly:
								if (!throwWeb)
								{
									actualAnimationName = "FlyBlend";
									if(attacking)
									{
										attacking = false;
									}
								}
							break;
						}

						// With the jet pack on, holding forward unarmed raises the multiplier by
						// 0.5 per second up to 10. At 10 the body tilts up to 60 degrees. Backward
						// resets it to 1, and releasing decays it. Without the jet pack it falls
						// by 13 per second to 1.
						if(JetPack)
						{
							bool airborne = false;
							if(JetPackEnabled && !Swimming)
							{
								if(actionForward && weaponState !=cWeaponState.armed)
								{
									jetpackSpeedMultiplier +=0.5f * Time.deltaTime;
									if(jetpackSpeedMultiplier >= 10f)
									{
										jetpackSpeedMultiplier = 10f;
									}
									if(jetpackSpeedMultiplier >= 10f)
									{
										pedBaseRotation.x += 60f * Time.deltaTime;
										if(pedBaseRotation.x >= 60f)
										{
											pedBaseRotation.x = 60f;
										}
									}
								}
								else
								{
									if(actionBackward)
									{
										jetpackSpeedMultiplier = 1;
									}
									else
									{
										jetpackSpeedMultiplier -= 1 * Time.deltaTime;
										if(jetpackSpeedMultiplier <= 1f)
										{
											jetpackSpeedMultiplier = 1f;
										}
									}
									

									pedBaseRotation.x -= 120f * Time.deltaTime;
									if(pedBaseRotation.x <= 0f)
									{
										pedBaseRotation.x = 0f;
									}
								}
								airborne = true;

							}
							else
							{
								pedBaseRotation.x -= 120f * Time.deltaTime;
								if(pedBaseRotation.x <= 0f)
								{
									pedBaseRotation.x = 0f;
								}

								jetpackSpeedMultiplier -= 13f  * Time.deltaTime;
								if(jetpackSpeedMultiplier <= 1f)
								{
									jetpackSpeedMultiplier = 1f;
								}
							}

							// More than 4 units of air below the jet pack also counts as airborne.
							// In the air the movement animations give way to idle poses.
							RaycastHit hit = new RaycastHit();
							if(Physics.Raycast(JetPack.transform.position, -Vector3.up, out hit))
							{
								if(hit.distance > 4)
								{
									airborne = true; 
								}
							}




							if(airborne)
							{
								if( weaponState==cWeaponState.armed && !CurrentWeapon.inUse)
								{
									switch(CurrentWeapon.type)
									{
									case WeaponType.Rifle:
										actualAnimationName = "Rifle_Idle";	
										break;

									case WeaponType.Grenade:
										actualAnimationName = "vincent@idlenormal";
										break;

									case WeaponType.Bazooka:
										actualAnimationName = "Rifle_Idle";	
										break;
									}
								}
								else if(weaponState==cWeaponState.notArmed)
								{
									actualAnimationName = "vincent@idlenormal";
								}						
							}
						}
					}

					mainAnimator.enabled = alive;
					// Snapshot of attacking that enables the AI melee hitbox colliders below.
					var atkTemp = attacking;
					// Car sequence: each phase waits for its clip to pass 0.99. Entering then sets
					// m_InsideCar, which this same block turns into the idle-in-car pose and hides
					// the weapon. Leaving ends halfway through OutLeftCar and restores the weapon
					// and buttons.
					if(openCarDoor || leavingTheCar || enteringTheCar || m_InsideCar || m_IdleInCar)
					{
						AnimatorStateInfo animatorInfo = mainAnimator.GetCurrentAnimatorStateInfo(0);

						if(animatorInfo.normalizedTime>0.99f)
						{
							if(enteringTheCar)
							{
								m_InsideCar = true;

								if(weaponState == cWeaponState.armed)
								{
									CurrentWeapon.gameObject.SetActive(false);
								}
							}
							openCarDoor = false;
							enteringTheCar = false;
						}

						if(openCarDoor)
						{
							actualAnimationName = "OpenLeftCar";
							m_IsIdle = false;
						}

						if(enteringTheCar)
						{
							actualAnimationName = "InLeftCar";
							m_IsIdle = false;
						}
						if(leavingTheCar)
						{
							m_IdleInCar = false;
							m_IsIdle = false;
							actualAnimationName = "OutLeftCar";

							if(animatorInfo.IsName("OutLeftCar") && animatorInfo.normalizedTime>0.5f)
							{
								leavingTheCar = false;
								m_IsInisdeInteractingArea = true;
							}

							if(weaponState == cWeaponState.armed)
							{
								CurrentWeapon.gameObject.SetActive(true);
							}

							InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.Vehicle, false);
							UIManager.Instance.powerButton.SetActive(true);
						}

						if(m_InsideCar)
						{
							actualAnimationName = "IdleInCar";
							m_IsIdle = false;
							m_InsideCar = false;
							m_IdleInCar = true;
							m_IsInisdeInteractingArea = false;

							InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.Vehicle, true);
							UIManager.Instance.powerButton.SetActive(false);
						}
					}
					else
					{
						// The hit reaction overrides the chosen animation until its clip ends.
						if(receivingShoot)
						{
							if(mainAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime>0.99f)
							{
								receivingShoot = false;
							}
							m_IsIdle = false;
							actualAnimationName = "Rifle_Hit_L_2";
						}


						// Swimming forces the unarmed state. Crawling raises the body 1 unit.
						// Treading water bobs it between -0.2 and -0.3 through PingPong.
						if(Swimming)
						{
							weaponState = cWeaponState.notArmed;
							if(actionForward)
							{
								actualAnimationName = "Swim_Crawl";
								PedBaseLocalPositionOffset = Vector3.up * 1f;		
							}
							else
							{
								PedBaseLocalPositionOffset = Vector3.up * (-0.2f - Mathf.PingPong(0.1f*Time.time, 0.1f));
							}
						}
						else if(m_IsInteracting)
						{           
							m_IsIdle = false;
							switch (interactionType)
							{
								case InteractionType.PlantTimerBomb:
									
									switch(weaponState)
									{
										case cWeaponState.armed:
											actualAnimationName = "PlantBombWIthGun";
											break;

										case cWeaponState.notArmed:
											actualAnimationName = "PlantBomb";
										break;
									}
								break;

								case InteractionType.ShowMiddleFinger:
								
									switch(weaponState)
									{
										case cWeaponState.armed:
											actualAnimationName = "FingerWithGun";
											break;

										case cWeaponState.notArmed:
											actualAnimationName = "FingerWithoutGun";
										break;
									}

								break;

								case InteractionType.Slap:
								
									
									switch(weaponState)
									{
										case cWeaponState.armed:
											actualAnimationName = "SlapWithGun";
											break;

										case cWeaponState.notArmed:
											actualAnimationName = "SlapWithoutGun";
										break;
									}

								break;

								case InteractionType.None:

									break;
							}
						

							m_DanceIdleTime = 0;

							ChangeAIReaction(interactionType);

							if(mainAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
							{
							   m_IsInteracting = false;
							   interactionType = InteractionType.None;
							}
						}
					}
                    
					CrossFadeAnimation();


					// Only living AI keep a NavMeshAgent running.
					mainAgent.enabled = (weAreAI && alive);


					if(receivingShoot || attacking)
					{
						actualAgentSpeed = 0f;
					}
					mainAgent.speed = actualAgentSpeed;

                    // During disarming the weapon stays visible so the holster animation can
                    // finish. Otherwise only the selected weapon shows, and only when armed and
                    // alive.
                    if(weaponState!=cWeaponState.disarming && !m_IdleInCar)
                    {
                        for(int i = 0; i < weaponList.Count; i ++)
                        {
                            weaponList[i].gameObject.SetActive(i == actualWeaponIndex && weaponState !=cWeaponState.notArmed && GetAlive() );
                        }

                        // AI melee hitboxes show only unarmed, and their colliders are live while
                        // attacking. The active move's timer clears weCanDoManualAttackNow after 1
                        // s (uppercut and kick) or 0.25 s (cross).
                        if(weAreAI)
                        {
                            if(ManualWeaponMain)
                            {
                                ManualWeaponMain.gameObject.SetActive(weaponState==cWeaponState.notArmed);
								if(atkTemp && actualInteractiveAnimation == 0)
                                {
									counterForManualWeaponMain += Time.deltaTime;
									if(counterForManualWeaponMain >= 1f)
									{
										weCanDoManualAttackNow = false;
									}
                                }
								else
								{
									counterForManualWeaponMain = 0f;
									weCanDoManualAttackNow = false;
								}

								ManualWeaponMain.gameObject.GetComponent<Collider>().enabled = atkTemp;

                            }

                            if(ManualWeaponSecondary)
                            {
                                ManualWeaponSecondary.gameObject.SetActive(weaponState==cWeaponState.notArmed);
								if(atkTemp && actualInteractiveAnimation == 1)
                                {
									counterForManualWeaponSecondary += Time.deltaTime;
									if(counterForManualWeaponSecondary >= 0.25f)
									{
										weCanDoManualAttackNow = false;
									}
                                }
								else
								{
									counterForManualWeaponSecondary = 0f;
									weCanDoManualAttackNow = false;
								}

								ManualWeaponSecondary.gameObject.GetComponent<Collider>().enabled = atkTemp;
                            }

                            if(m_ManualRightLeg)
                            {
                                m_ManualRightLeg.gameObject.SetActive(weaponState==cWeaponState.notArmed);
								if(atkTemp && actualInteractiveAnimation == 2)
                                {
									m_CounterRightLeg += Time.deltaTime;
									if(m_CounterRightLeg >= 1f)
									{
										weCanDoManualAttackNow = false;
									}
                                }
								else
								{
									m_CounterRightLeg = 0f;
									weCanDoManualAttackNow = false;
								}

								m_ManualRightLeg.gameObject.GetComponent<Collider>().enabled = atkTemp;
                            }

                            
                        }
                    }
                    
					UpdateJetPack();





                    // The collider is off when dead, in special camera mode or seated in a car. In
                    // the same states the player's rigidbody turns kinematic.
                    mainCollider.enabled = alive && !EnableSpecialCamera && !m_IdleInCar;

                    if(!weAreAI)
                    {
                        mainRigidBody.isKinematic = (!alive || EnableSpecialCamera || m_IdleInCar || m_InsideCar) ;
                    }

					// Reapplied every frame, so swim offsets take effect and return to the stored
					// offset otherwise.
					PedBase.localPosition = PedBaseLocalPositionOffset;

					counterInStates -= Time.deltaTime;
					weaponAttackTimer -= Time.deltaTime;
					swimmingCounter -= Time.deltaTime;

					if(!weAreAI)
					{
						if(MainDefines.FPS_CAMERA)
						{
							FPSCameraStabilizationCounter -= Time.deltaTime;
							if(FPSCameraStabilizationCounter <= 0)
							{
								Transform genericTMP = BasicFunctions.GetTransformInChildsByName(transform, "Generic");
								genericTMP.transform.parent = Weapons.transform;
							}
						}
					}



					// The ground check and flight update run only for a free-moving living player,
					// not while seated, climbing or swinging on a web.
					if(!weAreAI && alive && !m_IdleInCar && !isClimbing && !throwWeb)
					{
						if(m_isFlying)
						{
							UpdateFlying();
						}
						else
						{
							GroundCheck();
						}
					}
				}
			}

		}

		/// <summary>
		/// CheckActions runs for every pedestrian. Only the player also runs attacks, the
		/// interaction ray, climb checks and the altitude floor, which keeps the hero from sinking
		/// below m_MinFlyDistance after take-off.
		/// </summary>
		void FixedUpdate()
		{
			CheckActions();
			if(!weAreAI)
			{
				if(attacking)
				{
					UpdateAttack();
				}
				RaycastInteractionObjects();

				if(isClimbing)
				{
					RaycastClimbing();
				}

				if(m_isFlying && !actionFly)
				{
					if(transform.position.y < m_MinFlyDistance)
					{
						transform.position = new Vector3(transform.position.x, m_MinFlyDistance, transform.position.z);
					}
				}
			}
		}

		/// <summary>
		/// In FPS mode the player's animator runs at 0.1 speed on a fixed walking or rifle-idle
		/// clip. Swimming crossfades with zero duration every frame. Otherwise a 0.02 s crossfade
		/// starts only when no transition is running and the target state is not already playing,
		/// so a state is not restarted each frame.
		/// </summary>
		void CrossFadeAnimation()
		{
			if(MainDefines.FPS_CAMERA && !weAreAI)
			{
				AnimatorStateInfo animatorInfo = mainAnimator.GetCurrentAnimatorStateInfo(0);
				mainAnimator.speed = 0.1f;

				if(Swimming)
				{
					actualAnimationName = "walking";
				}
				else
				{
					actualAnimationName = "Rifle_Idle";
				}
				mainAnimator.Play(actualAnimationName);



			}
			else
			{
				if(Swimming)
				{
					mainAnimator.CrossFade(actualAnimationName, 0f);
				}
				else
				{
					AnimatorStateInfo animatorInfo = mainAnimator.GetCurrentAnimatorStateInfo(0);
					if( !mainAnimator.IsInTransition(0) )
					{
						if(!animatorInfo.IsName(actualAnimationName))
						{
							mainAnimator.CrossFade(actualAnimationName, 0.02f);
						}
					}
				}
				
			}
		}

		/// <summary>
		/// Hand-weapon owners play a throw. Armed AI pick their next move when the current clip
		/// ends: rolls 0–9 uppercut (10%), 51–99 cross (49%), 10–50 kick (41%). The player's attack
		/// throws a web that pulls the hero toward webFlyTargetPos and cancels flight.
		/// </summary>
		void UpdateAttack()
		{
			AnimatorStateInfo animatorInfo = mainAnimator.GetCurrentAnimatorStateInfo(0);


			if(weHaveAHandWeapon)
			{
				actualAnimationName = "Rifle_Grenade_Throw_Far";
			}
			else
			{
				if(weAreAI && AICanShoot)
				{
					if(animatorInfo.normalizedTime> 0.99f)
					{
						attacking = false;

						actualInteractiveAnimation = 0;
						int nextRandom = UnityEngine.Random.Range(0,100);
						if(nextRandom < 10)
						{
							actualInteractiveAnimation = 0;
						}
						else if(nextRandom > 50)
						{
							actualInteractiveAnimation = 1;
						}
						else
						{
							actualInteractiveAnimation = 2;
						}

					}

					switch(actualInteractiveAnimation)
					{
						case 0:
							actualAnimationName = "vincent@standing left uppercut punch - loop";
						break;

						case 1:
							actualAnimationName = "vincent@a cross punch - loop";
						break;

						case 2:
							actualAnimationName = "kick";
						break;
					}



				}
				else
				{
					if(actionAttack1)
					{
						throwWeb = true;
                        m_PedestrianSound.PlayAudio(AudioType.WebShoot);
					}

					if(throwWeb)
					{
						if ( pedState == cPedState.fly )
						{
							actualAnimationName = "FlyWebStart";	
						} 
						else 
						{
							actualAnimationName = "SpiderHandStart";	
						}

						if(webFlyTargetPos != Vector3.zero)
						{
							transform.position = Vector3.MoveTowards(transform.position, webFlyTargetPos, m_WebFlySpeed * Time.deltaTime);

							m_isFlying = false;
							UIManager.Instance.landButton.SetActive(false);
							UIManager.Instance.flyButton.SetActive(true);
							UIManager.Instance.flyBoostButton.SetActive(false);
							UIManager.Instance.powerButton.SetActive(false);
							if(!m_FlyEffect.activeSelf)
							{
								m_FlyEffect.SetActive(true);
							}
						}
					}
					else
					 if ( pedState == cPedState.fly ) 
					{
						actualAnimationName = "FlyWebEnd";
					} 
					else 
					{
						actualAnimationName = "SpiderHandEnd";
					}
				}


				if(!m_IsInteracting)
				{
					CheckInteraction();
				}
			}
		}


		/// <summary>
		/// Forwards the current interaction to the player's PedestrianAnimator, which GetBasics
		/// fetches only for the player.
		/// </summary>
		protected override void UpdateInteraction()
		{
			m_PedestrianAnimator.UpdateInteraction (interactionType);
		}

		/// <summary>
		/// Only inside an interaction area. The forward ray claims a pedestrian tagged HumanArea
		/// once, greeting it if calm, and shows the matching button for vehicles or blast triggers.
		/// Any other result releases the claimed pedestrian and clears the human-interaction flag.
		/// </summary>
		private void RaycastInteractionObjects()
		{
			if(m_IsInisdeInteractingArea && alive)
			{
				RaycastHit hit;
				if(Physics.Raycast(m_InteractionRaycast.position, m_InteractionRaycast.forward, out hit, m_InteractionRaycastDistance))
				{
					switch(hit.transform.tag)
					{
						case "HumanArea":
							if(m_AIPedestrian == null)
							{
								m_AIStateChanged = false;
								m_AIPedestrian = hit.transform.GetComponent<Pedestrian> ();
								if(!m_AIPedestrian.triyingToScape && m_AIPedestrian.AIState == Pedestrian.cAIState.peace)
								{
									m_AIPedestrian.PlayAudio (AudioType.PlayerNearBy);
								}
								m_AIPedestrian.isPlayerNearBy = true;
							}
							m_IsInteractingWithHuman = true;
						break;

						case "Vehicle":
                        case "VehicleArea":
							InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.Vehicle, true);
							if(m_AIPedestrian != null)
							{
								m_AIPedestrian.isPlayerNearBy = false;
								m_AIPedestrian = null;
							}
							m_IsInteractingWithHuman = false;
						break;

						case "BlastTrigger":
							InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.Blast, true);
							if(m_AIPedestrian != null)
							{
								m_AIPedestrian.isPlayerNearBy = false;
								m_AIPedestrian = null;
							}
							m_IsInteractingWithHuman = false;
						break;

						case "Untagged":
							InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.None, false);
							if(m_AIPedestrian != null)
							{
								m_AIPedestrian.isPlayerNearBy = false;
								m_AIPedestrian = null;
							}
							m_IsInteractingWithHuman = false;
						break;
					}
				}
				else
				{
					InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.None, false);
					if(m_AIPedestrian != null)
					{
						m_AIPedestrian.isPlayerNearBy = false;
						m_AIPedestrian = null;
					}
					m_IsInteractingWithHuman = false;
				}
			}
		}

		/// <summary>
		/// When the wall ray of 5 units misses, or the hero died, the top dismount starts. A small
		/// up-and-forward push and a trigger collider let the body pass over the edge.
		/// </summary>
		private void RaycastClimbing()
		{
			RaycastHit hit;
			if(!Physics.Raycast(m_ClimbingRaycast.position, m_ClimbingRaycast.forward, out hit, 5f) || !alive)
			{
				mainRigidBody.velocity = transform.up + transform.forward * 0.5f;
				actualAnimationName = "Vine Top Dismount";
				mainCollider.isTrigger = true;
				canClimb = false;
				m_ClimbDown = true;

				UIManager.Instance.powerButton.SetActive(true);
			}
		}

		/// <summary>
		/// Undoes every climbing flag and restores gravity and a solid collider.
		/// </summary>
		public void StopClimbing()
		{
			canClimb = false;
			isClimbing = false;
			m_ClimbDown = false;
			mainRigidBody.useGravity = true;
			mainCollider.isTrigger = false;
		}

		/// <summary>
		/// Take-off rises at fly speed without gravity until m_MinFlyDistance, then hovers at zero
		/// velocity. Without vertical stick input, vertical speed is zeroed. Speed eases toward its
		/// target: 10 toward a boost of 30 with deltaTime 0.02 becomes 10.4.
		/// </summary>
		private void UpdateFlying()
		{
			if(actionFly)
			{
				m_IsGrounded = true;
				mainRigidBody.useGravity = false;
				mainRigidBody.velocity = transform.up * m_CurrentFlySpeed;

				if(transform.position.y >= m_MinFlyDistance)
				{
					pedState = cPedState.fly;
					actionFly = false;
					mainRigidBody.velocity = Vector3.zero;
				}
			}
			else
			{
				if(CrossPlatformInputManager.GetAxis("Joystick_Vertical") == 0)
				{
					mainRigidBody.velocity = new Vector3(mainRigidBody.velocity.x, 0, mainRigidBody.velocity.z);
				}
			}

			if(m_ActionFlyBoost)
			{
				m_CurrentFlySpeed = Mathf.Lerp(m_CurrentFlySpeed, m_FlyBoostSpeed, Time.deltaTime);
			}
			else
			{
				m_CurrentFlySpeed = Mathf.Lerp(m_CurrentFlySpeed, m_NormalFlySpeed, Time.deltaTime);
			}
		}

		/// <summary>
		/// A web throw that touches a Building attaches the hero to it. Motion and gravity stop,
		/// and the hero faces the contact point with only yaw kept, so the body stays upright.
		/// </summary>
		private void OnCollisionEnter(Collision collision)
		{
			if(!weAreAI && alive)
			{
				switch(collision.transform.tag)
				{
					case "Building":
						if(!isClimbing && throwWeb)
						{
                            webFlyTargetPos = Vector3.zero;

							throwWeb = false;
							attacking = false;
							canClimb = true;
							isClimbing = true;
							mainRigidBody.velocity = Vector3.zero;
							mainRigidBody.useGravity = false;
							transform.LookAt(collision.contacts[0].point);
							transform.localEulerAngles = new Vector3(0f, transform.localEulerAngles.y, 0f);

							this.PlayFlyAudio(false);

							if(m_FlyEffect.activeSelf)
							{
								m_FlyEffect.SetActive(false);
							}
						}
					break;
				}
			}
		}

		/// <summary>
		/// Touching a ground-tagged collider while climbing starts the bottom dismount and restores
		/// gravity.
		/// </summary>
		private void OnCollisionStay(Collision collision)
		{
			if(collision.collider.name == "WaterDetector")
			{
				swimmingCounter = 0.1f;
			}

			if(!weAreAI && alive && canClimb && isClimbing)
			{
				if(collision.collider.CompareTag("Ground"))
				{
					m_ClimbDown = true;
					mainRigidBody.useGravity = true;
					actualAnimationName = "Vine Bottom Dismount";
					mainCollider.isTrigger = false;

					UIManager.Instance.powerButton.SetActive(true);
				}		
			}
		}

		/// <summary>
		/// Player-only, and forwarded to SuperHero first. A Purchase trigger swaps the game UI for
		/// the gun store.
		/// </summary>
		private void OnTriggerEnter(Collider collider)
		{
			if(!weAreAI && alive)
			{
				m_SuperHero.TriggerEnter(collider);

				switch(collider.tag)
				{
					case "Purchase":
						purchasingGun = true;
						UIManager.Instance.ToggleScreen (ScreenType.GunStore, true);
						UIManager.Instance.ToggleScreen (ScreenType.GameUI, false);
						break;

					case "EnterBuilding":
					case "ExitBuilding":
						PlayAudio (AudioType.TriggerEnter);
						break;
				}
			}
		}


		/// <summary>
		/// Held buttons act here while the hero stays inside a trigger. Entering a building fades,
		/// teleports and enables its purchase trigger. The dance bar only shows its entry screen
		/// and remembers the building for EnterDanceBar. The matching button is re-shown every
		/// frame the hero stays.
		/// </summary>
		private void OnTriggerStay(Collider collider)
		{
			if(!weAreAI && alive)
			{
				m_SuperHero.TriggerStay(collider);

				switch(collider.tag)
				{
					case "HumanArea":
						if(!m_IsInisdeInteractingArea)
						{
							m_IsInisdeInteractingArea = true;
						}
					break;

					case "VehicleArea":
						m_IsInisdeInteractingArea = true;
					break;

					case "EnterBuilding":
						if(m_EnterExitBuilding)
						{
							Building building = collider.transform.parent.GetComponent<Building>();
							switch(building.Type)
							{
								case InteractionButtonType.Building:
									UIManager.Instance.ToggleScreen (ScreenType.FadeBG, true);
									building.ToggleBuilding(true);
									transform.position = building.EnterPosition;
									building.TogglePurchaseTrigger (true);
									PlayerPrefs.SetInt ("EnteredRoofTop", PlayerPrefs.GetInt("EnteredRoofTop") + 1);
									GPGSManager.Instance.EnteredRoofTop ();
									break;

									
								case InteractionButtonType.GunStore:
									UIManager.Instance.ToggleScreen (ScreenType.FadeBG, true);
									building.ToggleBuilding(true);
									transform.position = building.EnterPosition;
									building.TogglePurchaseTrigger (true);
									break;

								case InteractionButtonType.DanceBar:
									UIManager.Instance.ToggleScreen (ScreenType.DanceBarEntry, true);
									m_DanceBar = building;
									break;
							}
						}
						InputManager.INPUT_MANAGER.ToggleInteractionButton(collider.transform.parent.GetComponent<Building> ().Type, true);
					break;

					case "ExitBuilding":
						if(m_EnterExitBuilding)
						{
							UIManager.Instance.ToggleScreen (ScreenType.FadeBG, true);
							Building building = collider.transform.parent.GetComponent<Building>();
							transform.position = building.ExitPosition;
							building.ToggleBuilding(false);

							switch(building.Type)
							{
								case InteractionButtonType.DanceBar:
									m_IsPlayerInsideDanceBar = false;
									m_IsIdle = false;
									m_DanceIdleTime = 0;
									break;

								case InteractionButtonType.GunStore:
									purchasingGun = false;
									break;
							}
						}
						InputManager.INPUT_MANAGER.ToggleInteractionButton(collider.transform.parent.GetComponent<Building> ().Type, true);
					break;

					case "BlastTrigger":
						m_InteractionRaycastDistance = 1.5f;
						m_IsInisdeInteractingArea = true;
					break;

					case "Untagged":
						m_IsInisdeInteractingArea = false;

						if(UIManager.Instance.pickPedButton.activeSelf)
						{
							UIManager.Instance.pickPedButton.SetActive(false);	
						}

						if(UIManager.Instance.dropPedButton.activeSelf)
						{
							UIManager.Instance.dropPedButton.SetActive(false);
						}
					break;
				}
			}
		}

		/// <summary>
		/// Any trigger exit clears the interaction-area flag before the tag-specific cleanup.
		/// </summary>
		private void OnTriggerExit(Collider collider)
		{
			if(!weAreAI && alive)
			{
				m_IsInisdeInteractingArea = false;

				m_SuperHero.TriggerExit(collider);

				switch(collider.tag)
				{
					case "HumanArea":
						if(m_AIPedestrian != null)
						{
							m_AIPedestrian.isPlayerNearBy = false;
							m_AIPedestrian = null;
						}
						InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.People, false);
					break;

					case "Vehicle":
                    case "VehicleArea":
						InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.Vehicle, false);
					break;

					case "EnterBuilding":
					case "ExitBuilding":
						InputManager.INPUT_MANAGER.ToggleInteractionButton(collider.transform.parent.GetComponent<Building> ().Type, false);
						PlayAudio (AudioType.TriggerExit);
					break;
		
					case "BlastTrigger":
						InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.Blast, false);
					break;

					case "Untagged":

					break;
				}
			}
		}

		/// <summary>
		/// Uses and then forgets the building remembered by the entrance trigger, so a second call
		/// does nothing until the trigger is entered again.
		/// </summary>
		public void EnterDanceBar()
		{
			if(m_DanceBar != null)
			{
				UIManager.Instance.ToggleScreen (ScreenType.FadeBG, true);
				m_DanceBar.ToggleBuilding(true);
				transform.position = m_DanceBar.EnterPosition;
				m_DanceBar.TogglePurchaseTrigger (true);
				m_IsPlayerInsideDanceBar = true;
				m_IsIdle = true;
				PlayerPrefs.SetInt ("EnteredDanceBar", PlayerPrefs.GetInt("EnteredDanceBar") + 1);
				GPGSManager.Instance.EnteredDanceBar ();
				m_DanceBar = null;
			}
		}

		/// <summary>
		/// Falls back to the first object tagged DanceBar when no entrance was touched.
		/// </summary>
		public void EnterDanceBarOnWatchVideo()
		{
			if(m_DanceBar == null)
			{
				m_DanceBar = GameObject.FindGameObjectWithTag ("DanceBar").GetComponent<Building>();
			}
			EnterDanceBar ();
		}

		/// <summary>
		/// Stops the pedestrian and eases it toward facing the main character on the ground plane,
		/// at m_LookRotationSpeed * deltaTime per frame.
		/// </summary>
		void CheckPlayerNearBy()
		{
			if(alive)
			{
				actualAgentSpeed = 0f;
				pedState = cPedState.idle;
				Vector3 direction = (MainManager.MAIN_MANAGER.mainCharacter.transform.position - transform.position).normalized;
				direction.y = 0;

				Quaternion targetRotation = Quaternion.LookRotation(direction);
				transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * m_LookRotationSpeed);
			}
		}

		/// <summary>
		/// At most one gesture starts per call, in priority order: timer bomb, middle finger, slap,
		/// dance.
		/// </summary>
		void CheckInteraction()
		{

			if(m_IsTimerBomb)
			{
				interactionType = InteractionType.PlantTimerBomb;
				m_IsInteracting = true;
			}
			else if (m_IsShowMiddleFinger) 
			{
				interactionType  = InteractionType.ShowMiddleFinger;
				m_IsInteracting = true;
				PlayAudio (AudioType.ProvokePedestrian);
			} 
			else if (m_ActionSlap) 
			{
				interactionType  = InteractionType.Slap;
				m_IsInteracting = true;
				if(m_IsInteractingWithHuman)
				{
					PlayAudio (AudioType.ProvokePedestrian);
				}
			}
			else if(m_DanceRequest)
			{
				interactionType  = InteractionType.Dance;
				m_IsInteracting = true;
			}
		}

		/// <summary>
		/// Both calls pass Hit's speed check with speed 5. Hit subtracts no life from the player,
		/// so for the player this ends in death only when life is already at or below zero, as
		/// DieForcefully arranges.
		/// </summary>
		public override void DisableOnDamage()
		{
            if(weAreAI)
            {
                Hit(this.transform.position, 5f, 100f, true, true, false, "Heavy Weapon");
            }
            else
            {
                Hit(this.transform.position, 5f, 1000f, false, true, false, "Heavy Weapon");
            }

		}

		/// <summary>
		/// Runs 2 seconds after a middle-finger gesture, through Invoke. Dance-bar pedestrians
		/// always attack, and street pedestrians attack or flee on a 50/50 roll. The target is then
		/// released.
		/// </summary>
		void ChangeAIState()
		{
			// The hero may have walked out of the pedestrian's area since the gesture.
			if(m_AIPedestrian == null)
			{
				return;
			}
			switch(m_AIPedestrian.visualType)
			{
				case cVisualType.danceBarFemale:
				case cVisualType.danceBarMale:
					m_AIPedestrian.AIState = cAIState.killing;
					m_AIPedestrian = null;
				break;

				case cVisualType.male:
				case cVisualType.female:
                    float random = UnityEngine.Random.Range(0, 100);
                    if (random < 50)
                    {
                        m_AIPedestrian.AIState = cAIState.killing;
                    }
                    else
                    {
                        m_AIPedestrian.triyingToScape = true;
                    }
                    m_AIPedestrian = null;
                    break;
			}
		}

		/// <summary>
		/// Called every frame of a gesture, but m_AIStateChanged limits the reaction to once per
		/// target. A slap is a 1-damage hit with speed 5. A dance request makes the target dance
		/// and ends the player's interaction at once.
		/// </summary>
		void ChangeAIReaction(InteractionType interactionType)
		{
			if(m_AIPedestrian != null)
			{
				if(m_AIPedestrian.AIState == cAIState.peace && !m_AIPedestrian.triyingToScape && !m_AIStateChanged)
				{
					switch(interactionType)
					{
						case InteractionType.ShowMiddleFinger:
							Invoke("ChangeAIState", 2f);
						break;

						case InteractionType.Slap:
							m_AIPedestrian.Hit(m_AIPedestrian.transform.position, 5f, 1f, false, false, true, "Slap");
						break;

						case InteractionType.None: case InteractionType.PlantTimerBomb: case InteractionType.Punch:
						break;
					}
					m_AIStateChanged = true;
				}

				if(interactionType == InteractionType.Dance)
				{
					m_AIPedestrian.actualAnimationName = "Dancing";
					m_IsInteracting = false;
					this.interactionType  = InteractionType.None;
				}
			}
		}

		/// <summary>
		/// Casts 10 units down from m_GroundRaycast. A hit grounds the hero and ends falling, and a
		/// miss starts falling. m_IsSuicide keeps the hero falling regardless.
		/// </summary>
		void GroundCheck()
		{
			if(!m_IsSuicide)
			{
				RaycastHit hit;
				float distance = 10f;

				if(Physics.Raycast(m_GroundRaycast.position, -transform.up, out hit, distance))
				{
					m_IsGrounded = true;

					if(pedState == cPedState.falling)
					{
						pedState = cPedState.idle;
					}
				}
				else
				{
					pedState = cPedState.falling;
					m_IsGrounded = false;
				}
			}
			else if(m_IsSuicide)
			{
				pedState = cPedState.falling;
			}
		}

		/// <summary>
		/// In killing state an armed AI turns to the player and fires whenever its cooldown is
		/// spent. The next shot waits timeBetweenShoots + 2 seconds, so 0.5 gives 2.5. A hit
		/// reaction or a dead player sends it back to peace.
		/// </summary>
		void CheckToShootPlayer()
		{
			if(alive)
			{
				switch(AIState)
				{
					case cAIState.killing:

							actualAnimationName = "Rifle_Idle";						
							CheckPlayerNearBy();
							if(!receivingShoot && MainManager.MAIN_MANAGER.MainPedestrian.GetAlive())
							{
								attacking = true;
								if(weaponAttackTimer <= 0f && weaponList.Count > 0)
								{
									weaponAttackTimer = CurrentWeapon.timeBetweenShoots + 2f;

                                    WeaponManager.WEAPON_MANAGER.ShootNewPhyBullet(weAreAI, this, CurrentWeapon, "AI Shoot");
								}
							}
							else
							{
								attacking = false;
								AIState = cAIState.peace;
							}
					break;

					case cAIState.peace:
						actualAnimationName = "vincent@idlenormal";
					break;
				}
			}
		}

		/// <summary>
		/// Two waits of waitTime each: the first hides the game UI and shows the wasted state, the
		/// second swaps it for the med pack offer.
		/// </summary>
		IEnumerator WaitShowWastedScreen(float waitTime)
		{
			yield return new WaitForSeconds (waitTime);
			UIManager.Instance.ToggleScreen (ScreenType.GameUI, false);
			InputManager.INPUT_MANAGER.Wasted ();
			yield return new WaitForSeconds (waitTime);
			UIManager.Instance.ToggleScreen (ScreenType.BuyMedPack, true);
			UIManager.Instance.ToggleScreen (ScreenType.Wasted, false);
		}

		/// <summary>
		/// AI come back in place with their starting rotation. The player is moved to the hospital
		/// spawn point and made main character again, with car, dance and ragdoll states undone and
		/// the fly HUD reset.
		/// </summary>
		public void Respawn()
		{
			if(weAreAI)
			{
				Resurrect(this.transform.position);
				transform.rotation = m_OriginalRotation;
			}
			else
			{
				MainManager.MAIN_MANAGER.lastRealVehicle = null;
				this.transform.position = MainManager.MAIN_MANAGER.HospitalSpawnPoint.position;
				this.transform.rotation = MainManager.MAIN_MANAGER.HospitalSpawnPoint.rotation;

				m_InsideCar = false;
				m_IdleInCar = false;
				m_IsIdle = true;
				m_IsPlayerInsideDanceBar = false;


				MainManager.MAIN_MANAGER.SetMainCharToPlayer();


				Spine2.localRotation = Spine2OriginalRotation; 
				Spine1.localRotation = Spine1OriginalRotation;

				mainAgent.enabled = true;
				BasicFunctions.DesactivateChildsRigidBody(transform);
				mainRigidBody.isKinematic = weAreAI;
				mainCollider.enabled = true;
				mainAnimator.enabled = true;


				pedState = cPedState.idle;
				AIState = cAIState.peace;
				triyingToScape = false;


				alive = true;
				life = 100;

				UIManager.Instance.powerButton.SetActive(true);
				UIManager.Instance.flyButton.SetActive(true);
				UIManager.Instance.flyBoostButton.SetActive(false);
				UIManager.Instance.landButton.SetActive(false);
				UIManager.Instance.pickPedButton.SetActive(false);
				UIManager.Instance.dropPedButton.SetActive(false);
			}
		}

		/// <summary>
		/// Silent when dead or when no PedestrianSound component exists.
		/// </summary>
		public void PlayAudio(AudioType audioType)
		{
			if (alive && (m_PedestrianSound != null))
			{
				m_PedestrianSound.PlayAudio (audioType);
			}
		}

		public void PlayFlyAudio(bool play)
		{
			m_PedestrianSound.FlyAudio (play);
		}

		/// <summary>
		/// Counts up while the player stands idle and unarmed. After 5 seconds pedState becomes
		/// dancing. Any non-idle frame resets the count.
		/// </summary>
		void UpdatePlayerDance()
		{
			if(pedState == cPedState.idle && weaponState == cWeaponState.notArmed && m_IsIdle)
			{
				if(m_DanceIdleTime >= 5)
				{
					pedState = cPedState.dancing;
				}
				else
				{
					m_DanceIdleTime += Time.deltaTime;
					pedState = cPedState.idle;
				}
			}
			else if(!m_IsIdle)
			{
				pedState = cPedState.idle;
				m_DanceIdleTime = 0;
			}
			else
			{
				if(pedState != cPedState.dancing)
				{
					pedState = cPedState.idle;
				}
				m_DanceIdleTime = 0;
			}
		}

		/// <summary>
		/// Dance-bar pedestrians run actions and animation here instead of the normal Update path.
		/// A nearby player stops the dance, and a hostile one is attacked with hand and foot
		/// hitboxes enabled. Alone, the pedestrian picks a random dance 0–17 and calms down.
		/// </summary>
		void UpdateDanceBar()
		{
			if(alive)
			{
				CheckActions();
				CrossFadeAnimation();
				switch(pedState)
				{
					case cPedState.dancing:
						if(isPlayerNearBy)
						{
							pedState = cPedState.idle;
							actualAnimationName = "vincent@idlenormal";
						}
						else
						{
							actionAttack1 = false;
							AIState = cAIState.peace;
							transform.rotation = Quaternion.Slerp(transform.rotation, m_OriginalRotation, Time.deltaTime * m_LookRotationSpeed);
						}
					break;

					case cPedState.idle:
						if(isPlayerNearBy)
						{
							CheckPlayerNearBy();
							if(AIState == cAIState.killing)
							{
								actionAttack1 = true;
								attacking = true;
								UpdateAttack();

								ManualWeaponSecondary.GetComponent<Collider>().enabled = true;
								m_ManualRightLeg.GetComponent<Collider>().enabled = true;
							}
						}
						else
						{
							int random = UnityEngine.Random.Range(0, 18);
							mainAnimator.SetFloat("RandomDance", (float)random);
							pedState = cPedState.dancing;
							actualAnimationName = "Dancing";
							AIState = cAIState.peace;

							ManualWeaponSecondary.GetComponent<Collider>().enabled = false;
							m_ManualRightLeg.GetComponent<Collider>().enabled = false;
						}
					break;
				}
			}
		}

		/// <summary>
		/// Camera turn speed is half the stored sensitivity: 1 gives 0.5.
		/// </summary>
		public void UpdateSensitivity()
		{
			freeLookCam.turnSpeed = PlayerPrefs.GetFloat("Sensitivity")/2f;
		}

		/// <summary>
		/// Detaches from any parent and sets life to 0 before DisableOnDamage, so Hit's death path
		/// runs even for the player.
		/// </summary>
		public void DieForcefully()
		{
			transform.parent = null;
			BasicFunctions.DesactivateChildsRigidBody(transform);
			life = 0;
			DisableOnDamage();
			alive = false;
		}
	}
}

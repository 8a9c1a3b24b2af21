/*
 * Base class for anything the player can control. At Awake it finds the camera anchors by child
 * name, and it holds the camera offsets, field of view and alive flag. It also provides virtual
 * hooks that subclasses override for leaving, nitro, arming, activation and damage. GetControlType
 * sorts the ten controllable types into six control schemes.
 */
using UnityEngine;

namespace ZENVOVIK{
	public class GenericControllable : GenericObject {
		
		public enum cControllableType{
			pedestrian,
			car,
			motorcycle,
			plane,
			helicopter,
			boat,
			animal,
			blastableObj,
			cycle,
			sportsCar
		}
		
		public enum cControlType{
			people,
			earth,
			air,
			sea,
			animal,
			cycle
		}
		
		public cControllableType controllableType = cControllableType.pedestrian;
		
		private Transform frontalCameraTransform;
		private Transform interiorCameraTransform;
		private Transform wheelCameraTransform;
		private Transform inverseFrontalCameraTransform;
		
		/// <summary>
		/// These camera values are hidden from the Inspector and set in code by subclasses.
		/// </summary>
		[HideInInspector]
		public Vector3 cameraPositionOffset = Vector3.zero;
		[HideInInspector]
		public Vector3 cameraLookAtOffset = new Vector3(0, 1.48f, 0);
		[HideInInspector]
		public Vector3 cameraLookAtExtraOffset = Vector3.zero;
		[HideInInspector]
		public int cameraFOV = 60;
		
		protected Transform mainFocus;
		protected Transform mainFocusNormal;
		protected Transform mainFocusShooting;
		
		protected Vector3 focusOffset = Vector3.zero;
		
		private bool enableSpecialCamera;
		
		private float distToGround;
		
		[HideInInspector]
		public bool alive = true;
		
		protected bool lightSirenEnabled;
		
		public InteractionType interactionType;
		
		public GameObject icon;
		
		protected override void AwakeExtended(){
			frontalCameraTransform=BasicFunctions.GetTransformInChildsByName(transform, "frontalCameraTransform");
			interiorCameraTransform=BasicFunctions.GetTransformInChildsByName(transform, "interiorCameraTransform");
			wheelCameraTransform=BasicFunctions.GetTransformInChildsByName(transform, "wheelCameraTransform");
			inverseFrontalCameraTransform=BasicFunctions.GetTransformInChildsByName(transform, "inverseFrontalCameraTransform");
			mainFocus=BasicFunctions.GetTransformInChildsByName(transform, "mainFocus");
			mainFocusNormal=BasicFunctions.GetTransformInChildsByName(transform, "mainFocusNormal");
			mainFocusShooting=BasicFunctions.GetTransformInChildsByName(transform, "mainFocusShooting");
			
			// Half the collider's height, used by IsGrounded. A Collider must be on the object, or
			// reading bounds fails.
			distToGround = GetComponent<Collider>().bounds.extents.y;
		}
		
		/// <summary>
		/// By default the exit point is 2.5 units to the object's left and 0.5 below it; subclasses
		/// may move it.
		/// </summary>
		public virtual Vector3 GetBasicLeavingPosition () {
			return transform.position - 2.5f*transform.right - 0.5f*Vector3.up;
		}
		
		public virtual bool Swimming{
			get{
				return false;
			}
		}
		
		public bool LightSirenEnabled{
			get{
				return lightSirenEnabled;
			}
			
			set{
				lightSirenEnabled = value;
			}
		}
		
		public virtual bool LightSiren{
			get{
				return false;
			}
		}
		
		public virtual bool WeCanLeaveIt(){
			return true;
		}
		
		public bool IsGrounded() {
			// Casts down from the pivot for half the height plus 0.1, so when the pivot is
			// centred, ground counts only if it lies within 0.1 of the collider's bottom.
			return Physics.Raycast(transform.position, -Vector3.up, distToGround + 0.1f);
		}
		
		/// <summary>
		/// blastableObj has no case, so it falls through to people, the same as pedestrian.
		/// </summary>
		public cControlType GetControlType(){
			switch(controllableType){
				case cControllableType.pedestrian:
					return cControlType.people;
				case cControllableType.car:
				case cControllableType.motorcycle:
				case cControllableType.sportsCar:
					return cControlType.earth;
				case cControllableType.plane:
				case cControllableType.helicopter:
					return cControlType.air;
				case cControllableType.boat:
					return cControlType.sea;
				case cControllableType.animal:
					return cControlType.animal;
				case cControllableType.cycle:
					return cControlType.cycle;
			}
			
			return cControlType.people;
		}
		
		public Transform FrontalCameraTransform{
			get{
				return frontalCameraTransform;
			}
		}
		
		public Transform InteriorCameraTransform{
			get{
				return interiorCameraTransform;
			}
		}
		
		public Transform WheelCameraTransform{
			get{
				return wheelCameraTransform;
			}
		}
		
		public Transform InverseFrontalCameraTransform{
			get{
				return inverseFrontalCameraTransform;
			}
		}
		
		public bool GetAlive(){
			return alive;
		}
		
		public bool EnableSpecialCamera{
			get{
				return enableSpecialCamera;
			}
			
			set{
				enableSpecialCamera = value;
			}
		}
		
		public virtual bool GetHasNitro(){
			return false;
		}
		
		public virtual void CheckActivation(){
			
		}
		
		public virtual bool GetArmed(){
			return false;
		}
		
		public virtual bool GetCrossHairEnabled(){
			return false;
		}
		
		/// <summary>
		/// Both focus getters fall back to the object's own transform when the named child is
		/// missing.
		/// </summary>
		public Transform GetMainFocus(){
			if(mainFocus){
				return mainFocus;
			}
			
			return transform;
		}
		
		public Transform GetCameraFollowFocus(){
			if(mainFocusNormal){
				return mainFocusNormal;
			}
			
			return transform;
		}
		
		protected virtual void UpdateInteraction(){
			
		}
		
		/// <summary>
		/// By default only cars, helicopters, boats and blastable objects deactivate on damage;
		/// other types ignore it.
		/// </summary>
		public virtual void DisableOnDamage(){
			switch(controllableType){
				case cControllableType.car:
				case cControllableType.helicopter:
				case cControllableType.boat:
				case cControllableType.blastableObj:
					gameObject.SetActive(false);
					break;
			}
		}
	}
}

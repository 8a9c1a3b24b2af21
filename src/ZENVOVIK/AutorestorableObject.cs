/*
 * Keeps a prop frozen until a vehicle hits it, then lets it tumble. It snaps the prop back to its
 * starting pose and freezes it again once the main character is at least
 * MainDefines.AUTORESTORABLE_OBJECTS_ACTIVATION_DISTANCE away. The MainDefines switch turns all of
 * this off.
 */
using UnityEngine;

namespace ZENVOVIK {
	public class AutorestorableObject : MonoBehaviour {
		
		private Vector3 basePosition;
		private Quaternion baseRotation;
		
		private Rigidbody mainRigidbody;
		
		void Start () {
			basePosition = transform.position;
			baseRotation = transform.rotation;
			
			mainRigidbody = this.gameObject.GetComponent<Rigidbody>();
			mainRigidbody.isKinematic = true;
			
			if(!MainDefines.AUTORESTORABLE_OBJECTS_ALLOWED) {
				this.enabled = false;
			}
		}
		
		void OnCollisionEnter(Collision col) {
			// The flag is checked again here because Unity still delivers collision messages to a
			// disabled component.
			if(MainDefines.AUTORESTORABLE_OBJECTS_ALLOWED) {
				GenericVehicle gv = BasicFunctions.GetParentGenericVehicle (col.transform);

				if (gv) {
					mainRigidbody.isKinematic = false;
				}
			}
		}

		void Update () {
			// Only a prop knocked loose is tracked; a frozen one skips the distance check.
			if(!mainRigidbody.isKinematic) {
				float d = Vector3.Distance (MainManager.MAIN_MANAGER.mainCharacter.transform.position, transform.position);
				if(d>=MainDefines.AUTORESTORABLE_OBJECTS_ACTIVATION_DISTANCE) {
					transform.position = basePosition;
					transform.rotation = baseRotation;
					mainRigidbody.isKinematic = true;
				}
			}
		}
	}
}

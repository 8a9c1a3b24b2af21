/*
 * Throws a grenade along a 30-degree arc toward the point under the screen centre, then returns it
 * to its holder once it has exploded. Awake records the parent and local pose, and Shoot detaches
 * the grenade and gives it a launch velocity from GetForce. The shared HeavyWeapon timers and
 * collisions end in DisableWeapon, which hides the grenade and puts it back where Awake found it.
 */
using UnityEngine;

namespace ZENVOVIK {
	public class Grenade : HeavyWeapon {
		Transform m_Parent;
		Vector3 m_InitialLocalPosition;
		Quaternion m_InitialLocalRotation;

		protected override void Awake () {
			base.Awake ();
			m_Parent = transform.parent;
			m_InitialLocalPosition = transform.localPosition;
			m_InitialLocalRotation = transform.localRotation;
		}

		void OnEnable () {
			// Clears timers left over from the last throw, so an earlier DisableWeapon or
			// EnableCollider call cannot fire on the re-enabled grenade.
			CancelInvoke ();
			timeBetweenShoots = 1f;
            m_IsDisabled = false;
		}

		void OnDisable () {
			GetComponent<Collider> ().enabled = false;
			m_RigidBody.useGravity = false;
			m_RigidBody.isKinematic = true;
		}

		public override void ShootNow () {
            Ray ray = Camera.main.ScreenPointToRay(new Vector2(0.5f * Screen.width, 0.5f * Screen.height));

            RaycastHit hit;
			if (Physics.Raycast (ray, out hit)) {
				Vector3 entityPosition = MainManager.MAIN_MANAGER.mainCharacter.transform.position;

				// Hits farther than 100 units from the main character are replaced by a point 50
				// units ahead of it along the camera view; a ray that hits nothing throws nothing.
				if (Vector3.Distance (entityPosition, hit.point) <= 100f) {
					Shoot (hit.point);
				} 
				else {
					Vector3 targetPosition = entityPosition + Camera.main.transform.forward*50f;
                    Shoot (targetPosition);
				}
			}
		}

		protected override void Shoot (Vector3 targetPosition){
			base.Shoot (targetPosition);
			transform.parent = null;
			m_RigidBody.isKinematic = false;
			m_RigidBody.useGravity = true;
			m_RigidBody.velocity = GetForce (targetPosition);
			timeBetweenShoots = m_DestroyTime + 1f;
		}

		/// <summary>
		/// Speed comes from v = sqrt(d·g / sin 2θ) with θ fixed at 30°, applied along a direction
		/// raised 30° above horizontal, and target height is folded into d as disY / tan 30°, with d
		/// kept from going below 0 for a target steeply below.
		/// Example: a level target 10 units away with g 9.81 gives sqrt(10·9.81/0.866) ≈ 10.6.
		/// </summary>
		protected override Vector3 GetForce (Vector3 targetPosition) {
			float angleInDegrees = 30f;
			Vector3 dis = targetPosition - transform.position;
			float disY = dis.y;
			dis.y = 0;
			float disXZ = dis.magnitude;
			float angle = angleInDegrees*Mathf.Deg2Rad;
			dis.y = disXZ*Mathf.Tan (angle);
			disXZ = Mathf.Max (disXZ + disY/Mathf.Tan (angle), 0f);
			float vXZ = Mathf.Sqrt (disXZ*Physics.gravity.magnitude/Mathf.Sin (2*angle));
			return vXZ*dis.normalized;
		}

		protected override void DisableWeapon () {
			// m_IsDisabled makes this run once per throw, whichever of the collision or the timed
			// Invoke comes first.
			if(!m_IsDisabled) {
				base.DisableWeapon ();
				this.gameObject.SetActive (false);

				transform.SetParent (m_Parent);
				transform.localPosition = m_InitialLocalPosition;
				transform.localRotation = m_InitialLocalRotation;
			}
		}
	}
}

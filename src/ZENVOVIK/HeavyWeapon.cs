/*
 * Base class for thrown explosive weapons. Shoot arms two timers: one turns the collider on after
 * 0.2 s, and the other ends the shot after m_DestroyTime, though any collision ends it early.
 * Ending the shot spawns the explosion effect at the weapon's position and calls DisableOnDamage
 * on every GenericControllable within m_ExplosionRadius.
 */
using UnityEngine;

namespace ZENVOVIK {
	public class HeavyWeapon : GenericWeapon {

		protected Rigidbody m_RigidBody;
		protected TrailRenderer m_TrailRenderer;

        protected bool m_IsDisabled;

		[SerializeField] protected float m_ExplosionRadius;
		[SerializeField] protected float m_DestroyTime;
		[SerializeField] protected Transform m_Explosion;


		protected virtual void Awake () {
			m_RigidBody = GetComponent<Rigidbody> ();
			m_TrailRenderer = GetComponent<TrailRenderer> ();
		}

	
		protected virtual void Shoot (Vector3 targetPosition) {
            Debug.Log(transform.name + "  Shoot : " + targetPosition);
            this.Invoke ("DisableWeapon", m_DestroyTime);
			this.Invoke ("EnableCollider", 0.2f);
			m_TrailRenderer.enabled = true;
			inUse = false;
		}

	
		/// <summary>
		/// The base returns the target unchanged; subclasses turn it into a launch velocity.
		/// </summary>
		protected virtual Vector3 GetForce (Vector3 targetPosition) {
			return targetPosition;
		}

	
		/// <summary>
		/// m_IsDisabled is set only after DisableWeapon returns, so a subclass that checks it sees
		/// false during this call.
		/// </summary>
		protected void OnCollisionEnter (Collision collision) {
			Debug.Log ("hit : " + transform.name + "  " + collision.transform.name);
			DisableWeapon ();
            m_IsDisabled = true;
        }

		protected virtual void DisableWeapon () {
			m_Explosion.Spawn (transform.position);
            Collider[] col = Physics.OverlapSphere(transform.position, m_ExplosionRadius);
			foreach (Collider hit in col) {
                Debug.Log("Die : " + transform.name + "  " + hit.name + "  " + hit.transform.root.name);
                // The collider's own object is tried first, then its hierarchy root, so a hit on
                // any child part still reaches the owner; an owner found through several colliders
                // is damaged once per collider.
                if (hit.GetComponent<GenericControllable> ()) {
					hit.GetComponent<GenericControllable> ().DisableOnDamage ();
				} 
				else if (hit.transform.root.GetComponent<GenericControllable> ()) {
					hit.transform.root.GetComponent<GenericControllable> ().DisableOnDamage ();
				}
			}
			m_TrailRenderer.enabled = false;
		}

		protected virtual void EnableCollider() {
			GetComponent<Collider>().enabled = true;
		}
	}
}

/*
 * The bazooka's missile. ShootNow sends it straight ahead (its forward, as WeaponManager placed it
 * at the launch zone) at m_Speed; a hit or m_DestroyTime ends the flight with the HeavyWeapon
 * explosion, then it hides. WeaponManager.canShootBazooka stays false while it flies.
 */
using UnityEngine;

namespace ZENVOVIK
{
    public class BazookaMissile : HeavyWeapon
    {
        [SerializeField]
        private float m_Speed = 40f;

        public override void ShootNow()
        {
            CancelInvoke();
            m_IsDisabled = false;
            GetComponent<Collider>().enabled = false;
            WeaponManager.WEAPON_MANAGER.canShootBazooka = false;

            Vector3 target = transform.position + transform.forward;
            Shoot(target);
            m_RigidBody.isKinematic = false;
            m_RigidBody.useGravity = false;
            m_RigidBody.velocity = GetForce(target);
        }

        protected override Vector3 GetForce(Vector3 targetPosition)
        {
            return m_Speed * (targetPosition - transform.position).normalized;
        }

        // Runs once per flight, whichever of the hit or the timer comes first.
        protected override void DisableWeapon()
        {
            if (!m_IsDisabled)
            {
                m_IsDisabled = true;
                CancelInvoke();
                base.DisableWeapon();
                m_RigidBody.velocity = Vector3.zero;
                m_RigidBody.isKinematic = true;
                GetComponent<Collider>().enabled = false;
                gameObject.SetActive(false);
                WeaponManager.WEAPON_MANAGER.canShootBazooka = true;
            }
        }
    }
}

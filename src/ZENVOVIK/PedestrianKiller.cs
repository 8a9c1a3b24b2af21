/*
 * Deals damage to a Pedestrian it touches: bullets, fists and feet, car bodies, the crocodile's
 * bite. Hits go through Pedestrian.Hit; as Hit lowers life only for AI, the hero's life is lowered
 * here first and the damage vignette shown, so the hero can die.
 */
using UnityEngine;

namespace ZENVOVIK
{
    public class PedestrianKiller : MonoBehaviour
    {
        public float damage = 100f;
        public float speed;
        // Above 1, each hit deals a random amount between damage / damageRandomSplitter and damage.
        public float damageRandomSplitter;
        public GameObject killer;
        public bool weAreABullet;
        // An AI's killer (or a bullet fired by an AI) hurts only the hero.
        public bool weAreAI;
        public bool handWeapon;
        public bool freeCashGivers = true;
        public bool showBlood = true;
        public bool hidePedestrianOnDiying;
        public Vector3 bulletDirection;
        public Pedestrian LastKilledPedestrian;

        void OnTriggerEnter(Collider col)
        {
            HitPedestrian(col);
        }

        void OnCollisionEnter(Collision col)
        {
            HitPedestrian(col.collider);
        }

        void HitPedestrian(Collider col)
        {
            Pedestrian target = FindInParents<Pedestrian>(col.transform);
            if (!target || !target.GetAlive() || IsOwnSide(target))
            {
                return;
            }

            float dealt = damage;
            if (damageRandomSplitter > 1f)
            {
                dealt = Random.Range(damage / damageRandomSplitter, damage);
            }

            if (!target.weAreAI && Mathf.Abs(speed) >= 2f)
            {
                target.life -= dealt / target.resistance;
                UIManager.Instance.BloodController.ShowBlood();
            }

            target.Hit(transform.position, speed, dealt, freeCashGivers, showBlood, hidePedestrianOnDiying, col.name);

            if (!target.GetAlive())
            {
                LastKilledPedestrian = target;
            }
        }

        // The attacker itself, whoever rides inside it, and (for AI attackers) other AI are spared.
        bool IsOwnSide(Pedestrian target)
        {
            GenericControllable owner = FindInParents<GenericControllable>(transform);
            if (owner && IsInside(target.transform, owner.transform))
            {
                return true;
            }

            Pedestrian shooter = killer ? killer.GetComponent<Pedestrian>() : null;
            if (killer && (target.gameObject == killer || IsInside(target.transform, killer.transform)))
            {
                return true;
            }

            bool aiAttacker = weAreAI || (shooter && shooter.weAreAI);
            return aiAttacker && target.weAreAI;
        }

        static bool IsInside(Transform t, Transform root)
        {
            for (; t; t = t.parent)
            {
                if (t == root)
                {
                    return true;
                }
            }
            return false;
        }

        static T FindInParents<T>(Transform t) where T : Component
        {
            for (; t; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found)
                {
                    return found;
                }
            }
            return null;
        }
    }
}

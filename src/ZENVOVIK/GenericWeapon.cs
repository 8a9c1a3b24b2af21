/*
 * Holds a weapon's tunable stats and its unlock and in-use flags. Start caches the child named
 * weaponLaunchZone, which GetActualWeaponLaunchZone returns; that is null before Start or if the
 * child is absent. ShootNow is empty here, for subclasses to override.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class GenericWeapon : MonoBehaviour
	{
		public string gunName;
		public Sprite gunSprite;
	    public bool isUnlocked = false;
		public bool inUse = false;
		private Transform weaponLaunchZone;
	    public WeaponType type;

	    public float dispersionFactor = 1;
		public float timeBetweenShoots = 0.1f;
	    public float accuracy = 75;
	    public float damage = 25;
	    public float numberOfBullesPerShoot = 25;
	    public float actualBullets = 32;
	    public float maxBullets = 128;
	    public int price = 100;

	    void Start ()
		{
			weaponLaunchZone = BasicFunctions.GetTransformInChildsByName (transform, "weaponLaunchZone");
		}

		public Transform GetActualWeaponLaunchZone ()
		{
			return weaponLaunchZone;
		}

		public virtual void ShootNow ()
		{
			
		}
	}
}

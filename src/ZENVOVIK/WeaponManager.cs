/*
 * Pools weapon effects and projectiles and fires them for any shooter. Start creates nine muzzle
 * lights, forty physical bullets under a PHY_BULLETS container, and one bazooka missile in that
 * same container, so the bullets must be created first. ShootNewPhyBullet dispatches on weapon
 * type and takes pooled objects round-robin. Update shows each light only while its countdown is
 * above zero.
 */
using ZENVOVIK;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVOVIK
{
    public class WeaponManager : MonoBehaviour
    {
        public static WeaponManager WEAPON_MANAGER = null;

        public GameObject genericBullet = null;

        public GameObject weaponsPrefab;

        public GameObject shootLightPrefab;

        public GameObject ManualWeaponPrefab = null;
        public BazookaMissile bazookaMissile;

        public Image gunImage;
        public Sprite handSprite;

        /// <summary>
        /// Next pool slots to use; each wraps to 0 at the end of its list.
        /// </summary>
        int actualPhyBulletIndex = 0;
        int actualShootLighttIndex = 0;

        List<GenericPhyBullet> phyBulletList = new List<GenericPhyBullet>();
        List<float> shootLightCounterList = new List<float>();
        List<GameObject> shootLightList = new List<GameObject>();

        /// <summary>
        /// The single pooled missile; each bazooka shot repositions and relaunches this same
        /// object.
        /// </summary>
        BazookaMissile m_BazookaMissile;

        public bool canShootBazooka = true;

        void Awake()
        {
            WEAPON_MANAGER = this;
        }

        void Start()
        {
            ConfigSaver.LoadIfNotExists();

            CreateShootLights();

            CreatePhyBullets();

            CreateBazookaMissiles();
        }

        void CreateShootLights()
        {
            for (int i = 0; i < 9; i++)
            {
                GameObject spawned = Instantiate(shootLightPrefab) as GameObject;
                spawned.gameObject.SetActive(false);
                shootLightList.Add(spawned);
                shootLightCounterList.Add(0);
            }
        }

        void CreatePhyBullets()
        {
            GameObject container = BasicFunctions.CreateContainerIfNotExists("PHY_BULLETS");
            for (int i = 0; i < 40; i++)
            {
                GenericPhyBullet spawned = Instantiate(genericBullet).GetComponent<GenericPhyBullet>();
                spawned.transform.parent = container.transform;
                spawned.gameObject.SetActive(false);
                phyBulletList.Add(spawned);
            }
        }

        void CreateBazookaMissiles()
        {
            // Relies on the container created by CreatePhyBullets, which Start calls just before
            // this.
            GameObject container = GameObject.Find("PHY_BULLETS");
            m_BazookaMissile = Instantiate(bazookaMissile);
            m_BazookaMissile.transform.parent = container.transform;
            m_BazookaMissile.gameObject.SetActive(false);
        }

        void ShowShootLight(GenericWeapon weapon)
        {
            // The light stays visible for 0.1 seconds and follows the launch zone as its child.
            // With nine lights, the tenth shot reuses the first.
            shootLightCounterList[actualShootLighttIndex] = 0.1f;
            shootLightList[actualShootLighttIndex].transform.position = weapon.GetActualWeaponLaunchZone().transform.position;
            shootLightList[actualShootLighttIndex].transform.rotation = weapon.GetActualWeaponLaunchZone().transform.rotation;
            shootLightList[actualShootLighttIndex].transform.parent = weapon.GetActualWeaponLaunchZone().transform;
            shootLightList[actualShootLighttIndex].gameObject.SetActive(true);

            actualShootLighttIndex++;
            if (actualShootLighttIndex >= shootLightList.Count)
            {
                actualShootLighttIndex = 0;
            }
        }

        public void ShootNewPhyBullet(bool AIShoot, GenericControllable shooter, GenericWeapon weapon, string zone)
        {

            switch (weapon.type)
            {
                case WeaponType.Rifle:

                    ShowShootLight(weapon);

                    // Each bullet takes the next pool slot, so with 40 slots the 41st bullet
                    // reuses the first, even if it is still flying. A destroyed slot is logged
                    // instead of fired, but the index still advances.
                    for (int i = 0; i < weapon.numberOfBullesPerShoot; i++)
                    {
                        GenericPhyBullet bullet = phyBulletList[actualPhyBulletIndex];
                        if (bullet && bullet.gameObject)
                        {
                            // The weapon sound is started once for each bullet fired.
                            weapon.GetComponent<AudioSource>().Play();
                            bullet.gameObject.SetActive(true);
                            bullet.Shoot(AIShoot, shooter.gameObject, weapon, 4.0f);
                        }
                        else
                        {
                            MonoBehaviour.print("NOTE -> phy bullet already destroyed -> actualPhyBulletIndex: " + actualPhyBulletIndex);
                        }

                        actualPhyBulletIndex++;
                        if (actualPhyBulletIndex >= phyBulletList.Count)
                        {
                            actualPhyBulletIndex = 0;
                        }
                    }
                    break;

                case WeaponType.Grenade:

                    break;

                case WeaponType.Bazooka:
                    canShootBazooka = true;
                    weapon.GetComponent<AudioSource>().Play();
                    m_BazookaMissile.transform.position = weapon.GetActualWeaponLaunchZone().position;
                    m_BazookaMissile.transform.rotation = weapon.GetActualWeaponLaunchZone().rotation;
                    m_BazookaMissile.gameObject.SetActive(true);
                    m_BazookaMissile.ShootNow();
                    break;
            }
        }

        /// <summary>
        /// A fixed spread value that does not depend on the weapon.
        /// </summary>
        public float GetActualWeaponDispersion()
        {
            return 0.05f;
        }

        void Update()
        {
            for (int i = 0; i < shootLightList.Count; i++)
            {
                // The counter keeps dropping below zero after the light turns off; only its sign
                // matters until ShowShootLight sets it again.
                shootLightList[i].gameObject.SetActive(shootLightCounterList[i] > 0);

                shootLightCounterList[i] -= Time.deltaTime;
            }
        }
    }
}

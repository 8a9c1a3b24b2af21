/*
 * Spawns the player pedestrian and keeps a pool of reusable pedestrians that are lent to spawners
 * near the main character. Awake creates the player at a random spawn point. Start disables every
 * spawner, creates one inactive pedestrian per prefab under a container, and schedules
 * UpdatePosition every three seconds. UpdatePosition lends free pedestrians to nearby spawners and
 * takes them back from distant ones, using LinkedSpawner and linkedPedestrian as a two-way link.
 * The class also supplies random scream clips by visual type.
 */
using System.Collections.Generic;
using UnityEngine;
using ZENVOVIK;

namespace ZENVOVIK
{
    public class PedestrianManager : MonoBehaviour
    {
        public static PedestrianManager PEDESTRIAN_MANAGER = null;

        [SerializeField]
        Pedestrian[] m_PlayerPed;
        [SerializeField]
        Transform[]  m_PlayerSpawnPoint;

        public List<Pedestrian> pedestrianPrefabList = new List<Pedestrian>();

        List<Pedestrian> pedestrianList = new List<Pedestrian>();

        public List<AudioClip> maleScreamAudioList = new List<AudioClip>();
        public List<AudioClip> femaleScreamAudioList = new List<AudioClip>();

        List<PedestrianSpawner> spawnerList = new List<PedestrianSpawner>();
        public static int KILLED_PEOPLE_SINCE_LAST_RESTART = 0;

        void Awake()
        {
            PEDESTRIAN_MANAGER = this;

            // The first entry of m_PlayerPed is always used, because playerIndex is 1 and the
            // array is read at playerIndex - 1.
            int playerIndex = 1;
            int playerSpawnPoint = Random.Range(0, m_PlayerSpawnPoint.Length);

            Pedestrian spawnedPlayerPed =  Instantiate(m_PlayerPed[playerIndex - 1],
                m_PlayerSpawnPoint[playerSpawnPoint].position, m_PlayerSpawnPoint[playerSpawnPoint].rotation);

            spawnedPlayerPed.transform.name = "MainPedestrian";
        }

        void Start()
        {
            // Runs at once and then every three seconds, not every frame.
            InvokeRepeating("UpdatePosition", 0.0f, 3.0f);

            PedestrianSpawner[] pedestrianSpawnerList = FindObjectsOfType<PedestrianSpawner>();
            foreach (PedestrianSpawner spawner in pedestrianSpawnerList)
            {
                // Spawners only serve as markers: they are turned off and kept in spawnerList.
                spawner.gameObject.SetActive(false);
                spawnerList.Add(spawner);
            }

            //container for objects
            GameObject container = BasicFunctions.CreateContainerIfNotExists("_PEDESTRIANS");

            //new nodes
            for (int i = 0; i < pedestrianPrefabList.Count; i++)
            {
                GameObject go = Instantiate(pedestrianPrefabList[i].gameObject);
                go.transform.parent = container.transform;

                Pedestrian pedestrian = go.GetComponent<Pedestrian>();
                // Each pooled pedestrian is loaded at a far-away position and left inactive until
                // a spawner claims it.
                pedestrian.Load(BasicDefines.TOO_FAR_POSITION);

                pedestrian.gameObject.SetActive(false);
                pedestrian.gameObject.name = pedestrianPrefabList[i].gameObject.name;

                pedestrianList.Add(pedestrian.GetComponent<Pedestrian>());
            }
        }

        /// <summary>
        /// Returns null for visual types other than the four handled. The integer Random.Range
        /// excludes its upper bound, so every clip in the list can be chosen.
        /// </summary>
        public AudioClip GetRandomScreamAudio(Pedestrian.cVisualType visualType)
        {
            AudioClip audio = null;

            switch (visualType)
            {
                case Pedestrian.cVisualType.male:
                case Pedestrian.cVisualType.danceBarMale:
                    audio = maleScreamAudioList[Random.Range(0, maleScreamAudioList.Count)]; break;
                case Pedestrian.cVisualType.female:
                case Pedestrian.cVisualType.danceBarFemale:
                    audio = femaleScreamAudioList[Random.Range(0, femaleScreamAudioList.Count)]; break;
            }

            return audio;
        }

        Pedestrian GetFreePedestrian()
        {
            // A roll of 0 to 99 below 50 scans from the end of the pool, so about half the picks
            // favour the last free pedestrians. Null means every pooled pedestrian is already
            // linked.
            if (Random.Range(0, 100) < 50)
            {
                for (int i = pedestrianList.Count - 1; i >= 0; i--)
                {
                    if (!pedestrianList[i].LinkedSpawner) return pedestrianList[i];
                }
            }
            else
            {
                for (int i = 0; i < pedestrianList.Count; i++)
                {
                    if (!pedestrianList[i].LinkedSpawner) return pedestrianList[i];
                }
            }

            return null;
        }

        void UpdatePosition()
        {
            for(int i = 0; i < spawnerList.Count; i++)
            {
                Vector3 v = spawnerList[i].transform.position;
                // Distance is measured horizontally by giving the spawner the character's height,
                // so height differences are ignored.
                v.y = MainManager.MAIN_MANAGER.mainCharacter.transform.position.y;
                float distance = Vector3.Distance(MainManager.MAIN_MANAGER.mainCharacter.transform.position, v);
                // Beyond 40 units, the linked pedestrian is hidden and both links are cleared,
                // which returns it to the pool.
                if (distance > 40.0f)
                {
                    if (spawnerList[i].linkedPedestrian)
                    {
                        spawnerList[i].linkedPedestrian.gameObject.SetActive(false);
                        spawnerList[i].linkedPedestrian.LinkedSpawner = null;
                        spawnerList[i].linkedPedestrian = null;
                    }
                }
                else
                {
                    if (!spawnerList[i].linkedPedestrian)
                    {
                        // A spawner within range and without a pedestrian takes a free one, shows
                        // it and revives it at the spawner's position. If the pool is exhausted,
                        // it tries again on a later call.
                        spawnerList[i].linkedPedestrian = GetFreePedestrian();
                        if (spawnerList[i].linkedPedestrian)
                        {
                            spawnerList[i].linkedPedestrian.LinkedSpawner = spawnerList[i];
                            spawnerList[i].linkedPedestrian.gameObject.SetActive(true);
                            spawnerList[i].linkedPedestrian.Resurrect(spawnerList[i].transform.position);
                        }
                    }
                }
            }
        }
    }
}

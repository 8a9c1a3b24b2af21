/*
 * Keeps every registered vehicle in a static list, spreads their activation checks over time, and
 * updates the traffic containers every physics step. Start builds two traffic containers from the
 * impostor prefabs and creates one inactive instance per real vehicle prefab, marking its AIDriver
 * as the player's car.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZENVOVIK
{
    public class VehicleManager : MonoBehaviour
    {
        public static VehicleManager VEHICLE_MANAGER = null;

        public List<GameObject> impostorVehiclePrefabList = new List<GameObject>();
        public List<GameObject> realVehiclePrefabList = new List<GameObject>();

        bool firstTime = true;
        int actualCarCheck = 0;
        /// <summary>
        /// Batch size, meaning how many vehicles are checked per update slot.
        /// </summary>
        int jumpBetweenCarChecks = 20;

        float timeBetweenCarChecks = 0;

        List<GameObject> realVehicleList = new List<GameObject>();

        void Start()
        {
            VEHICLE_MANAGER = this;

            trafficContainerList.Add(new TrafficContainer("_CAR_SPAWNER_1", impostorVehiclePrefabList, false));
            trafficContainerList.Add(new TrafficContainer("_CAR_SPAWNER_2", impostorVehiclePrefabList, true));

            for (int i = 0; i < realVehiclePrefabList.Count; i++)
            {
                GameObject spawnedObj = Instantiate(realVehiclePrefabList[i]);
                spawnedObj.SetActive(false);
                realVehicleList.Add(spawnedObj);

                spawnedObj.GetComponent<AIDriver>().isPlayerCar = true;
            }
        }

        public GameObject GetRealRealVehicleByIndex(int index)
        {
            return realVehicleList[index];
        }

        /// <summary>
        /// Filled through AddCar and emptied in OnDestroy, so its entries do not outlive this
        /// manager.
        /// </summary>
        public static List<GenericVehicle> VehicleList = new List<GenericVehicle>();

        /// <summary>
        /// Returns the first vehicle in the list that reports the main pedestrian near, or null.
        /// </summary>
        public GenericVehicle GetVehicleNearMainPedestrian()
        {
            for (int i = 0; i < VehicleList.Count; i++)
            {
                if (VehicleList[i].GetMainPedestrianNear()) return VehicleList[i];
            }
            return null;
        }

        void OnDestroy()
        {
            VehicleList.Clear();
        }

        public static void AddCar(GenericVehicle car)
        {
            VehicleList.Add(car);
        }

        void Update()
        {
            // Every 0.1 seconds one batch of 20 indexes is checked. The first pass checks the
            // whole list but still advances the counter. With 45 vehicles, the next batches cover
            // 20–39 and then 40–59, where only 40–44 exist. The counter then resets to 0 because
            // 60 exceeds 45.
            if (timeBetweenCarChecks <= 0)
            {
                timeBetweenCarChecks = 0.1f;

                int minIndexToUpdateBehaviour = actualCarCheck * jumpBetweenCarChecks;
                int maxIndexToUpdateBehaviour = (actualCarCheck + 1) * jumpBetweenCarChecks;
                if (firstTime)
                {
                    firstTime = false;
                    minIndexToUpdateBehaviour = 0;
                    maxIndexToUpdateBehaviour = VehicleList.Count;
                }
                for (int i = minIndexToUpdateBehaviour; i < maxIndexToUpdateBehaviour; i++)
                {
                    if (VehicleList.Count > i)
                    {
                        VehicleList[i].CheckActivation();
                    }
                }
                actualCarCheck++;
                if ((actualCarCheck * jumpBetweenCarChecks) > VehicleList.Count)
                {
                    actualCarCheck = 0;
                }
            }

            timeBetweenCarChecks -= Time.deltaTime;
        }
       
        public List<TrafficContainer> trafficContainerList = new List<TrafficContainer>();

        void FixedUpdate()
        {
            for (int i = 0; i < trafficContainerList.Count; i++)
            {
                trafficContainerList[i].UpdateCarPositions();
            }
        }
    }
}

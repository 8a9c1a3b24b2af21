/*
 * One traffic lane: impostor cars driven round a closed route, the children (waypoints, in order)
 * of the scene object named containerName; reverse true drives it in reverse order. One car per
 * prefab (at most one per waypoint), spaced evenly. Cars taken over by a real car or switched off
 * (blown up) are left where they are.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZENVOVIK
{
    public class TrafficContainer
    {
        const float CAR_SPEED = 10f;

        private List<Vector3> route = new List<Vector3>();
        private List<GenericVehicle> cars = new List<GenericVehicle>();
        private float routeLength;
        private float stopTimer;

        public TrafficContainer(string containerName, List<GameObject> impostorPrefabs, bool reverse)
        {
            foreach (Transform waypoint in GameObject.Find(containerName).transform)
            {
                route.Add(waypoint.position);
            }
            if (reverse)
            {
                route.Reverse();
            }
            if (route.Count < 2)
            {
                return;
            }

            for (int i = 0; i < route.Count; i++)
            {
                routeLength += SegmentLength(i);
            }

            int carCount = Mathf.Min(impostorPrefabs.Count, route.Count);
            for (int i = 0; i < carCount; i++)
            {
                GenericVehicle car = Object.Instantiate(impostorPrefabs[i]).GetComponent<GenericVehicle>();
                car.TrafficContainer = this;
                car.SplineCounter = routeLength * i / carCount;
                PlaceOnRoute(car);
                cars.Add(car);
            }
        }

        // Called every fixed step: moves the cars on, unless the lane is stopped.
        public void UpdateCarPositions()
        {
            if (stopTimer > 0f)
            {
                stopTimer -= Time.fixedDeltaTime;
                return;
            }

            foreach (GenericVehicle car in cars)
            {
                if (car && !car.ReplacedByReal && car.gameObject.activeSelf)
                {
                    car.SplineCounter = (car.SplineCounter + CAR_SPEED * Time.fixedDeltaTime) % routeLength;
                    PlaceOnRoute(car);
                }
            }
        }

        // Holds every car of this lane for the given seconds (a later, longer call extends it).
        public void Stop(float seconds)
        {
            stopTimer = Mathf.Max(stopTimer, seconds);
        }

        void PlaceOnRoute(GenericVehicle car)
        {
            float distance = car.SplineCounter;
            int i = 0;
            while (i < route.Count - 1 && distance > SegmentLength(i))
            {
                distance -= SegmentLength(i);
                i++;
            }

            Vector3 direction = (route[(i + 1) % route.Count] - route[i]).normalized;
            car.PreviousPosition = car.transform.position;
            car.RealPosition = route[i] + Mathf.Min(distance, SegmentLength(i)) * direction;
            car.RealRotation = direction != Vector3.zero ? Quaternion.LookRotation(direction) : car.transform.rotation;
            car.transform.position = car.RealPosition;
            car.transform.rotation = car.RealRotation;
        }

        float SegmentLength(int i)
        {
            return Vector3.Distance(route[i], route[(i + 1) % route.Count]);
        }
    }
}

/*
 * A traffic car: a cheap GenericVehicle moved by its TrafficContainer. When the hero takes it,
 * MainManager swaps it for VehicleManager's real car number realTrafficVehicleIndex and moves a
 * timer bomb planted on it (timerBomb) to that car.
 */
using UnityEngine;

namespace ZENVOVIK
{
    public class VehicleImpostor : GenericVehicle
    {
        public int realTrafficVehicleIndex;
        [HideInInspector]
        public TimerBomb timerBomb;

        protected override void AwakeExtended()
        {
            base.AwakeExtended();
            impostor = true;
        }
    }
}

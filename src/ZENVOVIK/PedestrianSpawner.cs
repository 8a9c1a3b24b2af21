/*
 * Spawn point for pooled AI pedestrians; PedestrianManager links one pedestrian to it at a time.
 */
using UnityEngine;

namespace ZENVOVIK
{
    public class PedestrianSpawner : MonoBehaviour
    {
        public Pedestrian linkedPedestrian;
    }
}

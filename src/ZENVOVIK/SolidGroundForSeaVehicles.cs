/*
 * Marks colliders that do not stop a driven sea vehicle (the crocodile) when it touches them.
 */
using UnityEngine;

namespace ZENVOVIK
{
    public class SolidGroundForSeaVehicles : MonoBehaviour
    {
    }
}

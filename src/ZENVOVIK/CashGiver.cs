/*
 * Marks the root of a cash pickup; its CashGiverBase child hides it when the hero collects it.
 */
using UnityEngine;

namespace ZENVOVIK
{
    public class CashGiver : MonoBehaviour
    {
    }
}

/*
 * Parking mission: enabling the object shows one random parking spot, and the working state
 * finishes once the player, in a vehicle, is within 10 units of an active spot horizontally.
 * Disabling the object hides every spot.
 */
using UnityEngine;

namespace ZENVOVIK
{
    public class GenericParkVehicle : GenericMission
    {
        [SerializeField]
        GameObject[] m_ParkingSpots;

        void OnEnable()
        {
            m_ParkingSpots[Random.Range(0, m_ParkingSpots.Length)].SetActive(true);
        }

        void OnDisable()
        {
            for (int i = 0; i < m_ParkingSpots.Length; i++)
            {
                m_ParkingSpots[i].SetActive(false);
            }
        }

        override protected void DoWorkingThings()
        {
            Vector3 playerPosition = MainManager.MAIN_MANAGER.mainCharacter.transform.position;
            // Heights are set to zero on both sides so that only horizontal distance counts.
            playerPosition.y = 0.0f;
            for (int i = 0; i < m_ParkingSpots.Length; i++)
            {
                Vector3 spotPosition = m_ParkingSpots[i].transform.position;
                spotPosition.y = 0.0f;
                if (m_ParkingSpots[i].activeSelf && MainManager.MAIN_MANAGER.mainCharacter is GenericVehicle && Vector3.Distance(spotPosition, playerPosition) <= 10.0f)
                {
                    Finish();
                }
            }
        }
    }
}

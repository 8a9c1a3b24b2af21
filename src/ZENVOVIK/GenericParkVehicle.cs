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
        }
    }
}

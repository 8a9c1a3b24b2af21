/*
 * The NPC driver models of a vehicle (m_DriverModels). A traffic car shows a random one from the
 * start; the player's twin of a traffic car shows driverIndex only when SpawnDriver is called.
 */
using UnityEngine;

namespace ZENVOVIK
{
    public class AIDriver : MonoBehaviour
    {
        public int driverIndex;
        [HideInInspector]
        public bool isPlayerCar;

        [SerializeField]
        private GameObject[] m_DriverModels;

        void Awake()
        {
            RemoveDriver();
        }

        void Start()
        {
            if (!isPlayerCar)
            {
                driverIndex = Random.Range(0, m_DriverModels.Length);
                SpawnDriver();
            }
        }

        public void SpawnDriver()
        {
            for (int i = 0; i < m_DriverModels.Length; i++)
            {
                m_DriverModels[i].SetActive(i == driverIndex);
            }
        }

        public void RemoveDriver()
        {
            for (int i = 0; i < m_DriverModels.Length; i++)
            {
                m_DriverModels[i].SetActive(false);
            }
        }
    }
}

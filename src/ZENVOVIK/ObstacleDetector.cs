/*
 * A trigger under a GenericVehicle that stops its traffic movement when something is in front. A
 * Player or StopVehicle collider stops the parent's TrafficContainer, refreshes its
 * pedestrian-near window and honks at random intervals. A main-character vehicle in the trigger
 * stops the parent only while it is getting closer, compared with the distance recorded on the
 * previous OnTriggerStay.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class ObstacleDetector : MonoBehaviour
	{
		private GenericVehicle parentGenericVehicle;
		private GenericVehicle lastDetectedVehicle;
		private float lastDetectedDistance;
		private AudioSource m_AudioSource;
		private float m_HonkTimer;
		private float m_HonkRandomTime;

		void Start()
		{
			parentGenericVehicle = transform.parent.GetComponent<GenericVehicle>();
			
			if(!parentGenericVehicle)
			{
				Debug.Log ("ERROR -> No parentGenericVehicle found in " + name);
				// Deactivating the object stops its callbacks, so later code can rely on the
				// parent being present.
				gameObject.SetActive (false);
			}

			m_AudioSource = GetComponent<AudioSource>();
		}

		void OnTriggerStay (Collider col)
		{
			if(col.tag == "Player" || col.tag == "StopVehicle")
			{	
				if(parentGenericVehicle.TrafficContainer != null)
				{
					parentGenericVehicle.TrafficContainer.Stop(2);
				}

				parentGenericVehicle.WarnThereIsAPedesitrianNear();

				// On first contact both values are 0, so it honks at once. Random.Range(15, 30) on
				// ints then gives a wait of 15 to 29 s of continued contact before the next honk.
				if (m_HonkTimer >= m_HonkRandomTime)
                {
					if (!m_AudioSource.isPlaying)
                    {
						m_AudioSource.Play();
                    }

					m_HonkTimer = 0;
					m_HonkRandomTime = Random.Range(15, 30);
				}
				else
                {
					m_HonkTimer += Time.deltaTime;
                }
			}
			else if(MainManager.MAIN_MANAGER && MainManager.MAIN_MANAGER.mainCharacter)
			{
				GenericVehicle gv = BasicFunctions.GetParentGenericVehicle(col.transform);
				
				if(gv)
				{
					if(gv.gameObject == MainManager.MAIN_MANAGER.mainCharacter.gameObject)
					{
						// The first sighting only records the vehicle, so distance comparison and
						// stopping start from the next call.
						if(lastDetectedVehicle && lastDetectedVehicle.gameObject == gv.gameObject)
						{
							float distanceWithMainCharacter = Vector3.Distance(transform.position, gv.gameObject.transform.position);

							if(distanceWithMainCharacter < lastDetectedDistance)
							{
								if(parentGenericVehicle.TrafficContainer != null)
								{
									parentGenericVehicle.TrafficContainer.Stop(1);
								}
							}

							lastDetectedDistance = distanceWithMainCharacter;
						}

						lastDetectedVehicle = gv;
					}
				}
			}
		}

        private void OnTriggerExit(Collider collider)
        {
            if(collider.CompareTag("Player"))
            {
				// Resetting both values makes the next Player contact honk immediately.
				m_HonkTimer = 0;
				m_HonkRandomTime = 0;
			}
        }
    }
}

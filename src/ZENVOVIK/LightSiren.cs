/*
 * Loops the siren audio and alternates the two child lights L1 and L2 while the siren is enabled.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class LightSiren : MonoBehaviour
	{
		private GameObject L1;
		private GameObject L2;
		private bool sirenEnabled = true;
		private AudioSource actualAudio;
		
		private float counter;

		void Start()
		{
			L1 = BasicFunctions.GetTransformInChildsByName (transform, "L1").gameObject;
			L2 = BasicFunctions.GetTransformInChildsByName (transform, "L2").gameObject;

			actualAudio = GetComponent<AudioSource>();
		}
		
		void Update ()
		{ 
			if(sirenEnabled)
			{
				// Restarting the clip when it ends makes it loop.
				if(!actualAudio.isPlaying)
				{
					actualAudio.Stop();
					actualAudio.Play();
				}
			}
			else
			{
				actualAudio.Stop();
			}

			// The counter advances 9 per second and wraps at 2, so each light stays on for 1/9 s
			// and a full flash cycle takes about 0.22 s.
			counter += 9 * Time.deltaTime;

			if(counter >= 2)
			{
				counter = 0;
			}

			bool l1Enabled = sirenEnabled && counter < 1;
			bool l2Enabled = sirenEnabled && counter >= 1;

			L1.SetActive(l1Enabled);
			L2.SetActive(l2Enabled);
		}
	}
}

/*
 * Drives two jet flame particle systems from the state given to SetState. Each frame, particle
 * size and speed ramp up while both enabled and action are true, and ramp down otherwise, within
 * fixed limits. The systems play while enabled and stop when not.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class JetPack : MonoBehaviour
	{
		private Transform BurnParticleLeft;
		private Transform BurnParticleRight;

		private bool burnEnabled = false;
		private bool burnAction;

		private AudioSource sound;

		private float targetPitch;
		private float damagePitchWiggle;
		
		private float startSize;
		private float startSpeed;

		private float minPitch = 0.5f;
		private float maxPitch = 1.5f;		
		
		private float health = 1.0f;

		void Awake()
		{
			BurnParticleLeft = BasicFunctions.GetTransformInChildsByName (transform, "BurnParticleLeft");
			BurnParticleRight = BasicFunctions.GetTransformInChildsByName (transform, "BurnParticleRight");

			sound = GetComponent<AudioSource> ();
			// The audio source is switched off at Awake and is not touched again in this class.
			sound.enabled = false;
		}

		public void SetState(bool enabled, bool action)
		{
			burnEnabled = enabled;
			burnAction = action;
		}

		void Update ()
		{
			// Nothing happens unless both flame children were found.
			if(BurnParticleLeft && BurnParticleRight)
			{
					if(burnEnabled && burnAction)
					{
						// Size grows 1 per second up to 0.38, and speed grows 15 per second up to
						// 4.44, so going from the idle speed of 1 to full takes about 0.23 s.
						startSize += Time.deltaTime;

						if(startSize >= 0.38f)
						{
							startSize = 0.38f;
						}

						startSpeed += 15 * Time.deltaTime;

						if(startSpeed >= 4.44f)
						{
							startSpeed = 4.44f;
						}
					}
					else
					{
						// Both values start at 0, so the first idle frame clamps them to their
						// floors of 0.1 and 1.
						startSize -= Time.deltaTime;
						
						if(startSize <= 0.1f)
						{
							startSize = 0.1f;
						}
						
						startSpeed -= 15 * Time.deltaTime;

						if(startSpeed <= 1)
						{
							startSpeed = 1;
						}
					}

				if(burnEnabled)
				{
					// Play is called only on stopped systems, so a running emission is not
					// restarted each frame.
					if(BurnParticleLeft.GetComponent<ParticleSystem>().isStopped)
					{
						BurnParticleLeft.GetComponent<ParticleSystem>().Play();
					}
					
					if(BurnParticleRight.GetComponent<ParticleSystem>().isStopped)
					{
						BurnParticleRight.GetComponent<ParticleSystem>().Play();
					}
				}
				else
				{
					BurnParticleLeft.GetComponent<ParticleSystem>().Stop();
					BurnParticleRight.GetComponent<ParticleSystem>().Stop();
				}
				
				// Applied every frame, whether the systems are playing or stopped.
				BurnParticleLeft.GetComponent<ParticleSystem>().startSize = startSize;
				BurnParticleRight.GetComponent<ParticleSystem>().startSize = startSize;
				
				BurnParticleLeft.GetComponent<ParticleSystem>().startSpeed = startSpeed;
				BurnParticleRight.GetComponent<ParticleSystem>().startSpeed = startSpeed;
			}
		}
	}
}

/*
 * Plays a pedestrian's voice lines, flight loop and footsteps through three AudioSources.
 * PlayAudio picks a clip for an AudioType and plays it on the interaction source, but only when
 * that source is silent. UpdateAudio wraps PlayAudio in a random-interval timer for ambient
 * chatter. UpdateFootSounds times footsteps from movement speed; both timers use Time.deltaTime
 * and expect a call every frame.
 */
using UnityEngine;
namespace ZENVOVIK 
{
	public class PedestrianSound : MonoBehaviour {

		private Rigidbody m_RigidBody;
		[SerializeField]
		private AudioSource m_FootStepAudioSource;
		[SerializeField]
		private AudioSource m_InteractionAudioSource;
		[SerializeField]
		private AudioSource m_FlyAudioSource;
		[Header("Player Sounds")][Space]
		[SerializeField]
		private float m_WalkStepInterval;
		[SerializeField]
		private float m_RunStepInterval;
		/// <summary>
		/// Step timing is in cycle units: m_StepCycle grows by speed times seconds, and a step
		/// fires each time it passes m_NextStep.
		/// </summary>
		private float m_StepInterval;
		private float m_StepCycle;
		private float m_NextStep;
		[SerializeField]
		private AudioClip[] m_FootstepSounds;  
		[SerializeField]
		private AudioClip[] m_FallFromBuilding;
		[SerializeField]
		private AudioClip[] m_StealingCar;  
		[SerializeField]
		private AudioClip[] m_KilledPedestrian;  
		[SerializeField]
		private AudioClip[] m_AbusePedestrian;  
		[SerializeField]
		private AudioClip[] m_ProvokePedestrian;  
		[SerializeField]
		private AudioClip m_TriggerEnter;
		[SerializeField]
		private AudioClip m_TriggerExit;
		[SerializeField]
		private AudioClip m_WebShoot;
		[Header("Super Hero Sounds")]
		[SerializeField]
		private AudioClip m_HereToHelpYou;
		[SerializeField]
		private AudioClip m_HoldTight;
		[SerializeField]
		private AudioClip m_TakeCare;
		[Space]
		[Header("Pedestrian Sounds")]
		[SerializeField]
		private float m_MinAudioTime;
		[SerializeField]
		private float m_MaxAudioTime;
		[SerializeField]
		private AudioClip[] m_PlayerNearBy;  
		private float m_CurrentAudioTimer;
		private float m_RandomAudioTimer;
		private void Awake()
		{
			m_RigidBody = GetComponent<Rigidbody> ();
		}

		public void PlayAudio(AudioType audioType)
		{
			// Requests made while a line is playing are dropped, not queued.
			if (!m_InteractionAudioSource.isPlaying) {
				int n = 0;
				switch (audioType) {
				case AudioType.FallFromBuilding:
					// Random.Range on ints excludes the upper bound, so any clip in the array can
					// be chosen.
					n = Random.Range (0, m_FallFromBuilding.Length);
					m_InteractionAudioSource.PlayOneShot (m_FallFromBuilding [n]);
					break;
				case AudioType.PlayerNearBy:
					n = Random.Range (0, m_PlayerNearBy.Length);
					m_InteractionAudioSource.PlayOneShot (m_PlayerNearBy [n]);
					break;
				case AudioType.StealingCar:
					n = Random.Range (0, m_StealingCar.Length);
					m_InteractionAudioSource.PlayOneShot( m_StealingCar[n]);
					break;
				case AudioType.KilledPedestrian:
					n = Random.Range (0, m_KilledPedestrian.Length);
					m_InteractionAudioSource.PlayOneShot( m_KilledPedestrian[n]);
					break;
				case AudioType.Abuse:
					n = Random.Range (0, m_AbusePedestrian.Length);
					m_InteractionAudioSource.PlayOneShot( m_AbusePedestrian[n]);
					break;
				case AudioType.ProvokePedestrian:
					n = Random.Range (0, m_ProvokePedestrian.Length);
					m_InteractionAudioSource.PlayOneShot( m_ProvokePedestrian[n]);
					break;
				case AudioType.TriggerEnter:
					m_InteractionAudioSource.PlayOneShot (m_TriggerEnter);
					break;
				case AudioType.TriggerExit:
					m_InteractionAudioSource.PlayOneShot (m_TriggerExit);
					break;
				case AudioType.WebShoot:
					m_InteractionAudioSource.PlayOneShot (m_WebShoot);
					break;
				case AudioType.HereToHelpYou:
					m_InteractionAudioSource.PlayOneShot (m_HereToHelpYou);
					break;
				case AudioType.HoldTight:
					m_InteractionAudioSource.PlayOneShot (m_HoldTight);
					break;
				case AudioType.TakeCare:
					m_InteractionAudioSource.PlayOneShot (m_TakeCare);
					break;
				}
			}
		}
		public void FlyAudio(bool play)
		{
			if (play) {
				m_FlyAudioSource.Play ();
			} else {
				m_FlyAudioSource.Stop ();
			}
		}
		public void UpdateAudio(AudioType audioType)
		{
			if (!m_InteractionAudioSource.isPlaying) {
				// Both timers start at zero, so the first call plays immediately. After that, the
				// next line waits a random m_MinAudioTime to m_MaxAudioTime seconds, counted only
				// while the source is silent.
				if (m_CurrentAudioTimer >= m_RandomAudioTimer) {
					m_RandomAudioTimer = Random.Range (m_MinAudioTime, m_MaxAudioTime);
					m_CurrentAudioTimer = 0f;
					PlayAudio (audioType);
				} else {
					m_CurrentAudioTimer += Time.deltaTime;
				}
			}
		}
		public void UpdateFootSounds(float speed, bool grounded)
		{
			// A still rigidbody neither advances the cycle nor changes the interval, so no steps
			// play while standing.
			if (m_RigidBody.velocity.sqrMagnitude > 0) {
				m_StepCycle += Mathf.Abs (speed) * Time.deltaTime;
				// Above speed 2 the run interval applies; e.g. at speed 4 with a run interval of
				// 2, the cycle gains 4 per second and a step plays every 0.5 s.
				if (speed > 2f) {
					m_StepInterval = m_RunStepInterval;
				} else {
					m_StepInterval = m_WalkStepInterval;
				}
			}
			if (m_StepCycle > m_NextStep) {
				m_NextStep = m_StepCycle + m_StepInterval;
				// The next step is scheduled even in the air, so steps missed while airborne are
				// skipped rather than played on landing.
				if (grounded) {
					if(m_FootStepAudioSource)
					{
						// Starting at 1 leaves out index 0, where the last played clip is parked
						// below.
						int n = Random.Range (1, m_FootstepSounds.Length);
						m_FootStepAudioSource.clip = m_FootstepSounds [n];
						m_FootStepAudioSource.PlayOneShot (m_FootStepAudioSource.clip);
						// move picked sound to index 0 so it's not picked next time
						m_FootstepSounds [n] = m_FootstepSounds [0];
						m_FootstepSounds[0] = m_FootStepAudioSource.clip;
					}
				}
			}
		}
	}
}

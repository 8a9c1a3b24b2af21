/*
 * Plays random lines from the gun shop owner while he is alive and at peace, and respawns him when
 * the shop is disabled.
 */
using UnityEngine;
using ZENVOVIK;

public class GunShop : MonoBehaviour {
	[SerializeField]
	private Pedestrian m_GunOwner;
	private AudioSource m_AudioSource;
	[SerializeField]
	private AudioClip[] m_GunOwnerAudio;
	private float m_CurrentAudioTimer;
	private float m_RandomAudioTimer;
	private void Awake()
	{
		m_AudioSource = m_GunOwner.GetComponent<AudioSource> ();
	}
	private void OnDisable()
	{
		m_GunOwner.Respawn ();
	}
	private void Update()
	{
		if (m_GunOwner.GetAlive () && !m_AudioSource.isPlaying) {
			if (m_GunOwner.AIState == Pedestrian.cAIState.peace) {
				// Both timers start at zero, so the first line plays at once; each later line
				// waits 10 to 20 seconds of idle, peaceful time.
				if (m_CurrentAudioTimer >= m_RandomAudioTimer) {
					m_RandomAudioTimer = Random.Range (10f, 20f);
					m_CurrentAudioTimer = 0f;
					int id = Random.Range (0, m_GunOwnerAudio.Length);
					m_AudioSource.PlayOneShot (m_GunOwnerAudio [id]);	
				}
				else{
					m_CurrentAudioTimer += Time.deltaTime;
				}
			}
		}
	}
}

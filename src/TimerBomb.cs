/*
 * Attaches a bomb to the first vehicle or blastable object that one of its rays finds, then
 * detonates it after a delay. Setting placeBomb starts the ray search in Update. A hit attaches
 * and orients the bomb and starts WaitAndTriggerBomb, which plays the fixing sound, then the
 * ticking sound, then explodes. The blast damages nearby controllables and returns the bomb,
 * inactive, to its original parent.
 */
using UnityEngine;
using System.Collections;

public class TimerBomb : MonoBehaviour {
	
	[SerializeField] protected float m_ExplosionRadius;
	
	[SerializeField] float m_BombTriggerTime;
	[SerializeField] Transform[] m_RayTransform;
	[SerializeField] Transform m_Explosion;

	[SerializeField] AudioClip m_FixingTimeBombAudioClip;
	[SerializeField] AudioClip m_TimeBombTimerAudioClip;
    
    float m_CurrentTime;

	AudioSource m_AudioSource;

	Transform m_Parent;

	/// <summary>
	/// Set from outside to start searching; it is cleared as soon as the bomb sticks, so later
	/// frames and the remaining rays do nothing.
	/// </summary>
	[HideInInspector] public bool placeBomb;

	void Awake () {
		m_Parent = transform.parent;
		m_AudioSource = GetComponent<AudioSource> ();
	}

	void OnEnable () {
		m_CurrentTime = 0;
		m_AudioSource.clip = m_FixingTimeBombAudioClip;
		m_AudioSource.Play ();
	}

	void Update () {
		for (int i=0; i<m_RayTransform.Length; i++) {
			RaycastHit hit;
			// Rays have unlimited length and are tried in array order; the first Vehicle or
			// BlastObj hit wins.
			if (placeBomb && Physics.Raycast (m_RayTransform [i].position, m_RayTransform [i].forward, out hit)) {
				if(hit.collider.CompareTag("Vehicle") || hit.collider.CompareTag("BlastObj")) {
					m_CurrentTime = 0;
					transform.position = hit.point;
					// Parenting to the hit object makes the bomb move with it.
					transform.SetParent (hit.transform);

					// A VehicleImpostor on the hit object or its direct parent receives the bomb
					// through timerBomb, and the bomb gets a 90, 0, 0 local tilt. Other parented
					// hits get 90, 270, 0, and a root object without an impostor keeps the current
					// rotation.
					if(hit.transform.GetComponent<ZENVOVIK.VehicleImpostor> () != null) {
						ZENVOVIK.VehicleImpostor vehicle = hit.transform.GetComponent<ZENVOVIK.VehicleImpostor> ();
						vehicle.timerBomb = this;
						transform.localEulerAngles = new Vector3 (90f, 0f, 0f);
					}
					else if(hit.transform.parent != null) {
						if(hit.transform.parent.GetComponent<ZENVOVIK.VehicleImpostor> () != null) {
							ZENVOVIK.VehicleImpostor vehicle = hit.transform.parent.GetComponent<ZENVOVIK.VehicleImpostor> ();
							vehicle.timerBomb = this;
							transform.localEulerAngles = new Vector3 (90f, 0f, 0f);
						} 
						else {
							transform.localEulerAngles = new Vector3 (90f, 270f, 0f);
						}
					}

					placeBomb = false;
					BlastNow ();
				}
			}
		}
	}

	IEnumerator WaitAndTriggerBomb() {
		// The fixing clip started in OnEnable plays for two seconds before the ticking clip, so
		// detonation comes 2 + m_BombTriggerTime seconds after placement.
		yield return new WaitForSeconds (2f);
		m_AudioSource.clip = m_TimeBombTimerAudioClip;
		m_AudioSource.Play ();
		yield return new WaitForSeconds (m_BombTriggerTime);
		m_Explosion.Spawn (transform.position);
		Collider[] col = Physics.OverlapSphere(transform.position, m_ExplosionRadius);
		foreach (Collider hit in col) {
			if (hit.GetComponent<ZENVOVIK.GenericControllable> ()) {
				hit.GetComponent<ZENVOVIK.GenericControllable> ().DisableOnDamage ();
			} 
			else if (hit.transform.root.GetComponent<ZENVOVIK.GenericControllable> ()) {
				hit.transform.root.GetComponent<ZENVOVIK.GenericControllable> ().DisableOnDamage ();
			}
		}
		// After deactivation the bomb rejoins the parent saved in Awake at zero local offset and
		// rotation.
		this.gameObject.SetActive (false);

		transform.parent = m_Parent;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
	}


	public void BlastNow() {
		StartCoroutine (WaitAndTriggerBomb ());
	}

	/// <summary>
	/// Deactivates once m_CurrentTime reaches twice m_BombTriggerTime, otherwise adds the frame
	/// time; m_CurrentTime is zeroed on enable and on placement.
	/// </summary>
	void CheckToDisableBomb() {
		if(m_CurrentTime >= m_BombTriggerTime*2f) {
			this.gameObject.SetActive (false);
		} 
		else {
			m_CurrentTime += Time.deltaTime;
		}
	}
}

/*
 * Drives a web strand from its spawn point toward whatever the main camera faces. FireWebNow aims
 * the strand and sets m_ThrowWeb. Each physics step then stretches the strand along its local z
 * and probes just ahead of the tip. On reaching a building it hands the target point to
 * Pedestrian.MAIN_PEDESTRIAN. Once m_ThrowWeb drops, the strand shrinks back and deactivates
 * itself, and OnDisable restores unit scale for the next throw.
 */
using UnityEngine;
using System.Collections;
using ZENVOVIK;

public class FireWeb : MonoBehaviour {
	
	[SerializeField] Transform m_WebSpawnPoint;
	[SerializeField] Transform m_WebRaycast;
	[SerializeField] float m_WebDistance;
	[SerializeField] float m_WebScaleSpeed;

	/// <summary>
	/// Stays true while the strand is extending; it is cleared on a building or person hit, at full
	/// length, or by WaitAndDisableWeb.
	/// </summary>
	public bool m_ThrowWeb;
	Vector3 m_HitPoint;

	void Awake () {

	}

	void OnDisable () {
		transform.localScale = Vector3.one;
	}

	void FixedUpdate () {
		ThrowWeb ();
		if(m_ThrowWeb) {
			CheckWebRaycast ();
		}
	}

	void ThrowWeb () {
		if(m_ThrowWeb) {
			// Full length is m_WebDistance times ten in scale units, so a distance of 30 caps z at
			// 300.
			if(transform.localScale.z > m_WebDistance*10f) {
				m_ThrowWeb = false;
			} 
			else {
				// Inside FixedUpdate, Time.deltaTime is the fixed step, so with speed 20 and step
				// 0.02 the strand gains 0.4 of z scale per step.
				transform.localScale = new Vector3 (transform.localScale.x, transform.localScale.y, transform.localScale.z + 
					m_WebScaleSpeed*Time.deltaTime);
			}
		} 
		else {
			if(transform.localScale.z > 1f) {
				transform.localScale = new Vector3 (transform.localScale.x, transform.localScale.y, transform.localScale.z - 
					m_WebScaleSpeed*Time.deltaTime);
			} 
			else {
				// Shrinking stops at scale 1 and the object switches off; OnDisable then resets
				// the whole scale to one.
				this.gameObject.SetActive (false);
			}
		}
	}

	public void FireWebNow () {
		transform.position = m_WebSpawnPoint.position;
		m_HitPoint = Vector3.zero;

		RaycastHit hit;
		Transform t = Camera.main.transform;

        // A miss, or a hit on anything not tagged Building, aims at the point m_WebDistance along
        // the view and schedules the strand to give up after half a second.
        if (Physics.Raycast (t.position, t.forward, out hit, m_WebDistance)) {
			if(hit.collider.CompareTag("Building")) {
				m_HitPoint = hit.point;
			} 
			else {
				StartCoroutine (WaitAndDisableWeb (0.5f));
				m_HitPoint = t.position + t.forward*m_WebDistance;
            }
		} 
		else {
			StartCoroutine (WaitAndDisableWeb (0.5f));
			m_HitPoint = t.position + t.forward*m_WebDistance;
        }

		m_ThrowWeb = true;
		transform.rotation = Quaternion.LookRotation ((m_HitPoint - transform.position).normalized);
	}

	void CheckWebRaycast() {
		RaycastHit hit;
		// Only a one-unit probe from the tip counts. People stop the web and clear the player's
		// throw state, while buildings pass the saved m_HitPoint on as the flight target.
		if(Physics.Raycast (m_WebRaycast.position, m_WebRaycast.forward, out hit, 1f)) {
			switch(hit.transform.tag) {
			case "Human":
			case "HumanArea":
				m_ThrowWeb = false;
				Pedestrian.MAIN_PEDESTRIAN.throwWeb = false;
				break;

			case "Building":
				m_ThrowWeb = false;
				Pedestrian.MAIN_PEDESTRIAN.webFlyTargetPos = m_HitPoint;
				Pedestrian.MAIN_PEDESTRIAN.PlayFlyAudio (true);
				break;
			}
		} 
		else {
			// With nothing ahead at full length, retraction and the player's reset go through
			// WaitAndDisableWeb.
			if(transform.localScale.z > m_WebDistance*10f) {
				StartCoroutine (WaitAndDisableWeb (0.3f));
			}
		}
	}

	void OnCollisionEnter(Collision collision) {
		Debug.Log ("OnCollisionEnter : " + collision.transform.tag + "  " +collision.transform.name);

		switch(collision.transform.tag) {
		case "Human":
			break;

		case "Building":
			m_ThrowWeb = false;
			Pedestrian.MAIN_PEDESTRIAN.webFlyTargetPos = m_HitPoint;
			break;
		}
	}

	/// <summary>
	/// Stops extension after waitTime, then clears the player's throwWeb flag half a second later.
	/// </summary>
	IEnumerator WaitAndDisableWeb (float waitTime) {
		yield return new WaitForSeconds (waitTime);
		m_ThrowWeb = false;
		yield return new WaitForSeconds (0.5f);
		Pedestrian.MAIN_PEDESTRIAN.throwWeb = false;
	}
}

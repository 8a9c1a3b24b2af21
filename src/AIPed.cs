/*
 * Moves a rescuable pedestrian between idle, carried and walking-away phases, and reports the
 * pickup and the drop to the active mission. RescuedByPlayer expects its caller to have already
 * reparented the ped to a rescue point; it then freezes physics and turns off both colliders.
 * RescueCompleted restores the original parent and starts a coroutine that reports the drop, walks
 * the ped away with root motion and later deactivates it. Reset runs on each enable and restores
 * the idle pose and the pickup trigger.
 */
using UnityEngine;
using System.Collections;
using ZENVOVIK;
[RequireComponent (typeof(Rigidbody))]
[RequireComponent (typeof(CapsuleCollider))]
[RequireComponent (typeof(SphereCollider))]
public class AIPed : MonoBehaviour {

	private Rigidbody m_RigidBody;
	private Animator m_Animator;
	private Transform m_Parent;
	[SerializeField]
	private PedType m_PedType;
	[SerializeField]
	private bool m_IsHanging;
	private Collider m_Trigger;
	private Collider m_Collider;
	private void Awake()
	{
		m_RigidBody = GetComponent<Rigidbody> ();
		m_Animator = GetComponent<Animator> ();
		// Original parent, captured once so that Reset and RescueCompleted can detach the ped from
		// the rescue point.
		m_Parent = transform.parent;
		m_Trigger = GetComponent<SphereCollider> ();
		m_Collider = GetComponent<CapsuleCollider> ();
	}
	private void OnEnable()
	{
		Reset ();
	}
	public void RescuedByPlayer()
	{
		m_Trigger.enabled = false;
		m_Collider.enabled = false;
		m_RigidBody.isKinematic = true;
		m_Animator.SetBool ("Rescue", true);
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		MissionManager.MISSION_MANAGER.actualEnabledMission.OnEventComplete (MissionEvent.PickPed);
	}
	public void RescueCompleted()
	{
		m_RigidBody.isKinematic = false;
		transform.SetParent (m_Parent);
		m_Animator.SetBool ("Rescue", false);
		m_Collider.enabled = true;
		m_Animator.SetFloat ("RandomIdle", 0f);
		transform.localRotation = Quaternion.identity;
		// From here the ped is deactivated after 1 + 1 + 5 = 7 seconds.
		StartCoroutine (WaitAndStartMoving(1f));
	}
	public void Reset()
	{
		m_RigidBody.isKinematic = true;
		m_Animator.SetFloat ("Speed", 0f);
		m_Animator.applyRootMotion = false;
		m_Trigger.enabled = true;
		transform.SetParent (m_Parent);
		int random = 0;
		// Hanging peds always use idle 4. Random.Range on ints excludes the upper bound, so
		// standing peds get 1, 2 or 3.
		if (m_IsHanging) {
			random = 4;
		}
		else{
			random = Random.Range (1, 4);
		}
		m_Animator.SetFloat ("RandomIdle", random);
	}
	private IEnumerator WaitAndStartMoving(float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		MissionManager.MISSION_MANAGER.actualEnabledMission.OnEventComplete (MissionEvent.DropPed);
		yield return new WaitForSeconds (1f);
		m_RigidBody.isKinematic = false;
		m_Animator.SetFloat ("Speed", 1f);
		m_Animator.applyRootMotion = true;
		yield return new WaitForSeconds (5f);
		gameObject.SetActive (false);
		Reset ();
	}
}

/*
 * Drives one Animator IK goal toward a target Transform, matching both its position and its
 * rotation with a single shared weight on every IK pass.
 */
using UnityEngine;

public class CharacterIK : MonoBehaviour
{
	private Animator m_Animator;
	[SerializeField]
	private AvatarIKGoal m_AvatarIKGoal;
	[SerializeField]
	private float m_IKWeight;
	[SerializeField]
	private Transform m_IKTarget;

	void Start() 
	{
		m_Animator = GetComponent<Animator>();
	}

	/// <summary>
	/// Unity calls this only for layers with IK Pass enabled; a weight of 0 leaves the animated
	/// pose alone, and 1 snaps fully to the target.
	/// </summary>
	void OnAnimatorIK()
	{
		m_Animator.SetIKPositionWeight(m_AvatarIKGoal, m_IKWeight);
		m_Animator.SetIKPosition(m_AvatarIKGoal, m_IKTarget.position);

		m_Animator.SetIKRotationWeight(m_AvatarIKGoal, m_IKWeight);
		m_Animator.SetIKRotation(m_AvatarIKGoal, m_IKTarget.rotation);
	}
}

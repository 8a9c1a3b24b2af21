/*
 * Adds a fixed Euler rotation offset to the humanoid chest bone every frame, after animation has
 * run.
 */
using UnityEngine;

public class PlantingBomb : MonoBehaviour
{
	private Animator m_Animator;
	[SerializeField]
	private Transform m_Target;
	[SerializeField]
	private Vector3 m_RotationOffset;
	private Transform m_Chest;

	void Start() 
	{
		m_Animator = GetComponent<Animator>();
		m_Chest = m_Animator.GetBoneTransform(HumanBodyBones.Chest);
	}

	void LateUpdate()
	{
		// The Animator rewrites the bone each frame, so this offset does not pile up across
		// frames.
		m_Chest.rotation *= Quaternion.Euler(m_RotationOffset);
	}
}

/*
 * Forwards movement, falling state and playback speed from its owner to the cape's Animator, so
 * the cloth animation follows the character.
 */
using UnityEngine;

public class Cape : MonoBehaviour {

	private Animator m_Animator;
	private void Awake()
	{
		m_Animator = GetComponent<Animator> ();
	}
	public void SetMovement(float forward)
	{
		m_Animator.SetFloat ("Movement", forward);
	}
	public float Speed
	{
		set{
			m_Animator.speed = value;
		}
	}
	public bool Falling
	{
		set{
			m_Animator.SetBool ("Falling", value);
		}
	}
}

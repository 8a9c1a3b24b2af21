/*
 * Receives animation events on a pedestrian's model and turns them into gameplay actions on the
 * parent Pedestrian, its weapon, its timer bomb and its web shooter.
 */
using UnityEngine;
using UITween;
namespace ZENVOVIK 
{
	public class PedestrianAnimator : MonoBehaviour
	{
		private Pedestrian m_MainPedestrian;
		private Animator m_Animator; 
		public Transform m_Chest;
		[SerializeField]
		private Vector3 m_ChestOffset;
		[SerializeField]
		private TimerBomb m_TimerBomb;
		[SerializeField]
		private FireWeb m_FireWeb;
		private void Awake()
		{
			// The Pedestrian component sits on the parent, so this component must be on a direct
			// child of it.
			m_MainPedestrian = transform.parent.GetComponent<Pedestrian> ();
			m_Animator = this.GetComponent<Animator> ();
			m_Chest = m_Animator.GetBoneTransform (HumanBodyBones.Chest);
		}
		public void UpdateInteraction (InteractionType interactionType)
		{
			switch (interactionType) 
			{
			case InteractionType.PlantTimerBomb:
				// The offset is multiplied onto the chest's current rotation, so it adds to
				// whatever pose the bone holds when this is called.
				m_Chest.rotation = m_Chest.rotation * Quaternion.Euler (m_ChestOffset);
				break;
			case InteractionType.None:
				break;
			}
		}
		public void PerformAction(int actionId)
		{
			// Event ids arrive as ints and are matched against ActionType values; unknown ids do
			// nothing.
			switch (actionId) 
			{
			case (int)ActionType.ThrowGrenade:
				m_MainPedestrian.CurrentWeapon.ShootNow ();
				break;
			case (int)ActionType.PlantTimerBomb:
				m_TimerBomb.placeBomb = true;
				break;
			case (int)ActionType.SpiderHandStart:
				m_FireWeb.gameObject.SetActive (true);
				m_FireWeb.FireWebNow ();
				break;
			case (int)ActionType.SpiderHandEnd:
				m_MainPedestrian.attacking = false;
				break;
			case (int)ActionType.Climb:
				m_MainPedestrian.StopClimbing ();
				break;
			}
		}
		public void EnableObject(int actionId)
		{
			switch (actionId) 
			{
			case (int)ActionType.PlantTimerBomb:
				m_TimerBomb.gameObject.SetActive (true);
				break;
			}
		}
		public FireWeb FireWeb{
			get{
				return m_FireWeb;
			}
		}
	}
}

/*
 * Handles the player's side of pedestrian rescues. It uses trigger callbacks to decide which pick
 * or drop UI button to show, carries the chosen AIPed, and points a mission arrow. TriggerStay on
 * a RescuePed remembers that ped, and the pick button then calls PickPed to attach it to the
 * rescue point. TriggerStay on a RescuePoint offers the drop button, whose DropPed hands the ped
 * back through RescueCompleted. m_CanRescuePed is false while carrying, so leaving the ped's
 * trigger does not forget it.
 */
using UnityEngine;
using ZENVOVIK;

public class SuperHero : MonoBehaviour {
	[Header("AI Peds")]
	[SerializeField]
	private Transform m_RescuePoint;
	private bool m_CanRescuePed;
	private AIPed m_RescuePed;
	[Header("Mission Assets")]
	[SerializeField]
	private Transform m_Arrow;
	private Transform m_ArrowTarget;
	private PedestrianSound m_PedestrianSound;
	/// <summary>
	/// Lets the greeting play only once per mission, until DisableArrow clears the flag.
	/// </summary>
	private bool m_CanPlayMissionAudio = true;

	private void Awake()
	{
		m_PedestrianSound = GetComponent<PedestrianSound> ();
		m_CanRescuePed = true;
		// The buttons are wired once here, so a UIManager must already be in the scene when this
		// object wakes.
		UIManager.Instance.pickPedButton.GetComponent<UnityEngine.UI.Button> ().onClick.AddListener (PickPed);
		UIManager.Instance.dropPedButton.GetComponent<UnityEngine.UI.Button> ().onClick.AddListener (DropPed);
	}
	private void Update()
	{
		if (m_ArrowTarget != null) {
			m_Arrow.LookAt(m_ArrowTarget);
		}
	}
	public Transform ArrowTarget
	{
		set
		{
			m_ArrowTarget = value;
			m_Arrow.gameObject.SetActive(true);
		}
	}
	public void PickPed()
	{
		if (m_RescuePed != null) {
			m_CanRescuePed = false;
			// Reparenting must come before RescuedByPlayer, because that call zeroes the local
			// pose and so places the ped on the rescue point.
			m_RescuePed.transform.SetParent (m_RescuePoint);
			m_RescuePed.RescuedByPlayer ();
			m_PedestrianSound.PlayAudio (AudioType.HoldTight);
		}
	}
	public void DropPed()
	{
		if(m_RescuePed != null)
		{
			m_RescuePed.RescueCompleted ();
			m_RescuePed = null;
			m_PedestrianSound.PlayAudio(AudioType.TakeCare);
			m_CanRescuePed = true;
		}
	}
	public void DisableArrow()
	{
		m_Arrow.gameObject.SetActive (false);
		m_ArrowTarget = null;
		m_CanPlayMissionAudio = true;
		m_CanRescuePed = true;
	}
	public void TriggerEnter(Collider collider)
	{
		switch(collider.tag)
		{
		case "RescueMission":
			{
				if(m_CanPlayMissionAudio)
				{
					m_CanPlayMissionAudio = false;
					m_PedestrianSound.PlayAudio(AudioType.HereToHelpYou);
				}
			}
			break;
		}
	}
	public void TriggerStay(Collider collider)
	{
		switch(collider.tag)
		{
		case "RescuePed":
			{
				// Only the first ped found is taken; any others are ignored until this one is
				// dropped or left behind.
				if(m_RescuePed == null)
				{
					m_RescuePed = collider.GetComponent<AIPed>();
					if(!UIManager.Instance.pickPedButton.activeSelf)
					{
						UIManager.Instance.pickPedButton.SetActive(true);
					}
					if(UIManager.Instance.dropPedButton.activeSelf)
					{
						UIManager.Instance.dropPedButton.SetActive(false);
					}
				}
			}
			break;
		case "RescuePoint":
			{
				if(UIManager.Instance.pickPedButton.activeSelf)
				{
					UIManager.Instance.pickPedButton.SetActive(false);
				}
				// The drop button appears only while a ped is being held.
				if(m_RescuePed != null)
				{
					if(!UIManager.Instance.dropPedButton.activeSelf)
					{
						UIManager.Instance.dropPedButton.SetActive(true);
					}
				}
				else
				{
					if(UIManager.Instance.dropPedButton.activeSelf)
					{
						UIManager.Instance.dropPedButton.SetActive(false);
					}
				}
			}
			break;
		case "Untagged":
			{
				if (UIManager.Instance.pickPedButton.activeSelf) {
					UIManager.Instance.pickPedButton.SetActive (false);
				}
				if (UIManager.Instance.dropPedButton.activeSelf) {
					UIManager.Instance.dropPedButton.SetActive (false);
				}
			}
			break;
		}
	}
	public void TriggerExit(Collider collider)
	{
		switch(collider.tag)
		{
		case "RescuePed":
			{
				if(UIManager.Instance.pickPedButton.activeSelf)
				{
					UIManager.Instance.pickPedButton.SetActive(false);
				}
				if(UIManager.Instance.dropPedButton.activeSelf)
				{
					UIManager.Instance.dropPedButton.SetActive(false);
				}
				// While carrying, the reference is kept even though the ped's trigger has been
				// left.
				if(m_CanRescuePed)
				{
					if(m_RescuePed != null)
					{
						m_RescuePed = null;
					}
				}
			}
			break;
		case "RescuePoint":
			{
				if(UIManager.Instance.pickPedButton.activeSelf)
				{
					UIManager.Instance.pickPedButton.SetActive(false);
				}
				if(UIManager.Instance.dropPedButton.activeSelf)
				{
					UIManager.Instance.dropPedButton.SetActive(false);
				}
			}
			break;
		}
	}
}

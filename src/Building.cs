/*
 * Describes an enterable building by its interaction type and spawn points, and switches its
 * interior model and purchase trigger according to that type.
 */
using UnityEngine;

public class Building : MonoBehaviour {

	[SerializeField]
	private InteractionButtonType m_BuildingType;
	[SerializeField]
	private GameObject m_BuildingModel;
	[SerializeField]
	private Transform m_EnterSpawnPoint;
	[SerializeField]
	private Transform m_ExitSpawnPoint;
	[SerializeField]
	private GameObject m_PurchaseTrigger;
	public void ToggleBuilding(bool toggle)
	{
		switch (m_BuildingType) {
		case InteractionButtonType.GunStore:
		case InteractionButtonType.DanceBar:
			// Gun store and dance bar interiors hide the minimap while they are shown; fast
			// travel, None and any other type change nothing.
			UIManager.Instance.ToggleScreen (ScreenType.MiniMap, !toggle);
			m_BuildingModel.SetActive (toggle);
			break;
		case InteractionButtonType.FastTravel:
		case InteractionButtonType.None:
			break;
		}
	}
	public void TogglePurchaseTrigger(bool toggle)
	{
		switch (m_BuildingType) 
		{
		// Only gun stores have a purchase trigger; for every other type the call does nothing.
		case InteractionButtonType.GunStore:
			m_PurchaseTrigger.SetActive (toggle);
			break;
		}
	}

	public Vector3 EnterPosition
	{
		get{
			return m_EnterSpawnPoint.position;
		}
	}
	public Vector3 ExitPosition
	{
		get{
			return m_ExitSpawnPoint.position;
		}
	}
	public InteractionButtonType Type
	{
		get{
			return m_BuildingType;
		}
	}
}

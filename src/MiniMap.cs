/*
 * Keeps the map camera pointing straight down above the main character, turned to the player
 * camera's heading so the map rotates with the view.
 */
using UnityEngine;
using ZENVOVIK;

public class MiniMap : MonoBehaviour {
	[SerializeField]
	private Transform m_PlayerCam;
	[SerializeField]
	private Transform m_MapCam;
	void Update()
	{
		m_MapCam.rotation = Quaternion.Euler (90, m_PlayerCam.eulerAngles.y, 0);
		m_MapCam.position = new Vector3 (MainManager.MAIN_MANAGER.mainCharacter.transform.position.x, 
			m_MapCam.position.y, MainManager.MAIN_MANAGER.mainCharacter.transform.position.z);
	}
}

/*
 * Respawns every listed party pedestrian whenever the dance bar object is disabled, so they are
 * ready for the next visit.
 */
using UnityEngine;
using ZENVOVIK;

public class DanceBar : MonoBehaviour {
	[SerializeField]
	private Pedestrian[] m_PartyPedestrian;
	private void OnEnable()
	{	
	}
	private void OnDisable()
	{
		for (int j = 0; j < m_PartyPedestrian.Length; j++) {
			m_PartyPedestrian [j].Respawn ();
		}
	}
}

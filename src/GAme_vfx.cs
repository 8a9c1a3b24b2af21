/*
 * Forwards AttackComplete on this object to MAIN_PEDESTRIAN.AttackComplete.
 */
using UnityEngine;
using static ZENVOVIK.Pedestrian;

public class GAme_vfx : MonoBehaviour {
	public void AttackComplete () {
		MAIN_PEDESTRIAN.AttackComplete ();
	}
}

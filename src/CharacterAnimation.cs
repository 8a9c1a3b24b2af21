/*
 * Forwards every AttackComplete call on this object to the static MAIN_PEDESTRIAN.AttackComplete.
 */
using UnityEngine;
using static ZENVOVIK.Pedestrian;

public class CharacterAnimation : MonoBehaviour {
	public void AttackComplete(){
		MAIN_PEDESTRIAN.AttackComplete();
	}
}

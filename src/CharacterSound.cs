/*
 * Forwards AttackComplete to MAIN_PEDESTRIAN and plays SoundManager's footStep clip on
 * OnFootSound.
 */
using UnityEngine;
using static ZENVOVIK.Pedestrian;
using ZENVOVIK;

public class CharacterSound : MonoBehaviour
{
	public void AttackComplete () {
		MAIN_PEDESTRIAN.AttackComplete ();
	}

    public void OnFootSound()
    {
        SoundManager.Instance.PlayOneShot(SoundManager.Instance.footStep);
    }
}

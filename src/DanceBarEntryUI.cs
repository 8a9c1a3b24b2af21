/*
 * Dance-bar entry prompt. OK charges 1000 cash, plays the money sound, closes the prompt and
 * enters the bar; with less than 1000 it opens the in-app screen instead.
 */
using UnityEngine;
using static ZENVOVIK.Pedestrian;
using static ZENVOVIK.ConfigSaver;
using static ZENVOVIK.MissionManager;
using ZENVOVIK;

public class DanceBarEntryUI : MonoBehaviour
{
	public void OnOKClick()
	{
		// Exactly 1000 is enough.
		if (CONFIG_SAVER.parameters.actualTotalCash >= 1000) {
			CONFIG_SAVER.parameters.actualTotalCash -= 1000;
			MISSION_MANAGER.PlayGetMoneySoundSound();
			gameObject.SetActive (false);
			MAIN_PEDESTRIAN.EnterDanceBar ();
		} else
		{
			UIManager.Instance.ToggleScreen (ScreenType.InApp,true);
		}
	}
}

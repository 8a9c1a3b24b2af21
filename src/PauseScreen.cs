/*
 * Pause menu. Enabling it sets SceneConnector.PAUSE_MODE. The sensitivity slider loads from and
 * saves to PlayerPrefs "Sensitivity" and calls MAIN_PEDESTRIAN.UpdateSensitivity after each save.
 * The other buttons load the main menu, open the store page, or resume; leaving for the menu and
 * resuming both clear SceneConnector.PAUSE_MODE.
 */
using UnityEngine;
using ZENVOVIK;
using UnityEngine.UI;
using static ZENVOVIK.Pedestrian;

public class PauseScreen : MonoBehaviour 
{
	[SerializeField]
	private Slider m_SensitivitySlider;

	void OnEnable()
	{
		// A missing key reads as 0.
		m_SensitivitySlider.value = PlayerPrefs.GetFloat ("Sensitivity");
		SceneConnector.PAUSE_MODE = true;
	}

	public void OnSensitivityChange()
	{
		PlayerPrefs.SetFloat ("Sensitivity", m_SensitivitySlider.value);
		MAIN_PEDESTRIAN.UpdateSensitivity ();
	}
		
	public void OnMainMenuClick()
	{
		SceneConnector.PAUSE_MODE = false;
		Application.LoadLevel ("MainMenu");
	}

	public void OnRateUsClick()
	{
		Application.OpenURL ("market://details?id=" + SuperConfigurator.BUNDLE_IDENTIFIER);
	}

	public void OnResumeClick()
	{
		SceneConnector.PAUSE_MODE = false;
	}
}

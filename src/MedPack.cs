/*
 * Revive screen. On enable it shows the cash and raises the not-enough-money panel when the
 * balance is under 1000. Paying deducts 1000, turns on the fade background, respawns the
 * pedestrian, closes this screen and reopens the game UI and minimap. An available rewarded video
 * does the same at no cost and sets PlayerPrefs "ads".
 */
using UnityEngine;
using static ZENVOVIK.ConfigSaver;
using UnityEngine.UI;
using static ZENVOVIK.Pedestrian;

public class MedPack : MonoBehaviour
{
	[SerializeField]
	private GameObject m_NotEnoughMoney;
	[SerializeField]
	private Text m_Cash;

	void OnEnable()
	{
		CheckCash ();
	}

	void OnDisable()
	{
		
	}

	public void OnMedPackClick()
	{
		CONFIG_SAVER.parameters.actualTotalCash -= 1000;
		m_Cash.text = "$\t" + CONFIG_SAVER.parameters.actualTotalCash;
		// This path also turns on FadeBG.
		UIManager.Instance.ToggleScreen (ScreenType.FadeBG,true);
		gameObject.SetActive (false);
		MAIN_PEDESTRIAN.Respawn ();
		UIManager.Instance.ToggleScreen (ScreenType.GameUI, true);
		UIManager.Instance.ToggleScreen (ScreenType.MiniMap, true);
	}

    public void OnWatchVidoClick()
    {
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            IronSource.Agent.showRewardedVideo();
            gameObject.SetActive(false);
            MAIN_PEDESTRIAN.Respawn();
            UIManager.Instance.ToggleScreen(ScreenType.GameUI, true);
            UIManager.Instance.ToggleScreen(ScreenType.MiniMap, true);
            PlayerPrefs.SetInt("ads", 1);
        }
    }
		
	/// <summary>
	/// Exactly 1000 counts as enough and hides the panel.
	/// </summary>
	public void CheckCash()
	{
		m_Cash.text = "$\t" + CONFIG_SAVER.parameters.actualTotalCash;
		if (CONFIG_SAVER.parameters.actualTotalCash < 1000) {
			m_NotEnoughMoney.SetActive (true);
		} else {
			m_NotEnoughMoney.SetActive (false);
		}
	}
}

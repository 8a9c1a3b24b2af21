/*
 * Hero-selection screen. Left and right step a 1-based m_CurrentCharId through the heroes, the
 * camera glides sideways to the chosen one, and the buy and watch-video buttons show whether that
 * hero is selected, owned or for sale. Ownership and choice are kept in PlayerPrefs: "Char1" and
 * "Char2" mark owned heroes, and "Player" holds the selected id, which CharacterSetUp reads in the
 * game scene. Hero 2 costs 5000 CONFIG_SAVER cash or a run of rewarded videos.
 */
using UnityEngine;
using static ZENVOVIK.ConfigSaver;
using UnityEngine.UI;

public class CharacterSelection : MonoBehaviour {

	[SerializeField]
	private Transform[] m_Characters;
	[SerializeField]
	private Transform m_CamTransform;
	[SerializeField]
	private float m_CamSpeed;
	/// <summary>
	/// 1-based, so the matching m_Characters index is m_CurrentCharId - 1.
	/// </summary>
	public int m_CurrentCharId;
	Vector3 m_NewCamPos;

	/// <summary>
	/// Counts the videos still needed. It is reset to 3 on every enable, so progress is not kept
	/// across openings of the screen.
	/// </summary>
	int m_VideoCount;

	[SerializeField]
	private GameObject m_Continue;
	[SerializeField]
	private GameObject m_WatchVideo;
	[SerializeField]
	private GameObject m_LowCash;
	[SerializeField]
	private Text m_CashText;
	[SerializeField]
	private Text m_BuyText;
	[SerializeField]
	private Text m_WatchVideoText;

	void OnEnable()
	{
		m_CurrentCharId = 1;
		SetNewCamPosition ();

        // Hero 1 is marked owned on every opening, so it never shows a price.
        PlayerPrefs.SetInt("Char1", 1);

		m_VideoCount = 3;

		SetCurrentCharacterDetails ();

		m_WatchVideoText.text = "Watch " + m_VideoCount + " Videos";
	}

	// Update is called once per frame
	void Update () {
		
		// Each frame the camera moves a deltaTime * m_CamSpeed fraction of the remaining gap, so
		// it slows as it nears m_NewCamPos.
		m_CamTransform.position = Vector3.Lerp (m_CamTransform.position, m_NewCamPos, Time.deltaTime * m_CamSpeed);
	}

	public void OnLeftButtonClick()
	{
		m_CurrentCharId--;
		// Wraps below 1 to 2: from hero 1, left gives 0 and then 2.
		if(m_CurrentCharId <=0)
		{
			m_CurrentCharId = 2;
		}
		SetNewCamPosition ();

		SetCurrentCharacterDetails ();
	}

	public void OnRightButtonClick()
	{
		m_CurrentCharId++;
		// Wraps past the last hero to 1: with two heroes, right from 2 gives 3 and then 1.
		if(m_CurrentCharId > m_Characters.Length)
		{
			m_CurrentCharId = 1;
		}
		SetNewCamPosition ();

		SetCurrentCharacterDetails ();
	}

	void SetNewCamPosition()
	{
		// Only x follows the chosen hero; the camera's y and z stay put.
		m_NewCamPos = new Vector3(m_Characters[m_CurrentCharId - 1].position.x, m_CamTransform.position.y, m_CamTransform.position.z);
	}

	public void OnWatchVideoClick()
	{
		// The count drops as soon as a video is shown. At zero the watch button hides and the
		// current hero is granted through OnCharacterPurchased.
		if (IronSource.Agent.isRewardedVideoAvailable ()) {
			IronSource.Agent.showRewardedVideo ();
			m_VideoCount--;
			m_WatchVideoText.text = "Watch " + m_VideoCount + " Videos";
			if(m_VideoCount <= 0)
			{
				m_WatchVideo.SetActive (false);
				OnCharacterPurchased ();
			}
		}
	}
	public void OnBuyClick()
	{
		switch (m_CurrentCharId) {
		case 1:
			OnCharacterPurchased ();
			break;
		case 2:
			{
				// Only an unowned hero 2 is charged, and exactly 5000 is enough; an owned one is
				// simply selected. The new balance goes to the label and is then saved with
				// SaveConfig.
				if (PlayerPrefs.GetInt ("Char2") == 0) {
					if (CONFIG_SAVER.parameters.actualTotalCash >= 5000)
					{
						CONFIG_SAVER.parameters.actualTotalCash -= 5000;
						m_CashText.text = "$ " + CONFIG_SAVER.parameters.actualTotalCash;
						OnCharacterPurchased();
						CONFIG_SAVER.SaveConfig ();
					}
					else
					{
						m_LowCash.SetActive (true);
					}
				}
				else
					OnCharacterPurchased ();
			}
			break;
		}
	}

	/// <summary>
	/// Marks the current hero both owned and selected in PlayerPrefs, labels it Selected, and swaps
	/// the watch-video button for Continue.
	/// </summary>
	void OnCharacterPurchased()
	{
		switch (m_CurrentCharId) {
		case 1:
            PlayerPrefs.SetInt("Player", 1);
            PlayerPrefs.SetInt("Char1", 1);
            m_BuyText.text = "Selected";
			break;
		case 2:
            PlayerPrefs.SetInt("Player", 2);
            PlayerPrefs.SetInt("Char2", 1);
			m_BuyText.text = "Selected";
			break;
		}
		m_Continue.SetActive (true);
		m_WatchVideo.SetActive (false);
	}

	void SetCurrentCharacterDetails()
	{
        // A missing "Player" key reads as 0, so a first run selects hero 1 by default.
        if (PlayerPrefs.GetInt("Player") == 0)
		{
            PlayerPrefs.SetInt("Player", 1);
		}
		switch (m_CurrentCharId) {
		case 1:
			{
                // Each hero has three states: "Selected" if it is the chosen one, "Select" if
                // owned but not chosen, or a buy label with Continue hidden. Only hero 2 offers
                // the video route.
                if (PlayerPrefs.GetInt("Player") == 1)
				{
					m_BuyText.text = "Selected";
					m_WatchVideo.SetActive (false);
					m_Continue.SetActive (true);
				}
                else if (PlayerPrefs.GetInt("Char1") == 1)
				{
					m_BuyText.text = "Select";
					m_WatchVideo.SetActive (false);
					m_Continue.SetActive (true);
				}
				else
				{
					m_BuyText.text = "Buy";
					m_Continue.SetActive (false);
				}
			}
			break;
		case 2:
			{
                if (PlayerPrefs.GetInt("Player") == 2)
				{
					m_BuyText.text = "Selected";
					m_WatchVideo.SetActive (false);
					m_Continue.SetActive (true);
				}
                else if (PlayerPrefs.GetInt("Char2") == 1)
				{
					m_BuyText.text = "Select";
					m_WatchVideo.SetActive (false);
					m_Continue.SetActive (true);
				}
				else
				{
					m_BuyText.text = "Buy $5000";
					m_WatchVideo.SetActive (true);
					m_Continue.SetActive (false);
				}
			}
			break;
		}
	}
}

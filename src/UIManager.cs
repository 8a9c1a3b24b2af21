/*
 * Central access point for the HUD: a lazily found singleton that shows or hides named panels,
 * exposes the action buttons other components toggle, and animates cash rewards. ToggleScreen maps
 * each ScreenType to its panel and plays the pop-up sound when it opens the store, med pack,
 * in-app or purchase-success screens. RecieveCash shows the reward and credits it at once.
 * CashSuccesfullyRecieved hides the panel afterward and plays the money sound.
 */
using UnityEngine;
using UnityEngine.UI;
using ZENVOVIK;

public class UIManager : MonoBehaviour {
	[SerializeField]
	private GameObject m_GameUI;
	[SerializeField]
	private GunStore m_GunStore;
	[SerializeField]
	private GameObject m_FadeBG;
	[SerializeField]
	private GameObject m_WastedBG;
	[SerializeField]
	private GameObject m_MedPack;
	[SerializeField]
	private GameObject m_MiniMap;
	[SerializeField]
	private GameObject m_InApp;
	[SerializeField]
	private GameObject m_PurchaseSuccess;
	[SerializeField]
	private GameObject m_DanceBarEntry;
	public GameObject shootButtonContainer;
	public GameObject hintButton;
	public GameObject powerButton;
	public GameObject flyButton;
	public GameObject flyBoostButton;
	public GameObject landButton;
	public GameObject pickPedButton;
	public GameObject dropPedButton;
	[SerializeField]
	private BloodController m_BloodController;
	[SerializeField]
	private MissionUI m_MissionUI;
	[SerializeField]
	private RectTransform m_CashRecieved;
	[SerializeField]
	private Text m_CashRecievedAmount;
	[SerializeField]
	private EasyTween m_CashRecievedTween;
	private static UIManager m_Instance;
	public static UIManager Instance{
		get{ 
			// The first access searches the scene and caches the result; if no UIManager exists,
			// the value stays null and the search repeats on each access.
			if (m_Instance == null)
			{
				m_Instance = FindObjectOfType<UIManager>();
			}
			return m_Instance;
		}
	}
	public void ToggleScreen (ScreenType screenType, bool toggle)
	{
		switch (screenType) 
		{
		case ScreenType.MiniMap:
			m_MiniMap.SetActive(toggle);
			break;
		case ScreenType.GameUI:
			m_GameUI.SetActive(toggle);
			break;
		case ScreenType.GunStore:
			m_GunStore.gameObject.SetActive(toggle);
			if(toggle)
			{
				SoundManager.Instance.PlayPopUpAudio();
			}	
			break;
		case ScreenType.DanceBarEntry:
			m_DanceBarEntry.SetActive(toggle);
			break;
		case ScreenType.Wasted:
			m_WastedBG.SetActive(toggle);
			break;
		case ScreenType.FadeBG:
			m_FadeBG.SetActive(toggle);
			break;
		case ScreenType.BuyMedPack:
			m_MedPack.SetActive(toggle);
			if(toggle)
			{
				SoundManager.Instance.PlayPopUpAudio();
			}	
			break;
		case ScreenType.InApp:
			m_InApp.SetActive(toggle);
			if(toggle)
			{
				SoundManager.Instance.PlayPopUpAudio();
			}	
			break;
		case ScreenType.PurchaseSuccess:
			m_PurchaseSuccess.SetActive (toggle);
			if (toggle) {
				// Opening the purchase-success screen also makes the med pack screen re-check the
				// player's cash.
				m_MedPack.GetComponent<MedPack> ().CheckCash ();
				SoundManager.Instance.PlayPopUpAudio();
			}
			break;
		case ScreenType.None:
			break;
		}
	}
	public void RecieveCash(int amount)
	{
		// For an amount of 250, the label reads a dollar sign, a tab and 250.
		m_CashRecievedAmount.text = "$\t" + amount;
		// Rewinding to the tween's start position before showing the panel makes each reward
		// animate from the same place.
		m_CashRecieved.anchoredPosition = m_CashRecievedTween.animationParts.PositionPropetiesAnim.StartPos;
		m_CashRecieved.gameObject.SetActive (true);
		m_CashRecievedTween.OpenCloseObjectAnimation ();
		// Cash is added now, not when the animation finishes.
		MainManager.MAIN_MANAGER.AddNewCash (amount);
	}
	public void CashSuccesfullyRecieved()
	{
		m_CashRecieved.gameObject.SetActive (false);
		m_CashRecievedTween.animationParts.ObjectState = UITween.AnimationParts.State.CLOSE;
		MissionManager.MISSION_MANAGER.PlayGetMoneySoundSound ();
	}
	public GunStore GunStore{
		get{
			return m_GunStore;
		}
	}
	public BloodController BloodController{
		get{
			return m_BloodController;
		}
	}
	public MissionUI Mission{
		get{
			return m_MissionUI;
		}
	}
}

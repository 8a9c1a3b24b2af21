/*
 * Gun shop screen. GenericWeapon entries are registered through SetWeapon, and on each enable the
 * cash label and every WeaponUI card are filled from that list by position. Buying checks
 * CONFIG_SAVER cash against the price, deducts it, and marks the gun unlocked in the saved config,
 * the list and the card. It then shows a success panel whose god-ray image spins in Update while
 * it is open. SetWeapon must have run at least as many times as there are cards, since card i
 * reads m_WeaponList[i].
 */
using System.Collections.Generic;
using UnityEngine;
using ZENVOVIK;
using static ZENVOVIK.ConfigSaver;
using UnityEngine.UI;

public class GunStore : MonoBehaviour
{
	[SerializeField]
	private WeaponUI[] m_WeaponUI;

	[SerializeField]
	private GameObject m_NotEnoughCash;
	[SerializeField]
	private AudioClip m_NotEnoughCashAudio;

	[Header ("Buy Gun Screen")]
	[SerializeField]
	private Text m_CashText;
	[Space]
	[Header ("Gun Purchase Success")]
	[SerializeField]
	private Transform m_GunGodsRay;
	[SerializeField]
	private WeaponUI m_GunPurchaseUI;
	[Space]
	[Header ("Cash Purchase Success")]
	[SerializeField]
	private Transform m_CashGodsRay;
	[SerializeField]
	private float m_GodsRaySpeed;


	/// <summary>
	/// Kept in registration order. That order is shared with m_WeaponUI and the saved
	/// listOfUnlockedWeapons indices.
	/// </summary>
	private List<GenericWeapon> m_WeaponList = new List<GenericWeapon>();

	public void SetWeapon(GenericWeapon weapon)
	{
		m_WeaponList.Add (weapon);
	}

	void OnEnable()
	{
		m_CashText.text = "$ " + CONFIG_SAVER.parameters.actualTotalCash;
		SetGunUI ();
	}

	void SetGunUI()
	{
		for(int count = 0; count< m_WeaponUI.Length; count++)
		{
			// Storing the card's position lets OnBuyClick find the list entry from the card alone.
			m_WeaponUI [count].index = count;
			m_WeaponUI [count].gunName.text = m_WeaponList [count].gunName;
			m_WeaponUI [count].gunPrice.text = "$ " + m_WeaponList [count].price;
			m_WeaponUI [count].damageSlider.value = m_WeaponList [count].damage;
			m_WeaponUI [count].accuracySlider.value = m_WeaponList [count].accuracy;
			m_WeaponUI [count].isUnlocked = m_WeaponList [count].isUnlocked;

			// Owned guns show "Equipped"; locked cards keep whatever buy text they already had.
			if(m_WeaponUI[count].isUnlocked)
			{
				m_WeaponUI [count].buyText.text = "Equipped";
			}
		}
	}

	public void OnBuyClick(WeaponUI gunUI)
	{
		int index = gunUI.index;
		// Clicking an owned gun does nothing.
		if (gunUI.isUnlocked) {
			
		}
		else if(CONFIG_SAVER.parameters.actualTotalCash >= m_WeaponList[index].price)
		{
			// The purchase panel copies the clicked card's image and slider values.
			m_GunPurchaseUI.gunImage.sprite = gunUI.gunImage.sprite;
			m_GunPurchaseUI.gunImage.preserveAspect = true;
			m_GunPurchaseUI.damageSlider.value = gunUI.damageSlider.value;
			m_GunPurchaseUI.accuracySlider.value = gunUI.accuracySlider.value;
			m_GunPurchaseUI.gameObject.SetActive (true);
			// Exactly the price is enough: 5000 cash buying a 5000 gun leaves 0.
			CONFIG_SAVER.parameters.actualTotalCash -= m_WeaponList [index].price;
			CONFIG_SAVER.parameters.listOfUnlockedWeapons [index] = 1;
			CONFIG_SAVER.SaveConfig ();
            // The PlayerPrefs "WeaponUnlocked" counter rises by one per purchase, separately from
            // the config save.
            PlayerPrefs.SetInt("WeaponUnlocked", PlayerPrefs.GetInt("WeaponUnlocked") + 1);
            GPGSManager.Instance.WeaponUnlocked();
			gunUI.isUnlocked = true;
			m_WeaponList [index].isUnlocked = true;
			gunUI.buyText.text = "Equipped";
			m_CashText.text = "$\t" + CONFIG_SAVER.parameters.actualTotalCash;
			SoundManager.Instance.PlayPopUpAudio ();
		}
		else
		{
			m_NotEnoughCash.SetActive (true);
			SoundManager.Instance.PlayOneShot (m_NotEnoughCashAudio);
		}
	}

	void Update()
	{
		if (m_GunPurchaseUI.gameObject.activeSelf) {
			// Spins the ray at m_GodsRaySpeed per second, only while the purchase panel is active.
			m_GunGodsRay.Rotate (m_GunGodsRay.forward * m_GodsRaySpeed * Time.deltaTime);
		}
	}
}

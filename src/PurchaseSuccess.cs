/*
 * Cash reward panel. OnPurchaseSuccess fills the old, added and new totals, plays the money sound,
 * then credits CONFIG_SAVER and saves, while Update keeps the god-ray image spinning.
 */
using UnityEngine;
using static ZENVOVIK.Pedestrian;
using UnityEngine.UI;
using static ZENVOVIK.MissionManager;
using static ZENVOVIK.ConfigSaver;

public class PurchaseSuccess : MonoBehaviour
{
	[SerializeField]
	private Transform m_CashGodsRay;
	[SerializeField]
	private float m_GodsRaySpeed;
	[SerializeField]
	private Text m_OldCashText;
	[SerializeField]
	private Text m_NewCashText;
	[SerializeField]
	private Text m_TotalCashText;
	[SerializeField]
	private Text m_RecievedCashText;

	public void OnPurchaseSuccess(int cashPurchased)
	{
		// The texts are built before the credit. An old balance of 2000 plus 1000 shows 2000, 1000
		// and 3000, with 3000 in both the total and received texts.
		m_OldCashText.text = "$ " + CONFIG_SAVER.parameters.actualTotalCash;
		m_NewCashText.text = "$ " + cashPurchased;
		m_TotalCashText.text = "$ " + (CONFIG_SAVER.parameters.actualTotalCash + cashPurchased);
		m_RecievedCashText.text = "$ " + (CONFIG_SAVER.parameters.actualTotalCash + cashPurchased);
		MISSION_MANAGER.PlayGetMoneySoundSound ();
		CONFIG_SAVER.parameters.actualTotalCash += cashPurchased;
		CONFIG_SAVER.SaveConfig ();
	}

	void Update()
	{
		m_CashGodsRay.Rotate (m_CashGodsRay.forward * m_GodsRaySpeed * Time.deltaTime);
	}
}

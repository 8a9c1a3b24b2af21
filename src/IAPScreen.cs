/*
 * Cash shop screen. Each buy button asks the billing service for its Constant.CASH_* product and
 * credits that cash through PurchaseSuccess only when it is paid. When a rewarded video is
 * available, the watch button shows it, credits 1000 cash at once through PurchaseSuccess, and sets
 * PlayerPrefs "ads" to 1.
 */
using UnityEngine;

public class IAPScreen : MonoBehaviour
{
    [SerializeField]
    private PurchaseSuccess m_PurchaseSuccess;


	void OnEnable()
	{
	}

	void OnDisable()
	{
		
	}

	public void On1000CashClick()
	{
		if (Billing.Buy(ZENVOVIK.Constant.CASH_1000))
			m_PurchaseSuccess.OnPurchaseSuccess(1000);
	}

	public void On4999CashClick()
	{
		if (Billing.Buy(ZENVOVIK.Constant.CASH_4999))
			m_PurchaseSuccess.OnPurchaseSuccess(4999);
	}

	public void On10000CashClick()
	{
		if (Billing.Buy(ZENVOVIK.Constant.CASH_10000))
			m_PurchaseSuccess.OnPurchaseSuccess(10000);
	}


    public void OnWatchVideoClick()
    {
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            IronSource.Agent.showRewardedVideo();
            m_PurchaseSuccess.OnPurchaseSuccess(1000);
            PlayerPrefs.SetInt("ads", 1);
        }
    }
}

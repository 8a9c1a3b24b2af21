/*
 * Cash shop screen. When a rewarded video is available, the watch button shows it, credits 1000
 * cash at once through PurchaseSuccess, and sets PlayerPrefs "ads" to 1.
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
		
	}

	public void On4999CashClick()
	{
		
	}

	public void On10000CashClick()
	{
		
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

/*
 * On Start this sets the "ads" PlayerPrefs key to 0 and subscribes handlers to seven
 * rewarded-video events. It then initialises ironSource with the app key and shows a rewarded
 * video straight away if one is ready. The handlers have empty bodies, so the events change no
 * state here.
 */
using UnityEngine;

public class irnSource : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		PlayerPrefs.SetInt("ads" ,0);
		
			// The handlers are attached before init, so events raised during or soon after
			// initialisation reach them.
			IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
			IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
			IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
			IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
			IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
			IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
			IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;

			IronSource.Agent.init("YOUR_IRONSOURCE_APP_KEY");

			// Availability is checked only once, right after init. If no video is ready at this
			// moment, this script never tries to show one later.
			if (IronSource.Agent.isRewardedVideoAvailable())
			{	    IronSource.Agent.showRewardedVideo();

			}

		
		}
		
		void RewardedVideoAdOpenedEvent()
		{
		}
		
		void RewardedVideoAdClosedEvent()
		{
		}
		
		void RewardedVideoAvailabilityChangedEvent(bool available)
		{
            bool rewardedVideoAvailability = available;
		}
		
		void RewardedVideoAdStartedEvent()
		{
		}
		
		void RewardedVideoAdEndedEvent()
		{
		}

		/// <summary>
		/// Nothing is credited here. Cash for videos is added by _ManageUI.GiveReward.
		/// </summary>
		void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
		{
		}
		void RewardedVideoAdShowFailedEvent(IronSourceError error)
		{
		}

}

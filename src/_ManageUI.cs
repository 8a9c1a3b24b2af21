/*
 * Main menu button handlers. OnEnable loads the saved config and shows the cash total. The video
 * buttons (once the ad reports the video watched) and InviteFriends add cash to
 * ConfigSaver.CONFIG_SAVER, refresh the label and save. The other buttons open store pages, share
 * text or show Google Play Games screens.
 */
using UnityEngine;
using UnityEngine.UI;
using ZENVOVIK;
using UnityEngine.SceneManagement;

public class _ManageUI : MonoBehaviour 
{
    [SerializeField]
    private Text m_CashText;
    [SerializeField]
    private GameObject m_CongratsPopUp;
    [SerializeField]
    private EasyTween m_CashRecievedTween;
    [SerializeField]
    private AudioSource m_CashAudio;
    // The reward of the video a button asked for, credited when the ad reports it watched.
    private int m_VideoCash;
    private RewardedVideoType m_VideoType;

    void OnEnable()
    {
        // This runs before any read of CONFIG_SAVER. GiveReward and InviteFriends rely on it
        // having already run when the menu was enabled.
        ConfigSaver.LoadIfNotExists();
        m_CashText.text = "$ " + ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
    }

    void OnDisable()
    {
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
    }

    public void LoadTheGame()
    {
        SceneManager.LoadScene("Loading");
    }

    public void RateTheUs()
    {
        // This opens the Play Store page built from the bundle identifier. FacebookLikes below
        // opens the same page.
        Application.OpenURL("market://details?id=" + SuperConfigurator.BUNDLE_IDENTIFIER);
    }
    public void MoreGames()
    {
        SolveDor.Ad.InHouseAd.Instance.SendAdRequest();
    }

    public void FacebookLikes()
    {
        Application.OpenURL("market://details?id=" + SuperConfigurator.BUNDLE_IDENTIFIER);
    }

    public void OnClickShare()
    {
        // The share text has the store link appended, and PRODUCT_NAME is passed as the second
        // argument.
        SunShineNativeShare.ShareText("Download the Vice Spider Rope Hero from here https://play.google.com/store/apps/details?id=" + SuperConfigurator.BUNDLE_IDENTIFIER, SuperConfigurator.PRODUCT_NAME);
    }

    public void OnAchievementClick()
    {
        GPGSManager.Instance.ShowAchievement();
    }

    public void OnLeaderboardClick()
    {
        GPGSManager.Instance.ShowLeaderboard();
    }

    public void OnWatchVideo()
    {
        // If no video is available, nothing happens and no message is shown.
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            m_VideoCash = 1000;
            m_VideoType = RewardedVideoType.CashPurchase;
            IronSource.Agent.showRewardedVideo();
        }
    }

    public void OnWatchVideox2()
    {
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            m_VideoCash = 2500;
            m_VideoType = RewardedVideoType.CashPurchase;
            IronSource.Agent.showRewardedVideo();
        }
    }

    // A video that no menu button asked for (at start, for a hero) leaves the type None and credits nothing.
    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        GiveReward(m_VideoCash, m_VideoType);
        m_VideoType = RewardedVideoType.None;
    }

    /// <summary>
    /// Only CashPurchase credits anything. The popup shows only for amounts under 2500: 1000 turns
    /// it on, while 2500 turns it off. The tween and sound play in both cases, and the total is
    /// saved last.
    /// </summary>
    private void GiveReward(int cash, RewardedVideoType rewardedVideoType)
    {
        if (rewardedVideoType == RewardedVideoType.CashPurchase)
        {
            ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash += cash;
            m_CashText.text = "$ " + ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;
            if (cash < 2500)
            {
                m_CongratsPopUp.SetActive(true);
            }
            else
            {
                m_CongratsPopUp.SetActive(false);
            }
            m_CashRecievedTween.OpenCloseObjectAnimation();
            m_CashAudio.Play();
            ConfigSaver.CONFIG_SAVER.SaveConfig();
        }
    }

    /// <summary>
    /// Adds 2000 on every press, with no limit. The config is saved before the label is updated.
    /// </summary>
    public void InviteFriends()
    {
        ZENVOVIK.ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash += 2000;
        ZENVOVIK.ConfigSaver.CONFIG_SAVER.SaveConfig();
        m_CashText.text = "$ " + ZENVOVIK.ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;
    }
}

/*
 * Shows a cross-promotion banner. SendAdRequest downloads a JSON ad list and picks a random ad. An
 * ad with no bundle ID is never shown; if its bundle ID matches this game's, the next ad is used
 * instead. The chosen ad's image is then downloaded, and only after that arrives are the image,
 * name and banner shown. OpenNextAd cycles through the same list and OpenGameLink opens a market
 * link for the current ad. Both rely on a successful SendAdRequest having filled m_GameAd.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SolveDor.Ad
{
    public class InHouseAd : MonoBehaviour
    {
        private string m_BaseUrl = "http://ads.example/files/inhouseads.php";
        private GameAd m_GameAd;
        private GameAd.AdData m_CurrentAd;
        private int m_CurrentAdId;

        [SerializeField]
        private GameObject m_AdGameObj;
        [SerializeField]
        private RawImage m_GameImage;
        [SerializeField]
        private Text m_GameNameText;

        private static InHouseAd m_Instance;
        public static InHouseAd Instance
        {
            get
            {
                // The first access searches the scene. If no instance exists, every access
                // searches again and returns null.
                if (m_Instance == null)
                {
                    m_Instance = FindObjectOfType<InHouseAd>();
                }

                return m_Instance;
            }
        }

        void Start()
        {

        }

        public void SendAdRequest()
        {
            SendUrlRequest(m_BaseUrl);
        }

        private void SendUrlRequest(string url)
        {
            WWW www = new WWW(url);
            StartCoroutine(WaitForUrlRequest(www));
        }

        private IEnumerator WaitForUrlRequest(WWW www)
        {
            yield return www;

            // On a network error nothing else happens, so the banner stays hidden.
            if (www.error == null)
            {
                m_GameAd = JsonUtility.FromJson<GameAd>(www.text);
                // The int overload of Random.Range excludes its maximum, so 4 ads give an index
                // from 0 to 3.
                m_CurrentAdId = Random.Range(0, m_GameAd.Ads.Length);
                m_CurrentAd = m_GameAd.Ads[m_CurrentAdId];
                ShowAd();
            }
        }

        private IEnumerator WaitAndLoadImage(string imageUrl)
        {
            WWW wwwImage = new WWW(imageUrl);
            yield return wwwImage;

            if (wwwImage.error == null)
            {
                m_GameImage.texture = wwwImage.texture;
                m_GameNameText.text = m_CurrentAd.Name;
                // The banner only appears after the image download succeeds; a failed image leaves
                // it hidden.
                m_AdGameObj.SetActive(true);
            }
        }

        private void ShowAd()
        {
            if (m_CurrentAd.BundleID != string.Empty)
            {
                //If this ad is for this very game, move on to the next ad
                if (m_CurrentAd.BundleID == ZENVOVIK.SuperConfigurator.BUNDLE_IDENTIFIER)
                {
                    // Steps forward one ad, and the image of that next ad is what gets loaded.
                    LoadNextAd();
                }
                StartCoroutine(WaitAndLoadImage(m_CurrentAd.ImagePath));
            }
        }

        private void LoadNextAd()
        {
            m_CurrentAdId++;
            // Wraps around to the start; with 4 ads, index 3 moves to 0.
            if (m_CurrentAdId > m_GameAd.Ads.Length - 1)
            {
                m_CurrentAdId = 0;
            }

            m_CurrentAd = m_GameAd.Ads[m_CurrentAdId];
        }

        public void OpenNextAd()
        {
            LoadNextAd();
            ShowAd();
        }

        public void OpenGameLink()
        {
            // Ads without a bundle ID open nothing.
            if (m_CurrentAd.BundleID != string.Empty)
            {
                Application.OpenURL("market://details?id=" + m_CurrentAd.BundleID);
            }
        }
    }
}

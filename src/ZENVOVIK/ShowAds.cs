/*
 * ShowFirstVideo is empty; it is called from Start and once more on the first Update.
 */
using ZENVOVIK;
using UnityEngine;

namespace ZENVOVIK {
    public class ShowAds : MonoBehaviour
    {
        bool showFirstVideo = true;

        // Use this for initialization
        void Start()
        {
            ShowFirstVideo();
        }

        //Starting video
        void ShowFirstVideo()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // The flag is cleared on the first frame, so this branch runs exactly once.
            if (showFirstVideo)
            {
                showFirstVideo = false;
                ShowFirstVideo();
            }
        }
    }
}

/*
 * Holds an array of ad entries, each with a name, a bundle ID and an image path; both structs are
 * marked Serializable so serializers can fill them from data.
 */
using System;

namespace SolveDor.Ad
{
    [Serializable]
    public struct GameAd
    {
        public AdData[] Ads;

        [Serializable]
        public struct AdData
        {
            public string Name;
            public string BundleID;
            public string ImagePath;
        }
    }
}

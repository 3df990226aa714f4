// Stand-in for Google's Mobile Ads plug-in for Unity (GoogleMobileAds.Api), an ad service that can't
// be reached here: it shows no ad and logs the app id it was started with.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            Debug.Log("MobileAds started with app id " + appId + "; no ad is shown");
        }
    }
}

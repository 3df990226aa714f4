// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements), an ad service that can't be reached
// here: it shows nothing and logs the request.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Show(string placementId)
        {
            Debug.Log("Advertisement: ad " + placementId + " requested; nothing is shown");
        }
    }
}

/*
 * Requests the "video" ad placement through Advertisement.Show.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdManager : MonoBehaviour
{
    public static void showUnityVideoAd()
    {
        Advertisement.Show("video");
    }
}

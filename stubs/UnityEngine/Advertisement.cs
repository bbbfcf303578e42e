// Stand-in for the Unity Ads service, which is not rebuilt here: an ad is always ready, and showing one
// only logs it.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady() => true;

        public static void Show(string placementId = "video") => Debug.Log("Ad shown: " + placementId);
    }
}

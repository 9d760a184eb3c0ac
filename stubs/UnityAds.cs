// Stand-in for the Unity Ads service (not its code): no ad network here. An ad is ready unless a
// test clears Ready; a rewarded ad ends Finished unless a test chooses another result.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool Ready = true;
        public static ShowResult Result = ShowResult.Finished;

        public static bool IsReady() => Ready;
        public static bool IsReady(string placementId) => Ready;

        public static void Show() => Debug.Log("Unity Ads: interstitial shown");

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Unity Ads: " + placementId + " shown, " + Result);
            options?.resultCallback?.Invoke(Result);
        }
    }
}

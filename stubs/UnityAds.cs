// Stand-in for the Unity Ads service (UnityEngine.Advertisements), not the ad network: a video is
// always ready, showing it prints its placement, and the player watches it to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady() => true;

        public static void Show(string placementId, ShowOptions options = null)
        {
            Console.WriteLine("video shown: " + placementId);
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}

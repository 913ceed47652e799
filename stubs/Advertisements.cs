// Stand-in for the ad service (UnityEngine.Advertisements): prints the ad it shows and reports a rewarded
// video as watched.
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
        public static void Show(string placementId, ShowOptions showOptions = null)
        {
            Console.WriteLine("[ad] " + (showOptions == null ? "interstitial " : "rewarded video, watched: ") + placementId);
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }

        public static class Banner
        {
            public static void Show(string placementId) => Console.WriteLine("[ad] banner " + placementId);
            public static void Hide() => Console.WriteLine("[ad] banner hidden");
        }
    }
}

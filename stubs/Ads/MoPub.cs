// Stand-in for the MoPub ads SDK that the game's AdMopub wraps.
// No ad is fetched on this machine: an ad is always ready, so every load reports success at once.
// (Showing is the game's own AdPlacement.ShowVideoAd: it plays at once and reports the video watched to the end.)
using System;

namespace MoPubSDK
{
    public static class MoPub
    {
        /// <summary>The ad unit the SDK was started with (null before InitializeSdk).</summary>
        static string _adUnitId;

        public static void InitializeSdk(string adUnitId)
        {
            _adUnitId = adUnitId;
        }

        /// <summary>Loads the rewarded video of an ad unit; onLoaded(true) when it is ready to play.</summary>
        public static void RequestRewardedVideo(string adUnitId, Action<bool> onLoaded)
        {
            // Runs inside the request, before it returns. A real network load completes later and
            // can fail.
            onLoaded(true);
        }
    }
}

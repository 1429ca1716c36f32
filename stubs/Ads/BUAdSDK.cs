// Stand-in for the Pangle ("BUAd", ByteDance) ads SDK that the game's BUAdSDKManager and AdBUD wrap.
// No ad is fetched on this machine: an ad is always ready, so every load reports success at once.
// (Showing is the game's own AdPlacement.ShowVideoAd: it plays at once and reports the video watched to the end.)
using System;

namespace BUAd
{
    public static class BUAdSDK
    {
        /// <summary>The app id the SDK was started with (null before Init).</summary>
        static string _appId;

        public static void Init(string appId)
        {
            _appId = appId;
        }

        /// <summary>Loads the rewarded video of an ad slot; onLoaded(true) when it is ready to play.</summary>
        public static void LoadRewardVideoAd(string codeId, Action<bool> onLoaded)
        {
            // Runs inside the load call, before it returns. A real network load completes later
            // and can fail.
            onLoaded(true);
        }
    }
}

// Stand-in for the AppsFlyer attribution and analytics SDK, which the game's GameSDK.ChannelManager and
// TransferManager report to. Analytics go nowhere from this machine: the SDK keeps its settings and drops events.
using System.Collections.Generic;

namespace AppsFlyerSDK
{
    public static class AppsFlyer
    {
        static string _devKey;
        static string _appId;
        static bool _started;

        public static void initSDK(string devKey, string appId)
        {
            _devKey = devKey;
            _appId = appId;
        }

        public static void startSDK()
        {
            // The real SDK begins sending sessions and events here; this stub only sets a flag
            // that no call reads.
            _started = true;
        }

        /// <summary>An in-app event with its values: dropped (nothing leaves this machine).</summary>
        public static void sendEvent(string eventName, Dictionary<string, string> eventValues)
        {
        }
    }
}

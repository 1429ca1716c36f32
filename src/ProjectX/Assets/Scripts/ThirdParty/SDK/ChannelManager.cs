/*
 * Wraps AppsFlyer for one-time setup and analytics events, and passes account-SDK setup on to
 * FacebookManager. Each Tracking method builds a fresh string-to-string dictionary, converts
 * numbers with ToString, and hands it to SendEvent with a fixed event name. SendEvent silently
 * drops events until InitAppsflyer has run, so anything tracked before that is lost rather than
 * queued. InitAppsflyer makes its init and start calls at most once per instance.
 */
using System.Collections.Generic;
using AppsFlyerSDK;
using GamePurchasing;

namespace GameSDK
{
    // 渠道SDK: AppsFlyer数据统计, 账号SDK(Facebook)
    public class ChannelManager : SingletonData<ChannelManager>
    {
        /// <summary>
        /// Both values are passed to AppsFlyer.initSDK as the dev key and the app id.
        /// </summary>
        public const string AppsFlyerDevKey = "YOUR_APPSFLYER_DEV_KEY";
        public const string AppsFlyerAppId = "YOUR_APPSFLYER_APP_ID";

        private bool _appsflyerInited;

        public void InitAppsflyer()
        {
            if (_appsflyerInited)
            {
                return;
            }
            // initSDK is called before startSDK, and the flag is set only after both return, so an
            // exception leaves it false and a later call tries again.
            AppsFlyer.initSDK(AppsFlyerDevKey, AppsFlyerAppId);
            AppsFlyer.startSDK();
            _appsflyerInited = true;
        }

        // 初始化或激活账号SDK(Facebook), 回到游戏时也调用
        public void InitOrActiviteAccountSDK()
        {
            // This only forwards, so each repeated call reaches InitOrActivate again.
            DataHandler<FacebookManager>.Instance.InitOrActivate();
        }

        // 内购成功
        public void TrackingPurchaseEvent(IAPData data)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            values["af_revenue"] = data.price.ToString();
            values["af_currency"] = data.currency;
            values["af_content_id"] = data.storeProductID;
            values["af_order_id"] = data.transactionID;
            SendEvent("af_purchase", values);
        }

        // 观看广告
        public void TrackingAdView(string userId, string adType, string currency, int chapterId, string adScene, int userLevel)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            values["user_id"] = userId;
            values["ad_type"] = adType;
            values["af_currency"] = currency;
            // Numeric fields are sent as their ToString text, so chapterId 12 becomes "12".
            values["chapter_id"] = chapterId.ToString();
            values["ad_scene"] = adScene;
            values["user_level"] = userLevel.ToString();
            SendEvent("af_ad_view", values);
        }

        // 展示广告
        public void TrackingAdShow(string userId, string adType, int chapterId, string adScene)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            values["user_id"] = userId;
            values["ad_type"] = adType;
            values["chapter_id"] = chapterId.ToString();
            values["ad_scene"] = adScene;
            SendEvent("af_ad_show", values);
        }

        // 在线时长(秒)
        public void TrackingAliveTime(string userId, float interval)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            values["user_id"] = userId;
            // The cast truncates the seconds, so 59.9 is sent as "59".
            values["alive_time"] = ((int)interval).ToString();
            SendEvent("alive_time", values);
        }

        // 绑定第三方账号
        public void TrackingBinding(string userId, string platform)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            values["user_id"] = userId;
            values["platform"] = platform;
            SendEvent("binding", values);
        }

        // 留存
        public void TrackingRetentionEvent(string userId)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            values["user_id"] = userId;
            // This event carries only user_id, and the event name alone marks the retention.
            SendEvent("retention", values);
        }

        private void SendEvent(string eventName, Dictionary<string, string> values)
        {
            if (!_appsflyerInited)
            {
                return;
            }
            AppsFlyer.sendEvent(eventName, values);
        }
    }
}

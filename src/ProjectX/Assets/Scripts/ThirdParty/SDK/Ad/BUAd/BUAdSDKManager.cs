/*
 * Starts the BUAd ads SDK by passing its fixed app id to BUAdSDK.Init.
 */
using BUAd;

// 穿山甲(BUAd)广告SDK初始化
public static class BUAdSDKManager
{
    public const string AppId = "YOUR_BUAD_APP_ID";

    public static void InitManager()
    {
        BUAdSDK.Init(AppId);
    }
}

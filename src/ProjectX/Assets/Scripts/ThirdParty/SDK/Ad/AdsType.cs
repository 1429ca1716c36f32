public enum AdsType
{
    RewardVideo = 0,    // 激励视频
    InterstitialAd = 1, // 插屏广告
}

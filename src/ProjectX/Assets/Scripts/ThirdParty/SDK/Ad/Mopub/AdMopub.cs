/*
 * Sets up MoPub rewarded video. It initializes the SDK with the unit id, builds one placement for
 * that id, registers it under RewardVideo and routes the placement's events to the network's
 * handlers.
 */
using MoPubSDK;

// Mopub广告, 非中国用户使用
public class AdMopub : AdNetwork
{
    protected string _rewardedVideoUnitId;

    public override void InitData()
    {
        base.InitData();
        _rewardedVideoUnitId = "YOUR_MOPUB_REWARDED_VIDEO_ID";
        MoPub.InitializeSdk(_rewardedVideoUnitId);

        AdMopubRewardVideo rewardedVideoAd = new AdMopubRewardVideo();
        rewardedVideoAd.InitData(_rewardedVideoUnitId);
        placements.Add(AdsType.RewardVideo, rewardedVideoAd);
        rewardedVideoAd.requestAdResultEvent += OnRequestAdResult;
        rewardedVideoAd.requestAdTimeoutEvent += OnRequestAdTimeout;
        rewardedVideoAd.playAdResultEvent += OnPlayAdResult;
    }
}

// 穿山甲(BUAd)广告, 中国用户使用
public class AdBUD : AdNetwork
{
    protected string _rewardedVideoCodeId;

    public override void InitData()
    {
        base.InitData();
        _rewardedVideoCodeId = "YOUR_BUAD_REWARDED_VIDEO_ID";

        // One rewarded-video placement is built with the code id and registered under
        // AdsType.RewardVideo.
        AdBUDRewardVideo rewardedVideoAd = new AdBUDRewardVideo();
        rewardedVideoAd.InitData(_rewardedVideoCodeId);
        placements.Add(AdsType.RewardVideo, rewardedVideoAd);
        // The placement's request, timeout and play results go to handlers inherited from
        // AdNetwork.
        rewardedVideoAd.requestAdResultEvent += OnRequestAdResult;
        rewardedVideoAd.requestAdTimeoutEvent += OnRequestAdTimeout;
        rewardedVideoAd.playAdResultEvent += OnPlayAdResult;
    }
}

/*
 * Rewarded-video placement for BUAd: it tags itself RewardVideo and asks BUAdSDK to load with its
 * id on each request.
 */
using BUAd;

public class AdBUDRewardVideo : AdPlacement
{
    public override void InitData(string placementId)
    {
        base.InitData(placementId);
        type = AdsType.RewardVideo;
    }

    override protected void DoRequestVideoAd()
    {
        base.DoRequestVideoAd();
        BUAdSDK.LoadRewardVideoAd(placementId, RequestAdWithResult);
    }
}

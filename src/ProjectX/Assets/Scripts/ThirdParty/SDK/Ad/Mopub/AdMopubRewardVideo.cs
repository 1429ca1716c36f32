/*
 * Rewarded-video placement for MoPub: it tags itself RewardVideo and asks MoPub for a video with
 * its id on each request.
 */
using MoPubSDK;

public class AdMopubRewardVideo : AdPlacement
{
    public override void InitData(string placementId)
    {
        base.InitData(placementId);
        type = AdsType.RewardVideo;
    }

    override protected void DoRequestVideoAd()
    {
        base.DoRequestVideoAd();
        MoPub.RequestRewardedVideo(placementId, RequestAdWithResult);
    }
}

/*
 * Test interstitial slot. Every request succeeds at once. `DoShowVideoAd` starts ad sound, shows
 * loading and schedules `PlayAdFinished` after 3 seconds. `PlayAdFinished` reports a rewarded
 * result when `playStatus` is Show, hides loading and requests the next ad.
 */
using FairyGUI;
using UnityEngine;

public class AdTestInterstitial : AdPlacement
{
    public override void InitData(string placementId)
    {
        base.InitData(placementId);
        type = AdsType.InterstitialAd;
    }

    /// <summary>
    /// Cancels a pending finish timer before the base clears the other timers.
    /// </summary>
    public override void OnDestroy()
    {
        Timers.inst.Remove(PlayAdFinished);
        base.OnDestroy();
    }

    override protected void DoRequestVideoAd()
    {
        base.DoRequestVideoAd();
        // Reports success synchronously, so `status` is already Success when `RequestVideoAd`
        // returns.
        RequestAdWithResult(true);
    }

    override protected bool DoShowVideoAd()
    {
        GameSoundManager.playAds();
        Timers.inst.Add(3.0f, 1, PlayAdFinished);
        GameLib.NotificationCenter.NotificationCenter.Default.Post("NetworkLoading", null, true);
        return base.DoShowVideoAd();
    }

    public void PlayAdFinished(object param = null)
    {
        Debug.Log("Test PlayAdFinished");
        if (playStatus == AdsPlayStatus.Show)
        {
            PlayAdWithResult(true);
        }
        GameLib.NotificationCenter.NotificationCenter.Default.Post("NetworkLoading", null, false);
        ScheduleRequestVideoAd(0);
    }
}

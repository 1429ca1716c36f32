/*
 * Runs a revive countdown in battle: a per-frame timer takes frame time from a 10-second budget,
 * shows the rounded-up remainder and closes once it drops below zero. The ads button pauses the
 * countdown and asks for a rewarded video. On success it logs analytics, records the result and
 * closes; on failure it restarts the countdown. Closing stops the timer and passes the recorded
 * result to the constructor's callback, which is false unless an ad reported success.
 */
using FairyGUI;
using UnityEngine;
using ReviveUI;

/// <summary>
/// 战斗 -> 继续游戏页面
/// </summary>
public class ReviveWindow : BattleWindow<ReviveMainNode>
{

    private System.Action<bool> _callback;
    private bool _reviveResult;
    private float _reviveTime = 10.0f;
    private BaseUISource _uiSource;

    public ReviveWindow(System.Action<bool> callback) : base()
    {
        this._callback = callback;
        _uiSource = new BaseUISource(true, "ReviveUI");
        this.AddUISource(this._uiSource);

        this.PackageName = "ReviveUI";
        this.ResourceName = "ReviveMainNode";
    }

    public override void Dispose()
    {
        Timers.inst.Remove(updateTime);
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();

        this.mainNode.adapterNode.mainNode.adsBtn.onClick.Add(this.adsBtnEvent);
        this.mainNode.adapterNode.mainNode.fullBtn.onClick.Add(this.fullBtnEvent);

		Timers.inst.AddUpdate(updateTime);

        if (this.mainNode.adapterNode.mainNode.adsBtn.visible)
        {
            TransferManager.gt_ad_button_show("复活", "revive");
        }
    }

    void adsBtnEvent()
    {
        // Stops the countdown while the ad plays, so the window cannot time out and report no
        // revive mid-ad.
        Timers.inst.Remove(updateTime);

        TransferManager.gt_ad_button_click("复活", "revive");

        var isShow = educationNode.playRewardedVideoAd("revive", "revive_click", this.playAdsResult);

        TransferManager.gt_ad_show("复活", "revive", isShow);
    }

    void playAdsResult(bool result)
    {
        TransferManager.gt_ad_show_end("复活", "revive", result);

        if (result)
        {
            var mode = educationData.chapterData.endlessStage ? "无尽模式" : "关卡模式";
            TransferManager.gt_revive(mode, educationData.chapterData.chapterId, "激励视频广告获得");
            // Endless runs are reported with chapter id 1000 and "1000" as the stage text; stage
            // runs use their chapter id for both.
            var chapterId = educationData.chapterData.endlessStage ? 1000 : educationData.chapterData.chapterId;
            var stageId = chapterId.ToString();
            TransferManager.gt_start_play(mode, chapterId, stageId, educationData.chapterData.isContinue);
            _reviveResult = result;
            this.CloseBtnEvent();
        } else
        {
            Timers.inst.AddUpdate(updateTime);
        }
    }

    private void updateTime(object param = null)
    {
        _reviveTime -= Time.deltaTime;
		// Example: 2.3 seconds left shows "3", and a negative remainder is clamped to show "0"
		// just before the close below.
		this.mainNode.adapterNode.mainNode.timeLabel.text = Mathf.CeilToInt(Mathf.Max(0.0f, _reviveTime)).ToString();
        if (_reviveTime < 0.0f)
        {
            this.CloseBtnEvent();
        }
    }

    void fullBtnEvent()
    {
        // Each tap cuts a second, clamped at zero; the next frame then takes it below zero and
        // updateTime closes the window.
        this._reviveTime = Mathf.Max(this._reviveTime - 1.0f,0.0f);
    }

    public override void CloseBtnEvent()
    {
        Timers.inst.Remove(updateTime);
        if (this._callback != null)
        {
            this._callback(this._reviveResult);
        }
        base.CloseBtnEvent();
    }

    public void autoSelectBook()
    {
        // Runs the ad-success path directly, with its analytics, result and close, without playing
        // any ad.
        this.playAdsResult(true);
    }
}

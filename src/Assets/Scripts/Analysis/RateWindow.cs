/*
 * Shows a rating popup and turns the picked star index into a score on the rate button. Scores 1
 * to 3 open an alert whose confirm button sends mail feedback; any other score opens the review
 * URL. Either way the window hides at once. The UI package added in the constructor is released in
 * Dispose.
 */
using FairyGUI;
using UnityEngine;
using RateUI;
using CommonUI;

public class RateWindow : PopupWindow<RateMainNode>
{
    private BaseUISource _uiSource;

    public RateWindow() : base()
    {
        _uiSource = new BaseUISource(true, "RateUI");
        this.AddUISource(_uiSource);

        this.PackageName = "RateUI";
        this.ResourceName = "RateMainNode";
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        // Index 4 is a score of 5 in rateBtnEvent, so a tap without changing the selection goes to
        // the review URL.
        this.mainNode.adapterNode.mainNode.status.selectedIndex = 4;
        this.mainNode.adapterNode.mainNode.rateBtn.onClick.Add(this.rateBtnEvent);
    }

    void rateBtnEvent()
    {
        Common.SetIntegerToUserDefaults(1, "NextRateCount");
        var rate = this.mainNode.adapterNode.mainNode.status.selectedIndex + 1;
        // Example: index 2 gives rate 3 and the feedback alert, while index 4 gives rate 5 and the
        // review URL.
        if (rate < 4 && rate > 0)
        { // 低分反馈
            var title = Common.LocalizedStringForKey("rateFeedbackTitle");
            var content = Common.LocalizedStringForKey("rateFeedbackContent");
            var okTitle = Common.LocalizedStringForKey("OkTitle");
            var window = new CommonUI.SimpleAlertWindow(title, content, SimpleAlertWindowType.ConfirmBtn, this.gotoFeedback, null, okTitle);
            SingletonData<PopupManager>.Instance.ShowWindow(window);
        }
        else
        {
            Application.OpenURL(CommonConfig.GetReviewUrl());
        }
        this.HideImmediately();
    }

    void gotoFeedback()
    {
        Feedback.mailFeedback();
    }
}

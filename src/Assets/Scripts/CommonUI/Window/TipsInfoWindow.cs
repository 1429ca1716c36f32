/*
 * Popup with a localized title and content, plus an info button whose label is localized and whose
 * click opens mail feedback.
 */
using UnityEngine;
using CommonUI;
using FairyGUI;

public class TipsInfoWindow : PopupWindow<TipsInfoMainNode> {
    
    public TipsInfoWindow() : base() {
        PackageName = "CommonUI";
        ResourceName = "TipsInfoMainNode";
    }


    public override void Dispose() {
        base.Dispose();
    }


    protected override void OnInit() {
        base.OnInit();

        mainNode.adapterNode.mainNode.titleLabel.text = Common.LocalizedStringForKey("暂未开放");

        mainNode.adapterNode.mainNode.contentLabel.text = Common.LocalizedStringForKey("如果你对游戏有扩展意见！");


        mainNode.adapterNode.mainNode.infoBtn.onClick.Add(infoEvent);
        mainNode.adapterNode.mainNode.infoBtn.label.text = Common.LocalizedStringForKey("意见邮箱地址！");
    }


    /// <summary>
    /// Calls Feedback.mailFeedback with null; the button does nothing else.
    /// </summary>
    private void infoEvent() {
        Feedback.mailFeedback(null);
    }
}

/*
 * Shows the endless mode rules with one confirm button that closes the window, and closing runs
 * the caller's callback once.
 */
using UnityEngine;
using FairyGUI;
using System;
using UnityEngine.SceneManagement;
using DG.Tweening;

using GamePurchasing;
using GameEducationUI;

public class EndlessRulesWindow : PopupWindow<GameEducationUI.EndlessRulesMainNode>
{
	BaseUISource _uiSource;
    /// <summary>
    /// The caller's action; triggerCallback runs it at most once.
    /// </summary>
    System.Action _callback;

    public EndlessRulesWindow( System.Action callback )
    {
        this._uiSource = new BaseUISource(true, new string[] { 
            "GameEducationUI"
        });
        AddUISource( this._uiSource );

        this.PackageName = "GameEducationUI";
        this.ResourceName = "EndlessRulesMainNode";
		this.ProhibitAppQuit = false;
        this._callback = callback;
    }

    public override void Dispose()
    {
        this._uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
		mainNode.adapterNode.mainNode.descNode.descLabel.text = Common.LocalizedStringForKey("无尽模式规则");

        // The button named adsBtn acts as the confirm button and goes straight to CloseBtnEvent.
        mainNode.adapterNode.mainNode.adsBtn.onClick.Add(CloseBtnEvent);
        mainNode.adapterNode.mainNode.adsBtn.GetChild("titleLabel").text = Common.LocalizedStringForKey("确定");
    }

    void triggerCallback() {
        if (this._callback != null) {
            this._callback();
            // Clearing the callback after the call means a second close does not run it again.
            this._callback = null;
        }
    }

    public override void CloseBtnEvent()
    {
        base.CloseBtnEvent();
        triggerCallback();
    }
}

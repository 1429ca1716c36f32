/*
 * Shows one buff with a plain get button and, when educationData.hasUnlockAdsBuff is true, a
 * doubling ad button. The get button adds the buff with the flag set to false; a successful ad
 * adds it with the flag set to true. Both paths close the window and then fire the callback once.
 * The window subscribes to educationNode.changeAutoSelectEvent so button handlers and touch follow
 * the autoSelecting state, and it unsubscribes in Dispose. The auto-select methods play an effect
 * on the get button that ends in getBtnEvent.
 */
using System;
using GameEducationUI;
using UnityEngine;
using WeaponUI;

public class GetBuffWindow : BattleWindow<GetBuffMainNode>
{
    private BaseUISource _uiSource;
    /// <summary>
    /// Runs at most once: triggerCallback clears it after invoking it.
    /// </summary>
    private Action _callback;
    private BuffConfig _buffConfig;
    private HeroData _heroData;
    /// <summary>
    /// Blocks autoSelectBook from running twice; it is reset at the end of OnInit.
    /// </summary>
    private bool _autoSelected;

    public GetBuffWindow(BuffConfig buffConfig, Action callback)
    {
        _uiSource = new BaseUISource(true, new string[]
        {
            "WeaponUI"
        });
        AddUISource(_uiSource);
        PackageName = "WeaponUI";
        ResourceName = "GetBuffMainNode";
        _buffConfig = buffConfig;
        _callback = callback;
    }

    public override void Dispose()
    {
        // Unsubscribes first, so educationNode no longer calls changeAutoSelectEvent on a disposed
        // window.
        educationNode.changeAutoSelectEvent -= changeAutoSelectEvent;
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();

        _heroData = educationNode.unitMgr.hero.heroData;

        mainNode.adapterNode.mainNode.titleLabel.text = Common.LocalizedStringForKey("恭喜少侠获得了");
        mainNode.adapterNode.mainNode.getBtn.title = Common.LocalizedStringForKey("获得提升");
        // The localized title is also copied into the button's child label.
        mainNode.adapterNode.mainNode.getBtn.GetChild("titleLabel").text = mainNode.adapterNode.mainNode.getBtn.title;

        mainNode.adapterNode.mainNode.adsBtn.title = Common.LocalizedStringForKey("次数X2");
        // The same flag picks the page and decides whether the ad-shown tracking event is sent.
        bool isShow = educationData.hasUnlockAdsBuff;
        if (isShow)
        {
            TransferManager.gt_ad_button_show("多倍奖励", "upgradebuff");
        }
        mainNode.adapterNode.mainNode.page.selectedPage = isShow ? "ads" : "normal";

        mainNode.adapterNode.mainNode.iconNode.url = _buffConfig.url;
        mainNode.adapterNode.mainNode.nameLabel.text = Common.LocalizedStringForKey(_buffConfig.title);
        mainNode.adapterNode.mainNode.descLabel.text = _buffConfig.getDescString();

        // Applies the current autoSelecting state now and attaches handlers when touch is allowed;
        // the subscription then handles later changes.
        changeAutoSelectEvent();
        educationNode.changeAutoSelectEvent += changeAutoSelectEvent;

        _autoSelected = false;
    }

    private void getBtnEvent()
    {
        educationNode.unitMgr.hero.addBuff(_buffConfig, false);
        doClose();
    }

    private void adsBtnEvent()
    {
        TransferManager.gt_ad_button_click("多倍奖励", "upgradebuff");

        // Reports whether the ad could be shown; the outcome arrives later in playAdsResult.
        var isCanShow = educationNode.playRewardedVideoAd("upgradebuff", "ad_upgradebuff_click_button", playAdsResult);
        TransferManager.gt_ad_show("多倍奖励", "upgradebuff", isCanShow);
    }

    /// <summary>
    /// A failed or skipped ad adds nothing and keeps the window open.
    /// </summary>
    private void playAdsResult(bool result)
    {
        TransferManager.gt_ad_show_end("多倍奖励", "upgradebuff", result);
        if (result)
        {
            educationNode.unitMgr.hero.addBuff(_buffConfig, true);
            doClose();
        }
    }

    private void triggerCallback()
    {
        if (_callback != null)
        {
            _callback();
            _callback = null;
        }
    }

    /// <summary>
    /// Closes the window first, then fires the callback.
    /// </summary>
    public void doClose()
    {
		this.CloseBtnEvent();
		this.triggerCallback();
    }

    /// <summary>
    /// One-shot auto pick: it disables touch and plays the effect at the button's center, for
    /// example (100, 40) for a 200×80 button, after which getBtnEvent adds the buff and closes.
    /// </summary>
    public void autoSelectBook()
    {
        if (_autoSelected) return;
        _autoSelected = true;
        touchable = false;
        var btn = mainNode.adapterNode.mainNode.getBtn;
        educationNode.createAutoSelectEffect(btn, new Vector2(btn.width * 0.5f, btn.height * 0.5f), getBtnEvent);
    }

    /// <summary>
    /// Has no _autoSelected guard, so each call starts another effect.
    /// </summary>
    public void autoSelectBookByKey()
    {
        touchable = false;
        var btn = mainNode.adapterNode.mainNode.getBtn;
        educationNode.createAutoSelectEffect(btn, new Vector2(btn.width * 0.5f, btn.height * 0.5f), getBtnEvent);
    }

    private void changeAutoSelectEvent()
    {
        // Touch is allowed only while educationNode is not auto-selecting.
        touchable = !educationNode.autoSelecting;
        if (touchable)
        {
            mainNode.adapterNode.mainNode.getBtn.onClick.Add(getBtnEvent);
            mainNode.adapterNode.mainNode.adsBtn.onClick.Add(adsBtnEvent);
        }
        else
        {
            mainNode.adapterNode.mainNode.getBtn.onClick.Remove(getBtnEvent);
            mainNode.adapterNode.mainNode.adsBtn.onClick.Remove(adsBtnEvent);
        }
    }
}

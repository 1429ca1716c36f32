/*
 * Final claim popup for an order or a sold chip, offering the plain reward or an ad-multiplied
 * one. Each constructor runs initWindow, which registers the OrderUI package and creates the
 * reward list, and then adds the single reward from its own data, so only one of _orderData and
 * _soldData is set. OnInit picks the page and multiplier from the matching ad counters. The plain
 * button sells out with false; a successful video scales the counts by the pool's up rate, sells
 * out with true and opens a GetRewardWindow with the scaled list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using GameLib;
using OrderUI;

public class OrderDoubleWindow : PopupWindow<OrderDoubleRewardMainNode>
{
    private BaseUISource _uiSource = null;
    private List<ObjectKeyCount> _rewardList;
    
    private OrderData _orderData;
    private SoldData _soldData;

    public OrderDoubleWindow(OrderData orderData) : base()
    {
        // initWindow has to run before the Add below, since it creates _rewardList.
        initWindow();
        this._orderData = orderData;
        this._rewardList.Add(new ObjectKeyCount(orderData.reward));
    }

    public OrderDoubleWindow(SoldData soldData) : base()
    {
        initWindow();
        this._soldData = soldData;
        this._rewardList.Add(new ObjectKeyCount(soldData.reward));
    }

    private void initWindow()
    {
        _uiSource = new BaseUISource(true, new[] {"OrderUI"});
        this.AddUISource(_uiSource);
        this.PackageName = "OrderUI";
        this.ResourceName = "OrderDoubleRewardMainNode";
        this._rewardList = new List<ObjectKeyCount>();
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }
    protected override void OnInit()
    {
        base.OnInit();
        var main = mainNode.adapterNode.mainNode;

        main.titleLabel.text = Common.LocalizedStringForKey("获得");
        main.getNode.rewardList.itemRenderer = new ListItemRenderer(itemRenderer);
        main.getNode.rewardList.numItems =this._rewardList.Count;
        main.btn4.onClick.Add(btn4Event);
        main.btn5.onClick.Add(btn5Event);
        main.btn5.GetController("status").selectedIndex = 1;
        main.btn4.GetChild("titleLabel").text = Common.LocalizedStringForKey("领取奖励");

        // Orders offer the ad option only when needShowRate is set and ticket ads remain, and sold
        // chips use the dage ad counters. An order without needShowRate falls through to the plain
        // reward page.
        if (_orderData != null && _orderData.needShowRate) {
            main.status.selectedPage = educationData.adsDataRoot.ticketAdsRemainCount > 0 ? "adsReward" : "reward";
            // The displayed multiplier is the order pool's up rate for the current ticket ad
            // count; the same lookup is repeated when the video succeeds.
            var rate = educationData.getOrderPoolData(this._orderData.config.pool).getUpRate(educationData.adsDataRoot.ticketAdsCount);
            main.btn5.title = string.Format(Common.LocalizedStringForKey("{0}倍领取"), rate);
        }else if (_soldData != null) {
            main.status.selectedPage = educationData.adsDataRoot.dageAdsRemainCount > 0 ? "adsReward" : "reward";
            var rate = educationData.getOrderPoolData(this._soldData.pool).getUpRate(educationData.adsDataRoot.dageAdsCount);
            main.btn5.title = string.Format(Common.LocalizedStringForKey("{0}倍领取"), rate);
        }else {
            main.status.selectedPage = "reward";
        }
        // Reads back the page chosen above, so the ad-button show event is logged only when the
        // ads layout was picked.
        if (main.status.selectedPage == "adsReward") {
            TransferManager.gt_ad_button_show("多倍奖励", "dashureward");
        }
    }
    
    private void itemRenderer(int index, GObject obj)
    {
        OrderDoubleRewardShowCellNode node = obj as OrderDoubleRewardShowCellNode;
        ObjectKeyCount dropObject = this._rewardList[index];
        ObjectConfig config = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(dropObject.Key);
        node.page.selectedPage = config.Type;
        node.titleLabel.text = Common.LocalizedStringForKey(config.Title);
        node.countLabel.text = ObjectConvert.toMPString(dropObject.Count);
        // Unlike the mission windows, titles get no line break and non-chip icons use FullUrl.
        if (config.Type == "weaponChip") {
            var weaponConfig = EducationUI.EducationNode.Instance.mainData.getWeaponConfig(config.Fid);
            (node.weaponNode as EducationUI.WeaponChipIconNode).Reload(weaponConfig);
        } else {
            node.iconNode.url = config.FullUrl;
        }
    }

    private void btn4Event()
    {
        // 处理
        if (this._orderData != null) {
            // The plain claim sells out with false, against the true passed after a successful
            // video.
            educationData.soldoutOrder(this._orderData, false);
        } else {
            educationData.soldoutChip(this._soldData, false);
        }
        CloseBtnEvent();
        
    }

    private void btn5Event()
    {
        // The ad scene and click-button keys depend on whether an order or a sold chip is shown.
        if (this._orderData != null) {
            TransferManager.gt_ad_button_click("多倍奖励", "dashureward");
            var ret = EducationUI.EducationNode.Instance.playRewardedVideoAd("dashureward",
                "ad_dashureward_click_button", this.playRewardedVideoRet);
            TransferManager.gt_ad_show("多倍奖励", "dashureward", ret);
        } else {
            TransferManager.gt_ad_button_click("多倍奖励", "dasgereward");
            var ret = EducationUI.EducationNode.Instance.playRewardedVideoAd("dasgereward", "ad_dagereward_click_button",this.playRewardedVideoRet);
            TransferManager.gt_ad_show("多倍奖励", "dasgereward", ret);
        }
    }

    private void playRewardedVideoRet(bool ret)
    {
        TransferManager.gt_ad_show_end("多倍奖励", "dashureward", ret);
        // On failure nothing happens, leaving the plain claim available.
        if (ret) {
            // 广告奖励，根据系数调整奖励内容
            if (_orderData != null) {
                var upRate = educationData.getOrderPoolData(this._orderData.config.pool).getUpRate(educationData.adsDataRoot.ticketAdsCount);
                foreach (var objectKeyCount in _rewardList)
                {
                    // Multiplies each count in place, e.g. a count of 100 with upRate 3 becomes
                    // 300, before selling out and showing the scaled list.
                    objectKeyCount.Count *= upRate;
                }
                educationData.soldoutOrder(this._orderData, true);
            } else {
                var upRate = educationData.getOrderPoolData(this._soldData.pool).getUpRate(educationData.adsDataRoot.dageAdsCount);
                foreach (var objectKeyCount in _rewardList)
                {
                    objectKeyCount.Count *= upRate;
                }
                educationData.soldoutChip(this._soldData, true);
            }
            CloseBtnEvent();
            // Closes this window first, then shows the result popup with the scaled _rewardList.
            showGetWindow();
        }
    }

    private void showGetWindow() {
        GetRewardWindow window = new GetRewardWindow(_rewardList, null, null);
        SingletonData<PopupManager>.Instance.ShowWindow(window);
    }
}

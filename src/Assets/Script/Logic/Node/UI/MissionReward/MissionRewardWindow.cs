/*
 * Popup that shows the rewards of a DropRewardConfig and lets the player claim them plainly or,
 * when ads are allowed, through a rewarded video for the multiplied claim. The constructor
 * registers the synced MissionRewardUI package. OnInit sets the labels by source type, binds the
 * reward list and picks the page. Both claim paths close the window and then report through a
 * callback that fires at most once, with whether an ad was watched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using GameLib;
using MissionRewardUI;
using Spine.Unity;
using UnityEngine;

public class MissionRewardWindow : PopupWindow<MissionRewardMainNode>
{
    public const string SourceTypeBySold = "sold";
    public const string SourceTypeByMission = "mission";
    private BaseUISource _uiSource = null;
    private DropRewardConfig _dropRewardConfig = null;
    private List<ObjectKeyCount> _rewardList;
    private Action<bool> _callback;
    private string _adScene;
    private string _adClickBtn;
    private string _sourceType;
    /// <summary>
    /// sourceType defaults to the mission source; any other value gets the alternate title and
    /// button labels in OnInit.
    /// </summary>
    public MissionRewardWindow(DropRewardConfig dropRewardConfig, string adScene, string adClickBtn , Action<bool> callback,string sourceType = SourceTypeByMission) : base()
    {
        _uiSource = new BaseUISource(true,new[]{"MissionRewardUI"});
        this.AddUISource(_uiSource);
        this.PackageName = "MissionRewardUI";
        this.ResourceName = "MissionRewardMainNode";
        this._dropRewardConfig = dropRewardConfig;
        // Keeps a reference to the config's reward list, whose Count sets how many list items
        // OnInit renders.
        this._rewardList = _dropRewardConfig.rewards;
        this._adScene = adScene;
        this._adClickBtn = adClickBtn;
        this._callback = callback;
        this._sourceType = sourceType;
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
        if (_sourceType == SourceTypeByMission) {
            main.titleLabel.text = Common.LocalizedStringForKey("门派奖励");
            main.btn4.GetChild("titleLabel").text = Common.LocalizedStringForKey("领取奖励");
        } else {
            main.titleLabel.text = Common.LocalizedStringForKey("分解获得");
            main.btn4.GetChild("titleLabel").text = Common.LocalizedStringForKey("领取");
        }
        
        main.getNode.rewardList.itemRenderer = new ListItemRenderer(itemRenderer);
        main.getNode.rewardList.numItems = _rewardList.Count;
        main.btn4.onClick.Add(btn4Event);
        main.btn5.onClick.Add(btn5Event);
        main.btn5.GetController("status").selectedIndex = 1;
        main.btn5.title = string.Format(Common.LocalizedStringForKey("{0}倍领取"), _dropRewardConfig.adsRate);
        // The status page chooses the layout: adsReward exposes the ad button, while reward shows
        // only the plain claim. The ad show event is logged only in the ads case.
        main.status.selectedPage = _dropRewardConfig.canWatchAds ? "adsReward" : "reward";
        if (_dropRewardConfig.canWatchAds) {
            TransferManager.gt_ad_button_show("多倍奖励", _adScene);
        }
    }
    
    private void itemRenderer(int index, GObject obj)
    {
        MissionRewardShowCellNode node = obj as MissionRewardShowCellNode;
        ObjectKeyCount dropObject = this._rewardList[index];
        ObjectConfig config = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(dropObject.Key);
        node.page.selectedPage = config.Type;
        string titleText = Common.LocalizedStringForKey(config.Title);
        // Puts a line break before every opening parenthesis so a bracketed suffix drops to its
        // own line, e.g. "Name(x)" becomes "Name\n(x)".
        titleText = titleText.Replace("(", "\n(");
        node.titleLabel.text = titleText;
        // Weapon chips render through the chip icon component, using the weapon config looked up
        // by Fid; every other type just loads its icon Url.
        if (config.Type == "weaponChip") {
            var weaponConfig = DataHandler<WeaponDataHandler>.Instance.configRoot.getWeaponConfig(config.Fid);
            (node.weaponNode as EducationUI.WeaponChipIconNode).Reload(weaponConfig);
        } else {
            node.iconNode.url = config.Url;
        }
        node.countLabel.text = ObjectConvert.toMPString(dropObject.Count);
    }
    
    private void btn4Event()
    {
        CloseBtnEvent();
        triggerCallback(false);
    }

    private void btn5Event()
    {
        // 观看视频
        TransferManager.gt_ad_button_click("多倍奖励", _adScene);
        // This only logs whether the ad could start; any reward is granted later, in
        // playRewardedVideoRet.
        bool ret = educationNode.playRewardedVideoAd(_adScene, _adClickBtn, this.playRewardedVideoRet);
        TransferManager.gt_ad_show("多倍奖励", _adScene, ret);
    }

    private void playRewardedVideoRet(bool result)
    {
        TransferManager.gt_ad_show_end("多倍奖励", _adScene, result);
        // A failed video leaves the window open, so the player can still take the plain claim.
        if (result)
        {
            CloseBtnEvent();
            triggerCallback(true);
        }
    }
    
    private void triggerCallback(bool viewAds)
    {
        if (_callback != null)
        {
            _callback.Invoke(viewAds);
            // Clearing the delegate keeps the callback from firing more than once, even if both
            // claim paths run.
            _callback = null;
        }
    }
}

/*
 * Popup for idle rewards taken from the education data's offline data. OnInit binds the list
 * renderer, shows the first reward as a per-second rate and fills the list. It then starts a
 * one-second FairyGUI timer that refreshes the elapsed idle time until Dispose removes it. The
 * claim button asks the education data to claim only when a reward exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using GameLib;
using OfflineRewardUI;

public class OfflineRewardWindow : PopupWindow<OfflineRewardMainNode>
{
    public OfflineData offlineData { get; private set; }
    public List<ObjectKeyCount> rewardList { get; private set; }
    private BaseUISource _uiSource = null;

    public OfflineRewardWindow() : base() {
        _uiSource = new BaseUISource(true, new[] {"OfflineRewardUI"});
        this.AddUISource(_uiSource);
        this.PackageName = "OfflineRewardUI";
        this.ResourceName = "OfflineRewardMainNode";
    }
    public override void Dispose() {
        _uiSource.RemovePackage();
        // The repeating timer must be removed here, or it would keep calling reloadReward after
        // the window is gone.
        Timers.inst.Remove(reloadReward);

        base.Dispose();
    }
    protected override void OnInit() {
        base.OnInit();
        
        offlineData = educationData.offlineData;
        mainNode.adapterNode.mainNode.titleLabel.text = Common.LocalizedStringForKey("挂机收益");
        mainNode.adapterNode.mainNode.rewardList.itemRenderer = ListItemRenderer;
        // With foldInvisibleItems set, rows the cell renderer hides take no space in the list.
        mainNode.adapterNode.mainNode.rewardList.foldInvisibleItems = true;
        mainNode.adapterNode.mainNode.getBtn.onClick.Add(GetBtnEvent);
        (mainNode.adapterNode.mainNode.getBtn as ButtonUI.AdsButton).titleLabel.text = Common.LocalizedStringForKey("领取");
        reload();
        reloadReward();
        // FairyGUI treats a repeat count of 0 as repeat forever, so this fires every second.
        Timers.inst.Add(1, 0, reloadReward);
    }
    private void reload() {
        rewardList = offlineData.rewardList;
        // 显示第一个奖励
        ObjectKeyCount item1 = ListConvert.objectValue<ObjectKeyCount>(rewardList, 0);
        var config = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(item1.Key);
        mainNode.adapterNode.mainNode.minNode1.iconNode.url = config.Url;
        mainNode.adapterNode.mainNode.minNode1.countLabel.text = string.Format(Common.LocalizedStringForKey("+{0}/秒"), item1.Count);
        mainNode.adapterNode.mainNode.rewardList.numItems = rewardList.Count;

    }
    private void reloadReward(object param = null) {
        var duration = educationData.offlineData.rewardDuration;
        mainNode.adapterNode.mainNode.timeLabel.text = string.Format(Common.LocalizedStringForKey("挂机时间 {0}"), DateTimeFormatter.Default.GetFormatString(duration));
    }
    private void ListItemRenderer(int index, GObject item)
    {
        var itemNode = item as OfflineRewardRewardCellNode;
        itemNode.Reload(offlineData, rewardList[index]);
    }


    private void GetBtnEvent() {
        // Does nothing when there is no reward; after claiming, the window stays open.
        if (!offlineData.hasReward) {
            return;
        }
        educationData.claimOfflineReward();
    }
}

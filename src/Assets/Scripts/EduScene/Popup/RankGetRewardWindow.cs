/*
 * Shows the ranking reward popup. On init it fills the title, rank and stage labels from
 * educationData.getRewardObject, copies the bonus entries of educationData.rankDataRoot.getReward
 * into _list and binds the list to ListItemRenderer. The claim button passes that same _list to
 * educationData.claimRewardList, calls rankClaimReward and closes through the PopupWindow close
 * path.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using RankUI;
using UnityEngine;

public class RankGetRewardWindow : PopupWindow<RankGetRewardMainNode>
{
    BaseUISource _uiSource;
    public RankGetRewardWindow()
    {
        _uiSource = new BaseUISource(true, "RankUI");
        AddUISource(_uiSource);

        PackageName = "RankUI";
        ResourceName = "RankGetRewardMainNode";
    }

    public override void Dispose()
    {
        // Removes the RankUI package registered in the constructor before the base class disposes
        // the window.
        _uiSource.RemovePackage();
        base.Dispose();
    }

    /// <summary>
    /// Built once in OnInit. It is both the data source for the rows and what getRewardEvent
    /// claims, so the shown rewards and the claimed rewards are the same entries.
    /// </summary>
    List<ObjectKeyCount> _list;

    protected override void OnInit()
    {
        base.OnInit();
        mainNode.adapterNode.mainNode.titleLabel.text = Common.LocalizedStringForKey($"英雄榜奖励");
        mainNode.adapterNode.mainNode.rankLabel.text = string.Format(Common.LocalizedStringForKey("第{0}名")
            , educationData.getRewardObject.resultObj.no);
        mainNode.adapterNode.mainNode.stageLabel.text = string.Format(Common.LocalizedStringForKey("{0}关")
            , educationData.getRewardObject.resultObj.level);
        mainNode.adapterNode.mainNode.btn.onClick.Add(getRewardEvent);
        mainNode.adapterNode.mainNode.btn.text = Common.LocalizedStringForKey("领取");
        _list = new List<ObjectKeyCount>();
        foreach (var bonus in educationData.rankDataRoot.getReward.bonus)
        {
            _list.Add(new ObjectKeyCount(bonus.Key, bonus.Value));
        }
        // The item renderer is set before numItems, because assigning numItems is what makes the
        // list render its rows.
        mainNode.adapterNode.mainNode.list.itemRenderer = ListItemRenderer;
        mainNode.adapterNode.mainNode.list.numItems = _list.Count;
    }

    private void ListItemRenderer(int index, GObject obj)
    {
        RankGetRewardCellNode itemNode = obj as RankGetRewardCellNode;
        ObjectKeyCount info = _list[index];
        ObjectConfig config = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(info.Key);
        // config.Type picks the cell's controller page and decides how the icon is filled.
        // "resource" uses the config URL, "weaponChip" reloads the chip node from the weapon
        // config for config.Fid, and any other type only gets the page, count and title.
        itemNode.page.selectedPage = config.Type;
        if (config.Type == "resource")
        {
            itemNode.iconNode.url = config.Url;
        } else
        if (config.Type == "weaponChip")
        {
            (itemNode.weaponNode as EducationUI.WeaponChipIconNode).Reload(DataHandler<WeaponDataHandler>.Instance.getWeaponConfig(config.Fid));
        }
        itemNode.countLabel.text = "X" + ObjectConvert.toMPString(info.Count, 999);
        itemNode.titleLabel.text = Common.LocalizedStringForKey(config.Title);
    }

    void getRewardEvent()
    {
        // claimRewardList runs before rankClaimReward, and the window closes only after both calls
        // return.
        educationData.claimRewardList(_list, "排行榜获得");
        educationData.rankClaimReward();
        CloseBtnEvent();
    }
}

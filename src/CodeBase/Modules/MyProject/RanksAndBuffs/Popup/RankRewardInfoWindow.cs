/*
 * Shows the ranking reward rules. OnInit sets the localized description and title labels and
 * renders one row per entry of educationData.getRuleObject.resultObj.rules, each filled by
 * itemRenderer from the rule at the same index.
 */
using FairyGUI;
using RankUI;
using UnityEngine;

public class RankRewardInfoWindow : PopupWindow<RankRewardInfoMainNode>
{
    BaseUISource _uiSource;
    public RankRewardInfoWindow()
    {
        _uiSource = new BaseUISource(true, "RankUI");
        AddUISource(_uiSource);

        PackageName = "RankUI";
        ResourceName = "RankRewardInfoMainNode";
    }

    public override void Dispose()
    {
        // Removes the RankUI package registered in the constructor before the base class disposes
        // the window.
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        mainNode.adapterNode.mainNode.descNode.descLabel.text = Common.LocalizedStringForKey(
            $"英雄榜规则描述");
        mainNode.adapterNode.mainNode.titleLabel1.text = Common.LocalizedStringForKey($"英雄榜规则");
        mainNode.adapterNode.mainNode.list.itemRenderer = itemRenderer;
        // The row count comes from the rules list, so itemRenderer's index always falls within
        // that list.
        mainNode.adapterNode.mainNode.list.numItems = educationData.getRuleObject.resultObj.rules.Count;
        mainNode.adapterNode.mainNode.titleLabel.text = Common.LocalizedStringForKey($"每周结算奖励");
    }

    private void itemRenderer(int index, GObject obj)
    {
        RankRewardInfoCellNode itemNode = obj as RankRewardInfoCellNode;
        RankGetRuleResultRuleObject rule = educationData.getRuleObject.resultObj.rules[index];
        // The first row formats only rule.startNo as an open-ended bracket, and every later row
        // shows the startNo to endNo range. The cell then fills itself from the rule through
        // reload.
        if (index == 0)
        {
            itemNode.title.text = string.Format(Common.LocalizedStringForKey("{0}关以上:")
                , rule.startNo);
        }
        else
        {
            itemNode.title.text = string.Format(Common.LocalizedStringForKey("{0}-{1}关:")
                , rule.startNo, rule.endNo);
        }
        itemNode.reload(rule);
    }
}

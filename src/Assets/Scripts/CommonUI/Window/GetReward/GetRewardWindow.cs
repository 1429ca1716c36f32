/*
 * Popup listing reward entries, optionally followed by one accessory entry. ListItemRenderer draws
 * reward rows according to the object config type and draws the extra row from the
 * AccInstanceData. Both the claim button and close go through CloseBtnEvent, which runs the
 * optional callback once.
 */
using UnityEngine;
using System;
using FairyGUI;
using System.Collections.Generic;
using CommonUI;
using EducationUI;

public class GetRewardWindow : PopupWindow<GetRewardMainNode> {

    private List<ObjectKeyCount> _list;
    private AccInstanceData _accInstanceData;
    private Action _callback;


    public GetRewardWindow(List<ObjectKeyCount> rewardList, AccInstanceData accInstanceData = null, Action callback = null) : base() {
        PackageName = "CommonUI";
        ResourceName = "GetRewardMainNode";
        ProhibitAppQuit = false;

        _list = ListConvert.copy(rewardList);
        _accInstanceData = accInstanceData;
        _callback = callback;
        
    }


    public override void Dispose() {
        base.Dispose();
    }


    protected override void OnInit() {
        base.OnInit();

        mainNode.adapterNode.mainNode.list.itemRenderer = ListItemRenderer;
        // One extra row is reserved for the accessory when present, e.g. 3 rewards plus an
        // accessory give 4 rows, and index 3 renders the accessory.
        mainNode.adapterNode.mainNode.list.numItems = _list.Count + (_accInstanceData == null ? 0 : 1);

        mainNode.adapterNode.mainNode.btn.text = Common.LocalizedStringForKey("领取");
        mainNode.adapterNode.mainNode.btn.onClick.Add(CloseBtnEvent);
    }


    private void ListItemRenderer(int index, GObject obj) {
        GetRewardCellNode cell = obj as GetRewardCellNode;
        if (index < _list.Count) {
            ObjectKeyCount objectKeyCount = _list[index];
            ObjectConfig objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(objectKeyCount.Key);
            // The config Type string selects the cell page directly; only resource and weaponChip
            // types get extra icon setup.
            cell.page.selectedPage = objectConfig.Type;
            if (objectConfig.Type == "resource") {
                cell.iconNode.url = objectConfig.Url;
            } else if (objectConfig.Type == "weaponChip") {
                (cell.chipNode as WeaponChipIconNode).Reload(DataHandler<WeaponDataHandler>.Instance.getWeaponConfig(objectConfig.Fid));
            }
            // The count is shown with an X prefix and formatted by toMPString with the argument
            // 999.
            cell.countLabel.text = "X" + objectKeyCount.Count.toMPString(999);
            string title = Common.LocalizedStringForKey(objectConfig.Title);
            // Every opening parenthesis starts a new line, which moves a bracketed suffix under
            // the name.
            title = title.Replace("(", "\n(");
            cell.titleLabel.text = title;
        } else if (_accInstanceData != null) {
            cell.page.selectedPage = "weapon";
            (cell.weaponNode as WeaponIconNode).reloadAcc(_accInstanceData);
            string title = Common.LocalizedStringForKey(_accInstanceData.config.title);
            title = title.Replace("(", "\n(");
            cell.titleLabel.text = title;
        }
    }


    /// <summary>
    /// The callback is cleared after it runs so it fires at most once.
    /// </summary>
    private void triggerCallback() {
        if (_callback != null) {
            _callback();
            _callback = null;
        }
    }


    public override void CloseBtnEvent() {
        base.CloseBtnEvent();
        triggerCallback();
    }
}

/*
 * Popup explaining endless-mode rewards. OnInit fills a fixed three-row list, and ListItemRenderer
 * builds each row from the object config for gold, contribution or honor. The constructor
 * registers a UI source for the ChapterInfoUI package, and Dispose removes that package. An
 * optional callback runs once after the window closes.
 */
using UnityEngine;
using System;
using FairyGUI;
using System.Collections.Generic;
using ChapterInfoUI;

public class GetRewardEndlessWindow : PopupWindow<EndlessInfoMainNode> {
    
    /// <summary>
    /// Package source added in the constructor; its package is removed in Dispose.
    /// </summary>
    private BaseUISource _uiSource;

    private List<ObjectKeyCount> _list;
    
    private System.Action _callback;


    public GetRewardEndlessWindow(System.Action callback = null) : base() {
        _uiSource = new BaseUISource( true, "ChapterInfoUI" );
        AddUISource(_uiSource);

        PackageName = "ChapterInfoUI";
        ResourceName = "EndlessInfoMainNode";
        ProhibitAppQuit = false;
        _callback = callback;
    }


    public override void Dispose() {
        _uiSource.RemovePackage();
        base.Dispose();
    }


    protected override void OnInit() {
        base.OnInit();

        mainNode.adapterNode.mainNode.list.itemRenderer = ListItemRenderer;
        mainNode.adapterNode.mainNode.descNode.descLabel.text = Common.LocalizedStringForKey("无尽模式规则");
        // The count of 3 matches the three index cases in ListItemRenderer; any other index would
        // leave objectConfig null before the Type check.
        mainNode.adapterNode.mainNode.list.numItems = 3;
        mainNode.adapterNode.mainNode.list.scrollPane.touchEffect = false;
    }


    private void ListItemRenderer(int index, GObject obj) {
        EndlessInfoCellNode cell = obj as EndlessInfoCellNode;
        ObjectConfig objectConfig = null;
        // Row 0 uses its own localized title, while rows 1 and 2 use their config's Title.
        if ( index == 0 ) {
            objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig("resourceGold");
            cell.titleLabel.text = Common.LocalizedStringForKey("海量金币");
        } else if ( index == 1 ) {
            objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig("resourceContribution");
            cell.titleLabel.text = Common.LocalizedStringForKey(objectConfig.Title);
        } else if ( index == 2 ) {
            objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig("honor");
            cell.titleLabel.text = Common.LocalizedStringForKey(objectConfig.Title);
        }
                
        cell.page.selectedPage = "other";
        // Only resource-type configs set the icon URL.
        if ( objectConfig.Type == "resource" ) {
            cell.iconNode1.url = objectConfig.Url;
        }
    }


    /// <summary>
    /// The callback is cleared after it runs, so repeated closes invoke it at most once.
    /// </summary>
    private void triggerCallback() {
        if (_callback != null) {
            _callback();
            _callback = null;
        }
    }


    /// <summary>
    /// The callback runs only after the base close has finished.
    /// </summary>
    public override void CloseBtnEvent() {
        base.CloseBtnEvent();
        triggerCallback();
    }
}

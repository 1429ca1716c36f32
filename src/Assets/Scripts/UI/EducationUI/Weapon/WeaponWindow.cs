/*
 * Offers a set of random buff configs from chapterData as weapon choices. A click or an
 * auto-select posts the guide notification, closes this window and opens GetBuffWindow with the
 * chosen config, passing _callback on so GetBuffWindow fires it. The skip button fires the
 * callback here and closes. Like GetBuffWindow, it follows educationNode.changeAutoSelectEvent to
 * add or remove its handlers, and it unsubscribes in Dispose.
 */
using FairyGUI;
using System;
using System.Collections.Generic;
using UnityEngine;
using WeaponUI;

public class WeaponWindow : BattleWindow<WeaponMainNode>
{
    private BaseUISource _uiSource;
    /// <summary>
    /// Either handed to GetBuffWindow or fired once by skipBtnEvent.
    /// </summary>
    private Action _callback;
    private List<BuffConfig> _buffConfigs;
    /// <summary>
    /// Set by either auto-select method; while it is non-null, later auto-select calls return at
    /// once.
    /// </summary>
    private BuffConfig _autoSelectConfig;

    public WeaponWindow(Action callback)
    {
        _uiSource = new BaseUISource(true, new string[]
        {
            "WeaponUI"
        });
        AddUISource(_uiSource);
        PackageName = "WeaponUI";
        ResourceName = "WeaponMainNode";
        _callback = callback;
    }

    public override void Dispose()
    {
        educationNode.changeAutoSelectEvent -= changeAutoSelectEvent;
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();

        mainNode.adapterNode.mainNode.titleLabel.text = Common.LocalizedStringForKey("少侠您可以选择新武器");
        // The localized text is used as a format string with buffInterval as its argument.
        mainNode.adapterNode.mainNode.tipsLabel.text = string.Format(Common.LocalizedStringForKey("请选择一个武器"), DataHandler<BuffDataHandler>.Instance.configRoot.buffInterval);
        mainNode.adapterNode.mainNode.list.itemRenderer = ListItemRenderer;
        var heroData = educationNode.unitMgr.hero.heroData;
        _buffConfigs = educationData.chapterData.getRandomBuffConfigs();
        // One row per random config; ListItemRenderer reads _buffConfigs by the same index.
        mainNode.adapterNode.mainNode.list.numItems = _buffConfigs.Count;
        mainNode.adapterNode.mainNode.adBtn.GetChild("titleLabel").text = Common.LocalizedStringForKey("暂时不用");

        changeAutoSelectEvent();
        educationNode.changeAutoSelectEvent += changeAutoSelectEvent;
    }

    /// <summary>
    /// Returns the first list child that is a WeaponCellNode with a buffConfig, or null if none
    /// matches.
    /// </summary>
    public WeaponCellNode getWeaponCellNode()
    {
        var weaponCellNodeList = mainNode.adapterNode.mainNode.list.GetChildren();
        foreach (var weaponCellNode in weaponCellNodeList)
        {
            var node = weaponCellNode as WeaponCellNode;
            if (node != null && node.buffConfig != null)
            {
                return node;
            }
        }
        return null;
    }

    private void ListItemRenderer(int index, GObject obj)
    {
        var buffConfig = _buffConfigs[index];
        (obj as WeaponCellNode).Reload(buffConfig);
    }

    /// <summary>
    /// The callback is not fired here; GetBuffWindow receives it. This window closes before the
    /// next one is shown.
    /// </summary>
    private void itemClickEvent(EventContext context)
    {
        var itemObject = context.data as WeaponCellNode;
        var buffConfig = itemObject.buffConfig;

        GameLib.NotificationCenter.NotificationCenter.Default.Post("GuideTouchWeaponBtnNotification");

        var window = new GetBuffWindow(buffConfig, _callback);
        CloseBtnEvent();
        SingletonData<PopupManager>.Instance.ShowWindow(window);
    }

    private void skipBtnEvent()
    {
        if (_callback != null)
        {
            _callback();
            _callback = null;
        }
        CloseBtnEvent();
    }

    public void autoSelectBook()
    {
        if (_autoSelectConfig != null) return;
        var children = mainNode.adapterNode.mainNode.list.GetChildren();

        // The child is picked by the index that IntConvert.toCCRandomIndex returns for the child
        // count.
        var weaponCellNode = children[IntConvert.toCCRandomIndex(children.Length)] as WeaponCellNode;
        _autoSelectConfig = weaponCellNode.buffConfig;

        touchable = false;
        educationNode.createAutoSelectEffect(weaponCellNode, new Vector2(weaponCellNode.width * 0.5f, weaponCellNode.height * 0.5f), autoSelectBookOver);
    }

    public void autoSelectBookByKey(int index)
    {
        if (_autoSelectConfig != null) return;
        var children = mainNode.adapterNode.mainNode.list.GetChildren();

        // Large indexes clamp to the last child; with 3 children, index 5 picks child 2.
        var weaponCellNode = children[Mathf.Min(index, children.Length - 1)] as WeaponCellNode;
        _autoSelectConfig = weaponCellNode.buffConfig;

        touchable = false;
        educationNode.createAutoSelectEffect(weaponCellNode, new Vector2(weaponCellNode.width * 0.5f, weaponCellNode.height * 0.5f), autoSelectBookOver);
    }

    /// <summary>
    /// Runs when the auto-select effect ends and opens GetBuffWindow with the stored
    /// _autoSelectConfig.
    /// </summary>
    public void autoSelectBookOver()
    {
        GameLib.NotificationCenter.NotificationCenter.Default.Post("GuideTouchWeaponBtnNotification");
        var window = new GetBuffWindow(_autoSelectConfig, _callback);
        CloseBtnEvent();
        SingletonData<PopupManager>.Instance.ShowWindow(window);
    }

    private void changeAutoSelectEvent()
    {
        touchable = !educationNode.autoSelecting;
        if (touchable)
        {
            mainNode.adapterNode.mainNode.list.onClickItem.Add(itemClickEvent);
            mainNode.adapterNode.mainNode.adBtn.onClick.Add(skipBtnEvent);
        }
        else
        {
            mainNode.adapterNode.mainNode.list.onClickItem.Remove(itemClickEvent);
            mainNode.adapterNode.mainNode.adBtn.onClick.Remove(skipBtnEvent);
        }
    }
}

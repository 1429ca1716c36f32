/*
 * Popup for one accessory instance: it shows icon, name, level, rates, book bonuses and the
 * upgrade cost, and offers upgrade, equip, unequip and sell. The constructor registers the
 * GameEducationUI package. OnInit binds the list renderers and buttons, calls view on the
 * accessory, subscribes to educationData.changeResourceEvent, and calls reload. Dispose undoes the
 * subscription and removes the package. reload rebuilds every label and the cost list from
 * _accInstanceData, and runs again after each resource change and upgrade attempt.
 */
using System.Collections.Generic;
using FairyGUI;
using GameEducationUI;
using UnityEngine;

/// <summary>
/// 配饰详情：升级、装备、卸下、出售
/// </summary>
public class ACCUpgradeWindow : PopupWindow<ACCUpgradeMainNode>
{
    private BaseUISource _uiSource;
    private AccInstanceData _accInstanceData;
    /// <summary>
    /// Fixed at construction and only selects the button page; equip and unequip close the window
    /// rather than updating it.
    /// </summary>
    private bool _isEquipped;
    private List<ObjectKeyCount> _costList;

    public ACCUpgradeWindow(AccInstanceData accInstanceData, bool isEquipped)
    {
        _uiSource = new BaseUISource(true, new string[]
        {
            "GameEducationUI"
        });
        AddUISource(_uiSource);
        PackageName = "GameEducationUI";
        ResourceName = "ACCUpgradeMainNode";
        _accInstanceData = accInstanceData;
        _isEquipped = isEquipped;
    }

    public override void Dispose()
    {
        // Guards the unsubscribe, matching the subscription made in OnInit, against educationData
        // being null.
        if (educationData != null)
        {
            educationData.changeResourceEvent -= changeResourceEvent;
        }
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();

        ACCUpgradeNode node = mainNode.adapterNode.mainNode;
        node.list.itemRenderer = costItemRenderer;
        node.bookList.itemRenderer = bookItemRenderer;
        node.equipBtn.title = Common.LocalizedStringForKey("装备");
        node.upgradeBtn.title = Common.LocalizedStringForKey("升级");
        node.unloadBtn.title = Common.LocalizedStringForKey("卸下");
        node.sellBtn.title = Common.LocalizedStringForKey("出售");
        node.equipBtn.onClick.Add(equipEvent);
        node.upgradeBtn.onClick.Add(upgradeEvent);
        node.unloadBtn.onClick.Add(unloadEvent);
        node.sellBtn.onClick.Add(sellEvent);

        _accInstanceData.view();
        educationData.changeResourceEvent += changeResourceEvent;
        reload();
    }

    private void reload()
    {
        ACCUpgradeNode node = mainNode.adapterNode.mainNode;
        (node.iconNode as EducationUI.WeaponIconNode).reloadAcc(_accInstanceData);
        node.nameLabel.text = Common.LocalizedStringForKey(_accInstanceData.config.title);
        node.levelLabel.text = string.Format(Common.LocalizedStringForKey("LV.{0}", true), _accInstanceData.level);
        node.btnStatus.selectedPage = _isEquipped ? "equipped" : "equip";
        node.label1.text = Common.LocalizedStringForKey("基础属性");
        node.rateLabel.text = _accInstanceData.showRateText;
        node.label2.text = Common.LocalizedStringForKey("秘籍加成");
        // Setting numItems makes the list render each book through bookItemRenderer.
        node.bookList.numItems = _accInstanceData.config.books.Count;

        node.upgradeBtn.visible = !_accInstanceData.isMaxLevel;
        // A new list is built on every reload and must be filled before numItems is set below,
        // because costItemRenderer indexes it.
        _costList = new List<ObjectKeyCount>();
        if (_accInstanceData.isMaxLevel)
        {
            node.upgradeLabel.text = Common.LocalizedStringForKey("已满级");
            node.tipsLabel.text = string.Empty;
        }
        else
        {
            node.upgradeLabel.text = _accInstanceData.showUpgrdaeRateText;
            // succRate is a fraction shown as a percentage: 0.35 gives "35%".
            node.tipsLabel.text = string.Format(Common.LocalizedStringForKey("成功率: {0}%"), Mathf.RoundToInt(_accInstanceData.succRate * 100));
            // At max level nothing is added here, so the cost list shows no items.
            _costList.Add(new ObjectKeyCount("resourceIron", _accInstanceData.cost));
        }
        node.list.numItems = _costList.Count;
    }

    private void costItemRenderer(int index, GObject obj)
    {
        (obj as EquipMaterialCellNode).reload(_costList[index]);
    }

    private void bookItemRenderer(int index, GObject obj)
    {
        ACCUpgradeBookNode cellNode = obj as ACCUpgradeBookNode;
        AccInstanceBookConfig accInstanceBookConfig = _accInstanceData.config.books[index];
        BookConfig bookConfig = DataHandler<BookDataHandler>.Instance.configRoot.getBookConfig(accInstanceBookConfig.bookId);
        ObjectConfig objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig("book", accInstanceBookConfig.bookId);
        cellNode.bookIcon.url = objectConfig.Url;
        cellNode.nameLabel.text = Common.LocalizedStringForKey(objectConfig.Title);
        cellNode.descLabel.text = _accInstanceData.showBookRateText(bookConfig);
    }

    private void changeResourceEvent(int id)
    {
        reload();
    }

    private void upgradeEvent()
    {
        // A failed check shows a notice and leaves everything unchanged.
        if (!educationData.canUpgradeAcc(_accInstanceData))
        {
            EducationUI.EducationNode.Instance.showNoticeInformationNodeByString(Common.LocalizedStringForKey("玄铁不足"));
            return;
        }
        // The success flag picks between the upgrade animation and a failure notice; reload runs
        // either way to refresh level, rates and cost.
        bool success = educationData.upgradeAcc(_accInstanceData);
        if (success)
        {
            mainNode.adapterNode.mainNode.uogradeAni.Play();
        }
        else
        {
            EducationUI.EducationNode.Instance.showNoticeInformationNodeByString(Common.LocalizedStringForKey("升级失败"));
        }
        reload();
    }

    private void equipEvent()
    {
        // With all slots full, nothing is equipped and the window stays open.
        if (educationData.accSlotFull)
        {
            EducationUI.EducationNode.Instance.showNoticeInformationNodeByString(Common.LocalizedStringForKey("配饰栏已满"));
            return;
        }
        educationData.equipAcc(_accInstanceData);
        CloseBtnEvent();
    }

    private void unloadEvent()
    {
        educationData.unequipAcc(_accInstanceData);
        CloseBtnEvent();
    }

    private void sellEvent()
    {
        // CloseBtnEvent is passed to SoldACCWindow as a callback, giving it a way to close this
        // window.
        SoldACCWindow window = new SoldACCWindow(_accInstanceData, CloseBtnEvent);
        SingletonData<PopupManager>.Instance.ShowWindow(window);
    }
}

/*
 * Shows a popup for one weapon in one of two modes. In locked mode, chips can unlock the weapon.
 * In unlocked mode, the weapon can be upgraded, equipped, unequipped, broken down or recast.
 * OnInit binds the button handlers and subscribes to three educationData events. reload rebuilds
 * the labels, the cost list and the ability list, using either the WeaponData alone or the
 * WeaponInstanceData; the two list renderers read those lists by index. Actions and events that
 * change chips, gold or the weapon call reload again. Dispose unsubscribes before it releases the
 * package.
 */
using System.Collections.Generic;
using FairyGUI;
using GameEducationUI;

/// <summary>
/// 武器详情：解锁、升级、装备、卸下、分解、重铸
/// </summary>
public class WeaponEquipUpgradeWindow : PopupWindow<WeaponEquipUpgradeMainNode>
{
    private BaseUISource _uiSource;
    private WeaponInstanceData _weaponInstanceData;
    private WeaponData _weaponData;
    /// <summary>
    /// Picks the equipped or equip button state on the unlocked page. Only the constructors set it.
    /// </summary>
    private bool _isEquipped;
    /// <summary>
    /// Rebuilt by reload. It holds one chip row when the weapon is locked, chip and gold rows when
    /// it is unlocked below max level, and nothing at max level. unlockEvent and upgradeEvent treat
    /// element 0 as the chip cost.
    /// </summary>
    private List<ObjectKeyCount> _costList;
    /// <summary>
    /// Ability texts for abilityList. They come from the config skills when the weapon is locked,
    /// and from the instance skill data when it is unlocked.
    /// </summary>
    private List<string> _abilityList;
    /// <summary>
    /// Set once the weapon is unlocked in this window. Closing then posts the unlock-close guide
    /// notification instead of the plain close one.
    /// </summary>
    private bool _unlocked;

    /// <summary>
    /// Opens an already unlocked weapon. The non-null instance sends reload into the unlocked
    /// branch.
    /// </summary>
    public WeaponEquipUpgradeWindow(WeaponInstanceData weaponInstanceData, WeaponData weaponData, bool isEquipped)
    {
        reloadView();
        _weaponInstanceData = weaponInstanceData;
        _weaponData = weaponData;
        _isEquipped = isEquipped;
    }

    /// <summary>
    /// Opens a weapon that has no instance yet. _weaponInstanceData stays null, so the lock page
    /// shows until unlockEvent fills it in.
    /// </summary>
    public WeaponEquipUpgradeWindow(WeaponData weaponData, bool isEquipped)
    {
        reloadView();
        _weaponData = weaponData;
        _isEquipped = isEquipped;
    }

    /// <summary>
    /// Shared by both constructors. It only registers the package and the resource names, so it can
    /// run before the data fields are stored.
    /// </summary>
    private void reloadView()
    {
        _uiSource = new BaseUISource(true, new string[]
        {
            "GameEducationUI"
        });
        AddUISource(_uiSource);
        PackageName = "GameEducationUI";
        ResourceName = "WeaponEquipUpgradeMainNode";
    }

    public override void Dispose()
    {
        // Unsubscribing matters because every handler calls reload on this window's nodes. The
        // null check lets Dispose run even when educationData is not set.
        if (educationData != null)
        {
            educationData.changeResourceEvent -= changeResourceEvent;
            educationData.weaponChipChangedEvent -= weaponChipChangedEvent;
            educationData.weaponRecastEvent -= weaponRecastEvent;
        }
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();

        WeaponEquipUpgradeNode node = mainNode.adapterNode.mainNode;
        // Both renderers are set here, before reload assigns numItems, because setting numItems in
        // FairyGUI renders each row through them.
        node.list.itemRenderer = itemRenderer;
        node.abilityList.itemRenderer = abilityItemRenderer;
        node.equipBtn.title = Common.LocalizedStringForKey("装备");
        node.upgradeBtn.title = Common.LocalizedStringForKey("升级");
        node.unlockBtn.title = Common.LocalizedStringForKey("解锁");
        node.unloadBtn.title = Common.LocalizedStringForKey("卸下");
        node.accessBtn.title = Common.LocalizedStringForKey("获取途径");
        node.sellBtn.title = Common.LocalizedStringForKey("分解");
        node.resetBtn.title = Common.LocalizedStringForKey("重铸");
        node.equipBtn.onClick.Add(equipEvent);
        node.upgradeBtn.onClick.Add(upgradeEvent);
        node.unlockBtn.onClick.Add(unlockEvent);
        node.unloadBtn.onClick.Add(unloadEvent);
        node.accessBtn.onClick.Add(accessEvent);
        node.sellBtn.onClick.Add(sellEvent);
        node.resetBtn.onClick.Add(resetEvent);

        // Resource changes refresh the view every time. Chip and recast events are filtered by id
        // in their handlers.
        educationData.changeResourceEvent += changeResourceEvent;
        educationData.weaponChipChangedEvent += weaponChipChangedEvent;
        educationData.weaponRecastEvent += weaponRecastEvent;
        reload();
    }

    private void reload()
    {
        WeaponEquipUpgradeNode node = mainNode.adapterNode.mainNode;
        WeaponConfig weaponConfig = _weaponData.config;
        (node.iconNode as EducationUI.WeaponIconNode).reload(weaponConfig);
        node.nameLabel.text = Common.LocalizedStringForKey(weaponConfig.objectConfig.Title);

        // A null instance means the weapon is still locked. unlockEvent swaps in the new instance,
        // and the next reload takes the else branch.
        if (_weaponInstanceData == null)
        {
            // 未解锁：消耗碎片解锁
            node.page.selectedPage = "lock";
            node.levelLabel.text = string.Empty;
            node.label1.text = Common.LocalizedStringForKey("解锁属性");
            node.rateLabel.text = _weaponData.showUnlockRateText;
            node.rangeLabel.text = _weaponData.showRangeRateText;
            node.upgradeLabel.text = string.Empty;
            node.maxLevelLabel.visible = false;
            // The chip key is "weaponChip" followed by the weapon id. For example, id 3 gives
            // weaponChip3, with unlockChipCost as the count.
            _costList = new List<ObjectKeyCount>() { new ObjectKeyCount("weaponChip" + _weaponData.id, _weaponData.unlockChipCost) };
            _abilityList = new List<string>();
            foreach (WeaponSkillConfig skill in weaponConfig.skills)
            {
                _abilityList.Add(skill.unlockSkillDesc);
            }
        }
        else
        {
            node.page.selectedPage = "unlock";
            node.btnStatus.selectedPage = _isEquipped ? "equipped" : "equip";
            node.levelLabel.text = string.Format(Common.LocalizedStringForKey("LV.{0}", true), _weaponInstanceData.level);
            node.label1.text = Common.LocalizedStringForKey("基础属性");
            node.rateLabel.text = _weaponInstanceData.showRateText;
            node.rangeLabel.text = _weaponInstanceData.showRangeRateText;
            node.label2.text = Common.LocalizedStringForKey("升级属性");
            // At max level, the upgrade text and the upgrade button are hidden and the max level
            // label shows. Below max level it is the other way round.
            node.upgradeLabel.text = _weaponInstanceData.isMaxLevel ? string.Empty : _weaponInstanceData.showUpgradeRateText;
            node.maxLevelLabel.visible = _weaponInstanceData.isMaxLevel;
            node.upgradeBtn.visible = !_weaponInstanceData.isMaxLevel;
            // Recast is offered only when the config has a recast entry.
            node.resetBtn.visible = weaponConfig.recast != null;
            _costList = new List<ObjectKeyCount>();
            // No cost rows are added at max level, so the cost list renders empty.
            if (!_weaponInstanceData.isMaxLevel)
            {
                _costList.Add(new ObjectKeyCount("weaponChip" + _weaponInstanceData.configId, _weaponInstanceData.chip));
                _costList.Add(new ObjectKeyCount("resourceGold", _weaponInstanceData.cost));
            }
            _abilityList = new List<string>();
            foreach (WeaponInstanceSkillData skillData in _weaponInstanceData.skillDatas.Values)
            {
                _abilityList.Add(skillData.skillDesc);
            }
        }
        node.list.numItems = _costList.Count;
        node.abilityList.numItems = _abilityList.Count;
    }

    private void itemRenderer(int index, GObject obj)
    {
        (obj as EquipMaterialCellNode).reload(_costList[index]);
    }

    private void abilityItemRenderer(int index, GObject obj)
    {
        (obj as WeaponAbilityCellNode).title = _abilityList[index];
    }

    /// <summary>
    /// Any resource change can alter amounts or affordability, so the whole view is rebuilt
    /// whatever id arrives.
    /// </summary>
    private void changeResourceEvent(int id)
    {
        reload();
    }

    /// <summary>
    /// Compares against the weapon data id, which exists in both modes. Chip changes for other
    /// weapons are ignored.
    /// </summary>
    private void weaponChipChangedEvent(int id)
    {
        if (id == _weaponData.id)
        {
            reload();
        }
    }

    /// <summary>
    /// The null check skips locked mode, which has no instance to recast. Only a recast of this
    /// instance triggers reload.
    /// </summary>
    private void weaponRecastEvent(int id)
    {
        if (_weaponInstanceData != null && id == _weaponInstanceData.id)
        {
            reload();
        }
    }

    private void unlockEvent()
    {
        // If there are not enough chips, it opens the chip shortage window with the single chip
        // row and does not unlock.
        if (!_weaponData.canUnlock)
        {
            WeaponChipNotEnoughWindow window = new WeaponChipNotEnoughWindow(_weaponData.config, _costList[0]);
            SingletonData<PopupManager>.Instance.ShowWindow(window);
            return;
        }
        // The guide notification is posted only on the success path, after the chip check has
        // passed.
        GuideDataHandler.PostNotification(GuideNotification.GuideTouchWeaponGrowthUnlockBtnNotification, null, null);
        // The returned instance switches this window to unlocked mode on the reload below.
        _weaponInstanceData = educationData.unlockWeapon(_weaponData.id, false);
        _unlocked = true;
        reload();
    }

    private void upgradeEvent()
    {
        // Chips are checked before gold, so a player short of both sees the chip window. Below max
        // level, _costList[0] is the chip row.
        if (!educationData.checkWeaponChipEnough(_weaponInstanceData.configId, _weaponInstanceData.chip))
        {
            WeaponChipNotEnoughWindow window = new WeaponChipNotEnoughWindow(_weaponData.config, _costList[0]);
            SingletonData<PopupManager>.Instance.ShowWindow(window);
            return;
        }
        if (!educationData.checkGoldEnough(_weaponInstanceData.cost))
        {
            educationNode.goldNotEnough();
            return;
        }
        // reload then reads the level and costs from the same instance again.
        educationData.upgradeWeapon(_weaponInstanceData);
        reload();
    }

    private void equipEvent()
    {
        // Equip and unequip close the window at once instead of reloading it, so _isEquipped never
        // needs updating.
        educationData.equipWeapon(_weaponInstanceData);
        CloseBtnEvent();
    }

    private void unloadEvent()
    {
        educationData.unequipWeapon(_weaponInstanceData);
        CloseBtnEvent();
    }

    public override void CloseBtnEvent()
    {
        // _unlocked picks which guide notification is posted before the window closes.
        GuideDataHandler.PostNotification(_unlocked ? GuideNotification.GuideTouchWeaponGrowthUnlockCloseBtnNotification : GuideNotification.GuideTouchWeaponGrowthCloseBtnNotification, null, null);
        base.CloseBtnEvent();
    }

    private void accessEvent()
    {
        WeaponChipInfoWindow window = new WeaponChipInfoWindow(_weaponData.config);
        SingletonData<PopupManager>.Instance.ShowWindow(window);
    }

    private void sellEvent()
    {
        // CloseBtnEvent is handed to the sale window as its callback, so that window can close
        // this one.
        SoldACCWindow window = new SoldACCWindow(_weaponInstanceData, CloseBtnEvent);
        SingletonData<PopupManager>.Instance.ShowWindow(window);
    }

    private void resetEvent()
    {
        // Recast results come back through weaponRecastEvent, which reloads this window when the
        // instance id matches.
        WeaponResetWindow window = new WeaponResetWindow(_weaponInstanceData);
        SingletonData<PopupManager>.Instance.ShowWindow(window);
    }
}

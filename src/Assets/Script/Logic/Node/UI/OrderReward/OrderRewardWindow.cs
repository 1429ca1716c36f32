/*
 * Confirmation popup for exchanging an order or selling a chip, opened with either OrderData or
 * SoldData. The expression-bodied properties hide which one is set: a SoldData always counts as a
 * sellable chip with enough cost, while an order consults its config type and the education data.
 * OnInit fills the one-cell top list and the bottom line. The button is enabled by costEnough; it
 * closes this window and opens an OrderDoubleWindow for the same data.
 */
using System;
using System.Linq;
using FairyGUI;
using GameLib;
using OrderUI;

public class OrderRewardWindow : PopupWindow<OrderRewardMainNode>
{
    private BaseUISource _uiSource = null;
    
    OrderData _orderData;
    SoldData _soldData;

    /// <summary>
    /// The _soldData check comes first, so _orderData is read only when no SoldData was given.
    /// </summary>
    public bool soldChip => this._soldData != null || this._orderData.config.type == "soldChip";
    public bool costEnough => this._soldData != null || educationData.isOrderCostEnough(this._orderData);
    public bool canSoldOut => this._soldData != null || educationData.canSoldoutOrder(this._orderData);
    
    public ObjectKeyCount reward => this._soldData != null ? this._soldData.reward : this._orderData.reward;
    public ObjectKeyCount cost => this._soldData != null ? this._soldData.cost : this._orderData.cost;
    
    public OrderRewardWindow(OrderData orderData) : base()
    {
        initWindow();
        this._orderData = orderData;
    }

    public OrderRewardWindow(SoldData soldData) : base()
    {
        initWindow();
        this._soldData = soldData;
    }

    private void initWindow()
    {
        _uiSource = new BaseUISource(true, new[] {"OrderUI"});
        this.AddUISource(_uiSource);
        this.PackageName = "OrderUI";
        this.ResourceName = "OrderRewardMainNode";
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        
        mainNode.adapterNode.mainNode.titleLabel.text = soldChip ? Common.LocalizedStringForKey("出售") : Common.LocalizedStringForKey("兑换");
        mainNode.adapterNode.mainNode.btn.onClick.Add(sellEvent);
        mainNode.adapterNode.mainNode.list.itemRenderer = new ListItemRenderer(itemRenderer);
        // The top list always shows exactly one cell, and its scroll touch is turned off.
        mainNode.adapterNode.mainNode.list.numItems = 1;
        (mainNode.adapterNode.mainNode.list as GComponent).scrollPane.touchEffect = false;
        mainNode.adapterNode.mainNode.btn.enabled = costEnough;
        
        // When selling, the bottom line shows what is gained (reward) and the top cell shows what
        // is paid (cost); for an exchange the two swap.
        if (soldChip) {
            reloadBottom(this.reward);
        } else {
            reloadBottom(this.cost);
        }
    }

    /// <summary>
    /// 上面顶部的奖励
    /// </summary>
    private void reloadTop(ObjectKeyCount keyCount, OrderRewardCellNode item) {
        var config = keyCount.ObjectConfig;
        item.page.selectedPage = config.Type;
        if (config.Type == "weaponChip") {
            var weaponConfig = EducationUI.EducationNode.Instance.mainData.getWeaponConfig(config.Fid);
            (item.weaponNode as EducationUI.WeaponChipIconNode).Reload(weaponConfig);
        } else {
            item.iconNode.url = config.Url;
        }
        
        item.countLabel.text = ObjectConvert.toMPString(keyCount.Count);
        item.titleLabel.text = Common.LocalizedStringForKey(config.Title);
        // Index 1 is the default. Only in sell mode does the top cell reflect costEnough; the
        // bottom line does so only in exchange mode.
        item.enough.selectedIndex = 1;
        if (soldChip) {
            item.enough.selectedIndex = costEnough ? 1 : 0;
        }
    }
    /// <summary>
    /// 下面按钮上的消耗
    /// </summary>
    private void reloadBottom(ObjectKeyCount keyCount) { 
        mainNode.adapterNode.mainNode.countLabel.text = ObjectConvert.toMPString(keyCount.Count);
        mainNode.adapterNode.mainNode.bottomLabel.text = soldChip ? Common.LocalizedStringForKey("获得") : Common.LocalizedStringForKey("花费");
        var config = keyCount.ObjectConfig;
        mainNode.adapterNode.mainNode.bottomIcon.url = config.Url;
        
        mainNode.adapterNode.mainNode.enough.selectedIndex = 1;
        if (!soldChip) {
            mainNode.adapterNode.mainNode.enough.selectedIndex = costEnough ? 1 : 0;
        }
    }
    
    private void itemRenderer(int index, GObject obj)
    {
        OrderRewardCellNode node = obj as OrderRewardCellNode;
        if (soldChip) {
            reloadTop(this.cost, node);
        } else {
            reloadTop(this.reward, node);
        }
    }

    private void sellEvent()
    {
        // canSoldOut is checked apart from the costEnough that enables the button; if it fails,
        // the window stays open.
        if (!this.canSoldOut) { return; } // 未达到
        CloseBtnEvent();
        if (this._orderData != null) {
            var window = new OrderDoubleWindow(_orderData);
            SingletonData<PopupManager>.Instance.ShowWindow(window);
        } else {
            var window = new OrderDoubleWindow(_soldData);
            SingletonData<PopupManager>.Instance.ShowWindow(window);
        }
    }

}

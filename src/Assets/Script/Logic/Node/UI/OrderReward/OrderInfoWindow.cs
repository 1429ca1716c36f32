/*
 * Rules popup for a recycle pool; its single button just closes it, and the text depends on the
 * pool type given to the constructor.
 */
using FairyGUI;
using GameLib;
using OrderUI;
using UnityEngine;

public class OrderInfoWindow : PopupWindow<OrderRulesMainNode>
{
    private BaseUISource _uiSource = null;
    private string _orderPoolType;
    /// <summary>
    /// Defaults to the dashu pool; only the value zhazhahui switches to the other rule text.
    /// </summary>
    public OrderInfoWindow(string orderPoolType = "dashu") : base()
    {
        _uiSource = new BaseUISource(true, new[] {"OrderUI"});
        this.AddUISource(_uiSource);
        this.PackageName = "OrderUI";
        this.ResourceName = "OrderRulesMainNode";
        this._orderPoolType = orderPoolType;
    }
    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }
    protected override void OnInit()
    {
        base.OnInit();
        
        // adsBtn serves here as a plain confirm button that closes the window.
        mainNode.adapterNode.mainNode.adsBtn.onClick.Add(CloseBtnEvent);
        (mainNode.adapterNode.mainNode.adsBtn as GComponent).GetChild("titleLabel").text = Common.LocalizedStringForKey("确认");
        
        if (_orderPoolType == "zhazhahui") {
            mainNode.adapterNode.mainNode.titleLabel.text = string.Format(Common.LocalizedStringForKey("佳佳辉回收规则"));
            mainNode.adapterNode.mainNode.descNode.descLabel.text = Common.LocalizedStringForKey("佳佳辉回收的规则");
        }else {
            mainNode.adapterNode.mainNode.titleLabel.text = string.Format(Common.LocalizedStringForKey("达叔回收规则"));
            // The default rules text is formatted with the special pool's refresh time, rendered
            // by DateTimeFormatter.
            mainNode.adapterNode.mainNode.descNode.descLabel.text = string.Format(Common.LocalizedStringForKey("达叔回收的规则"),DateTimeFormatter.Default.GetFormatString(educationData.specialPoolData.config.refreshTime));
        }
        
    }

}

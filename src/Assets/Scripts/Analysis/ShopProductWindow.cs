/*
 * Shows a shop popup with a two-item list whose items come from two resource URLs, one shown as an
 * exchange node and one as a gem node. The gem node is kept in _shopGemNode, and the gem counter
 * in the resource node is updated only once that reference exists. A resource change with id 2, or
 * a call to reloadView, re-enables gem updates and refreshes the counter. The resource event
 * subscription added in OnInit is removed in Dispose.
 */
using EducationUI;
using FairyGUI;
using GamePurchasing;
using System.Collections.Generic;
using ShopProductUI;

public class ShopProductWindow : PopupWindow<ShopProductMainNode>
{
    private BaseUISource _uiSource;

    List<string> _cellUrls;

    ResourceBigNode _gemNode;

    public ShopProductWindow() : base()
    {
        _uiSource = new BaseUISource(true, "ShopProductUI");
        this.AddUISource(_uiSource);

        this.PackageName = "ShopProductUI";
        this.ResourceName = "ShopProductMainNode";
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        EducationNode.Instance.mainData.changeResourceEvent -= this.onChangeResource;
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();

        _cellUrls = new List<string>();
        _cellUrls.Add("ui://ga8a8pe08nzp1f");
        _cellUrls.Add("ui://ga8a8pe08nzp1g");

        this.mainNode.adapterNode.resourceNode.visible = true;

        ShopProductNode productNode = this.mainNode.adapterNode.mainNode;
        productNode.list.itemRenderer = this.itemRenderer;
        // itemProvider returns each index's URL, so the list builds each item from its own
        // resource, and itemRenderer branches on the same URL.
        productNode.list.itemProvider = this.itemProvider;
        productNode.list.numItems = _cellUrls.Count;

        _gemNode = this.mainNode.adapterNode.resourceNode as ResourceBigNode;
        // If _shopGemNode is still null here, the counter is left unchanged until a later reload.
        reloadGemNode();

        EducationNode.Instance.mainData.changeResourceEvent += this.onChangeResource;
    }

    string itemProvider(int index)
    {
        return _cellUrls[index];
    }
    void itemRenderer(int index, GObject obj)
    {
        var url = _cellUrls[index];
        if (url == "ui://ga8a8pe08nzp1f")
        {
            (obj as ShopProductUI.ShopExchangeNode).reload(educationData);
            return;
        }
        if (url == "ui://ga8a8pe08nzp1g")
        {
            var node = (obj as ShopProductUI.ShopGemNode);
            _shopGemNode = node;
            node.reload(educationData);
            return;
        }
    }

    ShopProductUI.ShopGemNode _shopGemNode;
    public void reloadView()
    {
        if (_shopGemNode != null)
        {
            _shopGemNode.stopUpdateGem = false;
        }
        this.reloadGemNode();
    }

    void onChangeResource(int id)
    {
        if (id == 2)
        {
            this.reloadGemNode();
        }
    }

    void reloadGemNode()
    {
        if (_shopGemNode != null)
        {
            _shopGemNode.stopUpdateGem = false;

            // Shows the total gem count from mainData, formatted by toMPString with 999.
            _gemNode.countLabel.text = ObjectConvert.toMPString(
                EducationNode.Instance.mainData.getTotalGem, 999)
                ;
        }
    }
}

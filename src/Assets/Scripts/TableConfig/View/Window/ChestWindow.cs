/*
 * Shows the chest screen as a list of two differently built cells. itemProvider gives each index a
 * resource URL so the list creates the matching cell type. itemRenderer checks the same URL to
 * reload that cell with the education data.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;

public class ChestWindow : PopupWindow<ChestUI.ChestMainNode> {
	BaseUISource _uiSource;

	List<string> _cellUrls;

	public ChestWindow()
	{
		_uiSource = new BaseUISource(true, new string[] { 
			"ChestUI"
		});
		AddUISource( _uiSource );

		PackageName = "ChestUI";
		ResourceName = "ChestMainNode";
	}

	public override void Dispose()
	{
		_uiSource.RemovePackage();
		base.Dispose();
	}

	protected override void OnInit()
	{
		base.OnInit();
		// The order of these URLs fixes the cell order: index 0 is the chest exchange cell and
		// index 1 the book exchange cell.
		this._cellUrls = new List<string>();
		this._cellUrls.Add("ui://9we7njfjo932m");

		this._cellUrls.Add("ui://9we7njfjo93212");

		ChestUI.ChestNode subView = this.mainNode.adapterNode.mainNode;
		subView.list.itemRenderer = itemRenderer;
		subView.list.itemProvider = itemProvider;
		// The provider and renderer are set before numItems so each index is created from its own
		// URL.
		subView.list.numItems = this._cellUrls.Count;
	}

	string itemProvider(int index) {

		return this._cellUrls[index];
	}

	void itemRenderer(int index, GObject obj) {
		string url = this._cellUrls [index];
		if (url == "ui://9we7njfjo932m") {
			(obj as ChestUI.ChestExchangeNode).reload (this.educationData);
		}
		else if (url == "ui://9we7njfjo93212") {
			(obj as ChestUI.BookExchangeNode).reload (this.educationData);
		}
	}

    /// <summary>
    /// Returns the second cell inside the first list entry for guide step 14. It relies on the
    /// chest exchange cell being at index 0, as set in OnInit.
    /// </summary>
    public ChestUI.ChestCellNode getGuide14Node() {
        ChestUI.ChestExchangeNode chestExchangeNode = this.mainNode.adapterNode.mainNode.list.GetChildAt(0) as ChestUI.ChestExchangeNode;
        return chestExchangeNode.list.GetChildAt(1) as ChestUI.ChestCellNode;
    }
}

/*
 * Shows a popup of what a chapter can yield. reload turns the chapter's get-config entries, then
 * its drop entries, into one row list, sets the title and hands the count to the UI list, which
 * calls ListItemRenderer for each row. Each row holds either a get-config or a drop key-count, and
 * the renderer picks the row's layout from whichever one is set.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

/// <summary>
/// One list row. reload fills exactly one of getConfig or ok, and the renderer tests getConfig
/// first.
/// </summary>
public class ChapterInfoUIData {
	public ChapterGetConfig getConfig;
	public ObjectKeyCount ok;

	public ChapterInfoUIData() {
	}
}

public class ChapterInfoWindow : PopupWindow<ChapterInfoUI.ChapterInfoMainNode> {
	BaseUISource _uiSource;
	ChapterConfig _chapterConfig;

	/// <summary>
	/// Rows in display order: every get-config row comes before every drop row.
	/// </summary>
	List<ChapterInfoUIData> _list;

	public ChapterInfoWindow( ChapterConfig chapterConfig )
	{
		_uiSource = new BaseUISource(true, new string[] { 
			"ChapterInfoUI"
		});
		AddUISource( _uiSource );

		PackageName = "ChapterInfoUI";
		ResourceName = "ChapterInfoMainNode";
		this._chapterConfig = chapterConfig;
	}

	public override void Dispose()
	{
		_uiSource.RemovePackage();
		base.Dispose();
	}

	protected override void OnInit()
	{
		base.OnInit();
		this._list = new List<ChapterInfoUIData>();

		reload();
	}

	void reload() {
		this.mainNode.adapterNode.mainNode.titleLabel.text = Common.LocalizedStringForKey("可获得");

		// The renderer is set before numItems below, because setting the count is what makes the
		// list render its items.
		this.mainNode.adapterNode.mainNode.list.itemRenderer = this.ListItemRenderer;

        this._list.Clear();

		// A null or empty list is skipped, so a chapter with neither list shows zero rows.
		ChapterConfig chapterConfig = this._chapterConfig;
        //获取到配置文件 可获得物品 进行显示处理
        if (chapterConfig.getConfigs != null && chapterConfig.getConfigs.Count > 0)
        {
			foreach (ChapterGetConfig chapterGetConfig in chapterConfig.getConfigs) {
				ChapterInfoUIData chapterInfoUIData = new ChapterInfoUIData();
				chapterInfoUIData.getConfig = chapterGetConfig;
				this._list.Add(chapterInfoUIData);
			}
        }

		if (chapterConfig.dropConfigs != null && chapterConfig.dropConfigs.Count > 0)
        {
			foreach (ObjectKeyCount dropOk in chapterConfig.dropConfigs) {
				ChapterInfoUIData chapterInfoUIData = new ChapterInfoUIData();
				chapterInfoUIData.ok = dropOk;
				this._list.Add(chapterInfoUIData);
			}
        }

		this.mainNode.adapterNode.mainNode.list.numItems = _list.Count;

	}

	void ListItemRenderer(int index, GObject obj) {
		ChapterInfoUI.ChapterInfoCellNode cellView = (obj as ChapterInfoUI.ChapterInfoCellNode);
		ChapterInfoUIData data = this._list [index];
		if (data.getConfig != null) {
			// Indexing getConfigs by the row index works because get-config rows fill the first
			// indices. For example, with 2 get-configs and 3 drops, rows 0 and 1 map to
			// getConfigs[0] and getConfigs[1].
			cellView.Reload(this._chapterConfig.getConfigs[index]);
		}
		else if (data.ok != null) {
			ObjectConfig oc = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig (data.ok.Key);

			// Only resource-type objects set the icon here; other types keep whatever icon the
			// cell already shows.
			if (oc.Type == "resource")
				cellView.iconNode1.url = oc.Url;

			// Only these three keys switch the cell page and title; any other drop key leaves them
			// unchanged.
			if (data.ok.Key == "resourceGold") {
				cellView.page.selectedPage = "other";
				cellView.titleLabel.text = Common.LocalizedStringForKey("海量金币");
			}
			else if (data.ok.Key == "resourceContribution") {
				cellView.page.selectedPage = "other1";
				cellView.titleLabel.text = Common.LocalizedStringForKey(oc.Title);
				cellView.tipsLabel.text = Common.LocalizedStringForKey("过关后可获得");
			}
            else if (data.ok.Key == "coahuilite")
            {
                cellView.page.selectedPage = "other";
                cellView.titleLabel.text = Common.LocalizedStringForKey(oc.Title);
            }
		}
	}
}

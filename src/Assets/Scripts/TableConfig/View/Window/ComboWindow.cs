/*
 * Shows a book combo's info popup whose content depends on the combo status 0, 1 or 2. Status 0
 * hides the title and description behind placeholder keys and names the chapter that reveals the
 * combo. The other statuses show the combo's book list, where even rows are books and odd rows
 * come from a second resource URL placed between them. Status 2 also shows the level text and
 * marks every book.
 */
using UnityEngine;
using FairyGUI;
using System;
using UnityEngine.SceneManagement;
using DG.Tweening;
using EducationUI;
using ChestUI;


public class ComboWindow : PopupWindow<BookGroupInfoMainNode> {
	BaseUISource _uiSource;

	ComboData _comboData;

	public ComboWindow( ComboData comboData )
	{
		_uiSource = new BaseUISource(true, new string[] { 
			"ChestUI"
		});
		AddUISource( _uiSource );

		PackageName = "ChestUI";
		ResourceName = "BookGroupInfoMainNode";
		this._comboData = comboData;
	}

	public override void Dispose()
	{
		_uiSource.RemovePackage();
		base.Dispose();
	}

	protected override void OnInit()
	{
		base.OnInit();

		if (this._comboData.status == 0) {
			this.mainNode.adapterNode.mainNode.titleLabel.text = Common.LocalizedStringForKey("???");
		}
		else {
			this.mainNode.adapterNode.mainNode.titleLabel.text = Common.LocalizedStringForKey(this._comboData.config.objectConfig.Title);
		}

		if (this._comboData.status == 2) {
			this.mainNode.adapterNode.mainNode.descLabel.text = this._comboData.getLevelString( this.educationData.heroData );
		}
		else {
			this.mainNode.adapterNode.mainNode.descLabel.text = Common.LocalizedStringForKey("??????");
		}
		this.mainNode.adapterNode.mainNode.iconNode.url = this._comboData.config.objectConfig.Url;

		this.mainNode.adapterNode.mainNode.list.itemRenderer = this.listItemRenderer;
		this.mainNode.adapterNode.mainNode.list.itemProvider = this.listItemProvider;



		if (this._comboData.status == 0) {
			this.mainNode.adapterNode.mainNode.status.selectedIndex = this._comboData.status;
			// The hint names the chapter object whose id is one below the combo's unlock chapter.
			string title = Common.LocalizedStringForKey(ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig("chapter", this._comboData.config.unlock.chapterId - 1).Title);
			this.mainNode.adapterNode.mainNode.tipsLabel.text = String.Format(Common.LocalizedStringForKey("通过{0}可发现"), title);
		}
		else {
			this.mainNode.adapterNode.mainNode.status.selectedIndex = 2;
			// Books with an item between each pair: 3 books give 3 + 2 = 5 rows (book, between,
			// book, between, book), a single book gives 1, and zero books give 0 thanks to Max.
			this.mainNode.adapterNode.mainNode.list.numItems = this._comboData.config.bookCons.Count + Mathf.Max(0, this._comboData.config.bookCons.Count-1);
		}

	}

	/// <summary>
	/// Even indices get the book cell URL, odd ones the in-between item URL.
	/// </summary>
	string listItemProvider( int index ) {
		if (index % 2 == 0)
			return "ui://9we7njfjo9321a";

		return "ui://9we7njfjo9321c";
	}

	void listItemRenderer( int index, GObject item) {
		// Odd rows get no data in this renderer.
		if (index % 2 == 0) {
			BookLearnCellNode bookLearnCellNode = item as BookLearnCellNode;
			// index / 2 maps rows 0, 2 and 4 to books 0, 1 and 2.
			bookLearnCellNode.bookConfig = this._comboData.config.bookCons[index / 2];
			bookLearnCellNode.title = Common.LocalizedStringForKey(bookLearnCellNode.bookConfig.objectConfig.Title);
			bookLearnCellNode.iconNode.url = bookLearnCellNode.bookConfig.objectConfig.Url;
			bookLearnCellNode.status.selectedIndex = 0;

			if (this._comboData.status == 1) {
				// With status 1 and unlock chapter 5 or 6, only the first book is marked.
				if (this._comboData.config.unlock.chapterId == 5 || this._comboData.config.unlock.chapterId == 6) {
					if (index == 0)
						bookLearnCellNode.status.selectedIndex = 1;
				}
			}

			if (this._comboData.status == 2) {
				bookLearnCellNode.status.selectedIndex = 1;
			}
		}
	}
}

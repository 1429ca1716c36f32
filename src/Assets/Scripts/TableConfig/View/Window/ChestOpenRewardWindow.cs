/*
 * Shows chest rewards one page at a time: an optional unlocked ACC page first, then each reward
 * item in turn. OnInit wires the confirm button and draws the first page. Each press of the button
 * (openView) drops the ACC or takes the next reward from _list and plays the hide animation. The
 * HideImmediately override then redraws and replays the show animation instead of closing. Only
 * when neither an ACC nor a queued reward remains does the button set _canClose and really close.
 */
using System.Collections.Generic;
using FairyGUI;
using ChestUI;
using GamePurchasing;
using DG.Tweening;

public class ChestOpenRewardWindow : PopupWindow<ChestOpenRewardMainNode> {
	BaseUISource _uiSource;

	/// <summary>
	/// Rewards still waiting to be shown; entries are removed from the front as they move into
	/// _showKeyCount.
	/// </summary>
	List<ObjectKeyCount> _list;
	AccInstanceData _accInstanceData;

	ChestOpenRewardNode _viewNode;

	/// <summary>
	/// The reward currently on screen, or null while the ACC page is showing.
	/// </summary>
	ObjectKeyCount _showKeyCount;

	/// <summary>
	/// Decides whether HideImmediately really closes the window or redraws it for the next page.
	/// </summary>
	bool _canClose;

	//奖励物品 和 解锁ACC
	public ChestOpenRewardWindow( List<ObjectKeyCount> rewardList, AccInstanceData accInstanceData = null )
	{
		this._uiSource = new BaseUISource( true, new string[]
		{
			"ChestUI"
		});
		AddUISource( this._uiSource );

		this.PackageName = "ChestUI";
		this.ResourceName = "ChestOpenRewardMainNode";
		this.ProhibitAppQuit = false;

		this._list = ListConvert.copy<ObjectKeyCount> (rewardList);
		this._accInstanceData = accInstanceData;
	}

	public override void Dispose()
	{
		this._uiSource.RemovePackage();
		base.Dispose();
	}

	protected override void OnInit()
	{
		base.OnInit();
		this._viewNode = this.mainNode.adapterNode.mainNode;
        this._viewNode.btn.onClick.Add(this.openView);
		this._viewNode.btn.title = Common.LocalizedStringForKey("确定");

		this._viewNode.accNode.descList.itemRenderer = this.itemRenderer;

		reloadView ();
		reloadACC ();
		rewardView ();
	}

	void itemRenderer (int index, GObject obj) {
		ACCDescBookNode cellNode = obj as ACCDescBookNode;
		// Rows map one-to-one to the ACC's books; reloadACC sets descList.numItems to books.Count.
		AccInstanceBookConfig accInstanceBookConfig = this._accInstanceData.config.books[index];

		BookConfig bookConfig = DataHandler<BookDataHandler>.Instance.configRoot.getBookConfig(accInstanceBookConfig.bookId);

		ObjectConfig bookConfig1 = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig("book", accInstanceBookConfig.bookId);
		cellNode.bookIcon.url = bookConfig1.Url;

		cellNode.nameLabel.text = Common.LocalizedStringForKey(bookConfig1.Title);
		cellNode.descLabel.text = this._accInstanceData.showBookRateText(bookConfig);
	}

	void reloadView () {
		if (this._accInstanceData != null) {
			this.mainNode.adapterNode.mainNode.status.selectedIndex = 0;
		}
		else {
			// The null check keeps a reward already taken by openView from being skipped. With an
			// ACC and rewards [r1, r2], the first press clears the ACC and takes r1, and this
			// redraw keeps r1 instead of taking r2.
			if (this._list.Count > 0 && this._showKeyCount == null) {
				this._showKeyCount = this._list [0];
				this._list.RemoveAt (0);
			}

			this.mainNode.adapterNode.mainNode.status.selectedIndex = 1;
		}
	}

	void reloadACC () {
		if (this._accInstanceData == null)
			return;

		(this._viewNode.accNode.weaponNode as EducationUI.WeaponIconNode).reloadAcc (this._accInstanceData);
		string title = Common.LocalizedStringForKey(this._accInstanceData.config.title);
		this._viewNode.accNode.nameLabel.text = title;
		this._viewNode.accNode.descList.numItems = this._accInstanceData.config.books.Count;
		this._viewNode.accNode.rateLabel.text = this._accInstanceData.showRateText;
	}

	void rewardView () {
		if (this._showKeyCount == null)
			return;

		ObjectKeyCount okc = this._showKeyCount;
		ObjectConfig oc = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig (okc.Key);
		// The page name is the object's type string, so the UI needs a page for each type that can
		// drop.
		this._viewNode.rewardNode.page.selectedPage = oc.Type;
		if (oc.Type == "resource") {
			this._viewNode.rewardNode.iconNode.url = oc.Url;
		}
		else if (oc.Type == "weaponChip") {
			(this._viewNode.rewardNode.chipNode as EducationUI.WeaponChipIconNode).Reload (DataHandler<WeaponDataHandler>.Instance.getWeaponConfig (oc.Fid));
		}
		
		// The count is shown with an X prefix and formatted by ObjectConvert.toMPString.
		this._viewNode.rewardNode.countLabel.text = "X" + ObjectConvert.toMPString (okc.Count);
		string title = Common.LocalizedStringForKey (oc.Title);
		this._viewNode.rewardNode.nameLabel.text = title;

	}

	void openView () {
		// Trace with rewards [r1, r2] and no ACC: OnInit shows r1, the first press shows r2, and
		// the second press finds the list empty and closes.
		if (this._accInstanceData == null && this._list.Count == 0) {
			this._canClose = true;
			this.CloseBtnEvent ();
			return;
		}
		else {
			this._canClose = false;
		}

		if (this._accInstanceData != null) {
			this._accInstanceData = null;
		}
		if (this._list.Count > 0) {
			this._showKeyCount = this._list [0];
			this._list.RemoveAt (0);
		}

		this.DoHideAnimation();
	}

	public override void HideImmediately ()
	{
		// When _canClose is false the window is not hidden: the three redraw steps show the next
		// page and the show animation plays again.
		if (this._canClose) {
			base.HideImmediately ();
		}
		else {
			reloadView ();
			reloadACC ();
			rewardView ();
			this.ShowAnimation (this.onShowEnd);
		}
	}

	void onShowEnd() {
		
	}
}

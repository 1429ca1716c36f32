/*
 * Shows one reward, a book or an ad buff, and applies it, chaining a new window for each remaining
 * entry in the shared list. The status property drives the flow. OnInit and changeAutoSelectEvent
 * set GetBook or AutoGetBook and wire the buttons, a press applies the reward and calls doClose,
 * and HideImmediately only really hides once status is Over. If the reward changed the hero's
 * state, the window waits in Anime until the hero enters HeroHold. Reaching Over opens the next
 * window or, when the list is empty, runs the callback.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;
using System;

/// <summary>
/// States of one window; changes go through the status setter, which ignores a repeated value.
/// </summary>
public enum GetBookStatus : int
{
	WaitingAnime = 0,
	Anime = 1,
	Over = 2,
	AutoGetBook = 3,
	GetBook = 4,
}

public class GetBookWindow : PopupWindow<BookUI.GetBookMainNode>
{
	BaseUISource _uiSource;
	System.Action _callback;
	/// <summary>
	/// Pending rewards, shared with each chained window; the entry on screen stays at index 0 until
	/// doClose removes it.
	/// </summary>
	List<GetBookData> _bookDatas;
	GetBookData _bookData;

	HeroData _heroData;
	bool _canViewAds;

	GetBookStatus _status;
	public GetBookStatus status {
		get {
			return this._status;
		}
		set {
			if (this._status == value) {
				return;
			}
			this._status = value;
			// Anime sets the modal layer fully transparent while the window waits for the hero.
			if (this.status == GetBookStatus.Anime) {
				GRoot.inst.modalLayer.alpha = 0f;
			}
			else if (this.status == GetBookStatus.Over) {
				// doClose removes the shown entry first, so a nonzero count here means more
				// rewards remain. The next window gets the same list and callback, so only the
				// last window in the chain runs the callback.
				if (this._bookDatas.Count > 0) {
					GetBookWindow w = new GetBookWindow(this._bookDatas, this._canViewAds, this._callback);
					SingletonData<PopupManager>.Instance.ShowWindow(w);
				}
				else {
					this.triggerCallback();
				}
			}
		}
	}

	public GetBookWindow( List<GetBookData> bookDatas, bool canViewAds, System.Action callback)
	{
		_uiSource = new BaseUISource(true, new string[] { 
			"BookUI"
		});
		AddUISource( _uiSource );

		PackageName = "BookUI";
		ResourceName = "GetBookMainNode";
		this._bookDatas = bookDatas;
		this._canViewAds = canViewAds;
		this._callback = callback;
	}

	public override void Dispose()
	{
		// Removes the two handlers that OnInit adds.
		this.educationNode.changeAutoSelectEvent -= changeAutoSelectEvent;

		this.educationNode.hero.stateMachine.changeStateEvent -= changeStateEvent;

		_uiSource.RemovePackage();
		base.Dispose();
	}

	protected override void OnInit()
	{
		base.OnInit();
		this._heroData = this.educationNode.unitMgr.hero.heroData;

		this.educationNode.hero.stateMachine.changeStateEvent += changeStateEvent;

		this.mainNode.adapterNode.mainNode.titleLabel.text = Common.LocalizedStringForKey("恭喜少侠获得了");
		this.mainNode.adapterNode.mainNode.getBtn.title = Common.LocalizedStringForKey("获得提升");

		this.mainNode.adapterNode.mainNode.getBtn.GetChild("titleLabel").text = this.mainNode.adapterNode.mainNode.getBtn.title;

		this._bookData = this._bookDatas[0];
		// Ads are offered only for a real book, and only when the caller allows ads and
		// educationData.hasAdsBook agrees; ad-buff entries with no book never get the ads page.
		bool canAds = (this._bookData.bookConfig != null) && this._canViewAds && educationData.hasAdsBook(this._heroData, this._bookData.bookConfig);

		if (canAds) {
			TransferManager.gt_ad_button_show( "升级物品", "upgradebook" );
		}

		this.mainNode.adapterNode.mainNode.page.selectedPage = canAds ? "ads" : "normal";

		if (this._bookData.bookConfig != null) {
			ObjectConfig objectConfig = this._bookData.bookConfig.objectConfig;

			this.mainNode.adapterNode.mainNode.iconNode.url = objectConfig.Url;
			this.mainNode.adapterNode.mainNode.nameLabel.text = this._heroData.getTitleString(this._bookData.bookConfig);
			// The normal text uses level 1 and the ads button text uses level 2, matching the 1
			// and 2 that the two buttons pass to addBook.
			this.mainNode.adapterNode.mainNode.descLabel.text = this._heroData.getLevelString(this._bookData.bookConfig, 1);

			this.mainNode.adapterNode.mainNode.adsBtn.descLabel.text = this._heroData.getLevelString(this._bookData.bookConfig, 2);
		}
		else {
			this.mainNode.adapterNode.mainNode.type.selectedPage = this._bookData.adType;

			if (this._bookData.adType == "attack") {
				this.mainNode.adapterNode.mainNode.nameLabel.text = Common.LocalizedStringForKey("攻击提升");
				// The bonus is the floored product of the config factor and the hero's base value;
				// for example, a factor of 0.1 and a base attack of 250 show 25.
				this.mainNode.adapterNode.mainNode.descLabel.text = string.Format(Common.LocalizedStringForKey("增加{0}攻击力"), 
					Mathd.Floor(DataHandler<AdsDataHandler>.Instance.configRoot.adGameBuffATK * this._heroData.getBaseAttack()));
			}
			else if (this._bookData.adType == "health") {
				this.mainNode.adapterNode.mainNode.nameLabel.text = Common.LocalizedStringForKey("血量上限提升");
				this.mainNode.adapterNode.mainNode.descLabel.text = string.Format(Common.LocalizedStringForKey("增加{0}血量上限"), 
					Mathd.Floor(DataHandler<AdsDataHandler>.Instance.configRoot.adGameBuffHP * this._heroData.getBaseHealth()));
			}
		}

		// Called once directly to set the first status and buttons, then again whenever the
		// auto-select flag changes.
		changeAutoSelectEvent();
		this.educationNode.changeAutoSelectEvent += changeAutoSelectEvent;
	}

	void changeStateEvent(State state) {
		// Only a HeroHold state while waiting in Anime ends the wait. It moves to Over and hides,
		// which opens the next window or runs the callback.
		if (state != null && state.stateType == "HeroHold")
		{
			if (this.status == GetBookStatus.Anime) {
				this.status = GetBookStatus.Over;
				this.HideImmediately();
			}
		}
	}

	void getBtnEvent() {
		// Turned off at once so a second tap cannot apply the reward twice.
		this.mainNode.adapterNode.mainNode.getBtn.touchable = false;
		bool hasStateChanged = false;
		if (this._bookData.bookConfig != null) {
			// addBook's result decides in doClose whether to wait for the hero or finish at once.
			hasStateChanged = this.educationNode.unitMgr.hero.addBook(this._bookData.bookConfig, 1);

			TransferManager.gt_get_book(Common.LocalizedStringForKey(this._bookData.bookConfig.objectConfig.Title), "章节获得", 1);
		}
		else {
			// Entries without a book apply the buff named by adType.
			this.educationData.triggerAdsEffect(this._bookData.adType);
		}
		this.doClose(hasStateChanged);
	}

	void adsBtnEvent() {
		TransferManager.gt_ad_button_click( "升级物品", "upgradebook" );

		bool isSuccess = this.educationNode.playRewardedVideoAd("upgradebook", "ad_upgradebook_click_button", playAdsResult);
		TransferManager.gt_ad_show("升级物品", "upgradebook", isSuccess);
	}

	void playAdsResult(bool result) {
		TransferManager.gt_ad_show_end("升级物品", "upgradebook", result);

		// A failed or skipped ad leaves the window open and applies nothing; playAdsResult is only
		// reached from the ads button, which is shown only when bookConfig is set.
		if (result) {
			this.educationNode.unitMgr.hero.heroData.watchAdsBook(this._bookData.bookConfig);
			bool hasStateChanged = this.educationNode.unitMgr.hero.addBook(this._bookData.bookConfig, 2);

			TransferManager.gt_get_book(Common.LocalizedStringForKey(this._bookData.bookConfig.objectConfig.Title), "章节获得", 1);
			this.doClose(hasStateChanged);
		}
	}

	void triggerCallback() {
		if (this._callback != null) {
			this._callback();
			this._callback = null;
		}
	}

	/// <summary>
	/// Trace: if addBook returned true, status becomes WaitingAnime, and HideImmediately turns it
	/// into Anime and keeps the window until HeroHold. If it returned false, status becomes Over at
	/// once, so the next window opens or the callback runs, and HideImmediately then hides.
	/// </summary>
	public void doClose(bool hasStateChanged) {
		if (this._bookDatas.Count > 0) {
			this._bookDatas.RemoveAt(0);
		}
		if (hasStateChanged) {
			this.status = GetBookStatus.WaitingAnime;
		}
		else {
			this.status = GetBookStatus.Over;
		}
		this.CloseBtnEvent();
	}

	public void autoSelectBook() {
		// Runs only while auto-selecting; autoSelectBookByKey skips this check.
		if (this.status != GetBookStatus.AutoGetBook) {
			return;
		}
		this.touchable = false;
		GButton selectedBtn = this.mainNode.adapterNode.mainNode.getBtn;
		// The effect is placed at the button's centre, so a 200 by 80 button gives (100, 40), and
		// it finishes by calling getBtnEvent.
		this.educationNode.createAutoSelectEffect (selectedBtn, new Vector2(selectedBtn.width * 0.5f, selectedBtn.height * 0.5f), this.getBtnEvent);
	}

	public void autoSelectBookByKey() {
		this.touchable = false;
		GButton selectedBtn = this.mainNode.adapterNode.mainNode.getBtn;
		this.educationNode.createAutoSelectEffect (selectedBtn, new Vector2(selectedBtn.width * 0.5f, selectedBtn.height * 0.5f), this.getBtnEvent);
	}

	public override void HideImmediately ()
	{
		if (this.status == GetBookStatus.Over) {
			base.HideImmediately ();
			return;
		}
		// From GetBook or AutoGetBook nothing happens, so the window stays until a choice is made.
		if (this.status == GetBookStatus.WaitingAnime) {
			this.status = GetBookStatus.Anime;
		}
	}

	void changeAutoSelectEvent() {
		// Once the reward is applied, auto-select changes are ignored so the status cannot be
		// pulled back.
		if (this.status == GetBookStatus.Anime || this.status == GetBookStatus.Over) {
			return;
		}
		this.touchable = !this.educationNode.autoSelecting;
		if (this.educationNode.autoSelecting) {
			this.status = GetBookStatus.AutoGetBook;

			// Auto mode takes the click handlers off, so only the auto-select effect can apply the
			// reward.
			this.mainNode.adapterNode.mainNode.getBtn.onClick.Remove(getBtnEvent);
			this.mainNode.adapterNode.mainNode.adsBtn.onClick.Remove(adsBtnEvent);
		}
		else {
			this.status = GetBookStatus.GetBook;

			// Manual mode attaches the click handlers again.
			this.mainNode.adapterNode.mainNode.getBtn.onClick.Add(getBtnEvent);
			this.mainNode.adapterNode.mainNode.adsBtn.onClick.Add(adsBtnEvent);
		}
	}
}

/*
 * Book-selection popup shown during battle. OnInit loads candidate book configs into a list.
 * Clicking a cell closes this window and opens a GetBookWindow for that book, passing on the
 * stored callback. A rewarded ad can swap the candidates while the chapter id is above 2 and the
 * hero still has a refresh. autoSelectBook and autoSelectBookByKey lock input, play an effect on
 * the chosen cell, then open the same window. changeAutoSelectEvent attaches click and ad handlers
 * only while not auto-selecting.
 */
using System;
using System.Collections.Generic;
using BookUI;
using FairyGUI;
using UnityEngine;

public class BookWindow : BattleWindow<SelectBookMainNode> {

    private BaseUISource _uiSource;
    private Action _callback;
    private List<BookConfig> _bookConfigs;
    private HeroData _heroData;
    /// <summary>
    /// Set when an auto-selection starts; while it is non-null, further auto-select calls return
    /// early.
    /// </summary>
    private BookConfig _autoSelectBookConfig;


    public BookWindow(Action callback) : base() {
        _uiSource = new BaseUISource( true, "BookUI" );
        AddUISource(_uiSource);

        PackageName = "BookUI";
        ResourceName = "SelectBookMainNode";
        _callback = callback;
    }


    public override void Dispose() {
        educationNode.changeAutoSelectEvent -= changeAutoSelectEvent;
        _uiSource.RemovePackage();
        base.Dispose();
    }


    protected override void OnInit() {
        base.OnInit();

        _heroData = educationNode.unitMgr.hero.heroData;

        mainNode.adapterNode.mainNode.list.itemRenderer = ListItemRenderer;

        mainNode.adapterNode.mainNode.adsBtn.title = Common.LocalizedStringForKey("再换一批");
        reloadAdsBtn();

        mainNode.adapterNode.mainNode.titleLabel.text = Common.LocalizedStringForKey("请选择修炼秘籍");
        _bookConfigs = educationData.chapterData.getSelectBookConfigs();
        mainNode.adapterNode.mainNode.list.numItems = _bookConfigs.Count;
        
        // The direct call applies the current auto-select state, and the subscription follows
        // later changes; Dispose unsubscribes.
        changeAutoSelectEvent();
        educationNode.changeAutoSelectEvent += changeAutoSelectEvent;
    }


    private void reloadAdsBtn() {
        // The ad button shows only past chapter 2 and while the hero has a refresh left; each time
        // it becomes visible a show event is reported.
        mainNode.adapterNode.mainNode.adsBtn.visible = educationData.chapterDataRoot.chapterId > 2 && _heroData.hasRefreshAdsBook();

        if (mainNode.adapterNode.mainNode.adsBtn.visible) {
            TransferManager.gt_ad_button_show("跳过", "refreshbook");
        }
    }


    /// <summary>
    /// Marks the ad as watched, then swaps in configs derived from the current list and re-renders
    /// the list and ad button.
    /// </summary>
    private void refreshBooks() {
        educationNode.unitMgr.hero.heroData.watchRefreshAds();
        _bookConfigs = educationData.chapterData.getRefreshBookConfigs( _bookConfigs );
        mainNode.adapterNode.mainNode.list.numItems = _bookConfigs.Count;
        reloadAdsBtn();
    }


    private void ListItemRenderer(int index, GObject obj) {
        SelectBookCellNode cell = obj as SelectBookCellNode;
        cell.Reload(_bookConfigs[index], _heroData);
    }
    

    private void itemClickEvent(EventContext context) {
        SelectBookCellNode cell = context.data as SelectBookCellNode;
        // The new window takes over the callback; this window closes before the new one is shown.
        GetBookWindow window = new GetBookWindow(new List<GetBookData>() { new GetBookData(cell.bookConfig) }, true, _callback);
        CloseBtnEvent();
        SingletonData<PopupManager>.Instance.ShowWindow(window);
    }


    private void adsBtnEvent() {
        TransferManager.gt_ad_button_click("跳过", "refreshbook");
        bool isSuccess = educationNode.playRewardedVideoAd("refreshbook", "ad_refreshbook_click_button", playAdsResult);
        TransferManager.gt_ad_show("跳过", "refreshbook", isSuccess);
    }


    private void playAdsResult(bool result) {
        TransferManager.gt_ad_show_end("跳过", "refreshbook", result);

        if (result) {
            refreshBooks();
        }
    }


    public void autoSelectBook() {
        if (_autoSelectBookConfig != null) { return; }
        SelectBookCellNode cellNode = getAutoSelectCellNode();
        _autoSelectBookConfig = cellNode.bookConfig;
        // Input is blocked until autoSelectBookOver opens the reward window.
        this.touchable = false;
        educationNode.createAutoSelectEffect(cellNode, new Vector2(cellNode.width * 0.5f, cellNode.height * 0.5f), autoSelectBookOver);
    }

    public void autoSelectBookByKey(int index) {
        if (_autoSelectBookConfig != null) { return; }
        GObject[] children = mainNode.adapterNode.mainNode.list.GetChildren();
        // The index is clamped to the last child, e.g. index 5 with 3 children picks child 2.
        SelectBookCellNode cellNode = children[Mathf.Min(children.Length - 1, index)] as SelectBookCellNode;
        _autoSelectBookConfig = cellNode.bookConfig;
        this.touchable = false;
        educationNode.createAutoSelectEffect(cellNode, new Vector2(cellNode.width * 0.5f, cellNode.height * 0.5f), autoSelectBookOver);
    }


    public void autoSelectBookOver() {
        GetBookWindow window = new GetBookWindow(new List<GetBookData>() { new GetBookData(_autoSelectBookConfig) }, true, _callback);
        CloseBtnEvent();
        SingletonData<PopupManager>.Instance.ShowWindow(window);
    }


    /// <summary>
    /// Picks a cell in three stages: a book with id 9 wins outright; otherwise the cell with the
    /// most hero accessories, if any count is positive; otherwise the highest-quality book. E.g.
    /// counts 0, 2, 1 pick the second cell; all zero with qualities 1, 3, 2 pick the quality-3
    /// cell.
    /// </summary>
    public SelectBookCellNode getAutoSelectCellNode() {
        List<GObject> cellNodes = new List<GObject>( mainNode.adapterNode.mainNode.list.GetChildren() );
        foreach(SelectBookCellNode node in cellNodes) {
            if (node.bookConfig.id == 9) {
                return node;
            }
        }
        List<BookAccObject> bookAccObjects = new List<BookAccObject>();
        foreach(GObject obj in cellNodes) {
            bookAccObjects.Add(new BookAccObject(obj as SelectBookCellNode, _heroData));
        }
        // Multiplying CompareTo by -1 sorts descending; List.Sort is unstable, so ties can come in
        // any order.
        bookAccObjects.Sort((x, y) =>
           x.accCount.CompareTo(y.accCount) * -1
        );
        foreach(BookAccObject obj in bookAccObjects) {
            if (obj.accCount > 0) {
                return obj.node;
            }
        }

        // Same descending trick on book quality, applied to the original cell list.
        cellNodes.Sort((x, y) =>
            (x as SelectBookCellNode).bookConfig.quality.CompareTo( (y as SelectBookCellNode).bookConfig.quality ) * -1
        );
        return cellNodes[0] as SelectBookCellNode;
    }


    /// <summary>
    /// Input and handlers are toggled together: while the education node is auto-selecting, the
    /// window ignores touches and both click handlers are removed.
    /// </summary>
    private void changeAutoSelectEvent() {
        this.touchable = !educationNode.autoSelecting;
        if (this.touchable) {
            mainNode.adapterNode.mainNode.list.onClickItem.Add(itemClickEvent);
            mainNode.adapterNode.mainNode.adsBtn.onClick.Add(adsBtnEvent);
        } else {
            mainNode.adapterNode.mainNode.list.onClickItem.Remove(itemClickEvent);
            mainNode.adapterNode.mainNode.adsBtn.onClick.Remove(adsBtnEvent);
        }
    }
}

public class BookAccObject {
    public SelectBookCellNode node;
    public int accCount;


    /// <summary>
    /// accCount falls back to 0 when the hero returns no accessory list for the book.
    /// </summary>
    public BookAccObject(SelectBookCellNode node, HeroData heroData) {
        this.node = node;

        List<AccInstanceData> accInstanceDatas = heroData.getAccInstanceDataByBookId(this.node.bookConfig.id);
        this.accCount = accInstanceDatas!=null ? accInstanceDatas.Count : 0;
    }
}

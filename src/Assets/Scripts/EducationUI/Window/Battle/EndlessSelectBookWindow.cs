/*
 * Multi-round book picker for endless mode. Each round shows book configs from chapter data and
 * lets the player toggle up to _selectCount cells. btnEvent then adds the picked books to the
 * hero. After the last round the window closes and the callback runs once; otherwise the selection
 * resets to three picks and a fresh set loads. A successful rewarded ad raises the current round's
 * limit by one.
 */
using System;
using System.Collections.Generic;
using BookUI;
using FairyGUI;

public class EndlessSelectBookWindow : BattleWindow<EndlessSelectBookMainNode> {
    
    private BaseUISource _uiSource;
    private List<BookConfig> _bookConfigs;
    private HeroData _heroData;

    /// <summary>
    /// Indexes into _bookConfigs for the toggled cells; cleared at the start of each new round.
    /// </summary>
    private List<int> _selectIndexes;
    /// <summary>
    /// Picks needed this round: set by the constructor for the first round, reset to 3 for later
    /// rounds, and raised by one per successful ad.
    /// </summary>
    private int _selectCount = 3;
    /// <summary>
    /// Total number of rounds, compared against the 1-based round counter _selectBookCount.
    /// </summary>
    private int _selectBookTurn = 1;
    private int _selectBookCount = 1;
    private Action _callback;


    public EndlessSelectBookWindow(int selectTurn, int selectCount, Action callback) : base() {
        _uiSource = new BaseUISource( true, "BookUI" );
        AddUISource(_uiSource);

        PackageName = "BookUI";
        ResourceName = "EndlessSelectBookMainNode";
        _selectBookTurn = selectTurn;
        _selectCount = selectCount;
        _callback = callback;
    }


    public override void Dispose() {
        _uiSource.RemovePackage();
        base.Dispose();
    }


    protected override void OnInit() {
        base.OnInit();

        _selectIndexes = new List<int>();
        _heroData = educationData.heroData;

        _bookConfigs = educationData.chapterData.getSelectBookConfigs();

        // OnInit always starts at round 1.
        _selectBookCount = 1;

        mainNode.adapterNode.mainNode.titleLabel.text = string.Format(Common.LocalizedStringForKey("请选择[color=#FE7B00]{0}[/color]本秘籍"), _selectCount);
        mainNode.adapterNode.mainNode.titleLabel1.text = string.Format(Common.LocalizedStringForKey("已跳过[color=#FE7B00]{0}[/color]关"), educationData.endlessStartStage);
        mainNode.adapterNode.mainNode.titleLabel2.text = string.Format(Common.LocalizedStringForKey("请选择[color=#FE7B00]{0}/{1}[/color]轮秘籍"), _selectBookCount, _selectBookTurn);
        // Status 1 marks a multi-round session, and status 0 a single round.
        mainNode.adapterNode.mainNode.status.selectedIndex = _selectBookTurn > 1 ? 1 : 0;
        mainNode.adapterNode.mainNode.list.itemRenderer = ListItemRenderer;
        mainNode.adapterNode.mainNode.btn.onClick.Add(btnEvent);
        mainNode.adapterNode.mainNode.list.onClickItem.Add(itemClickEvent);
        mainNode.adapterNode.mainNode.list.numItems = _bookConfigs.Count;
        mainNode.adapterNode.mainNode.adBtn.onClick.Add(adBtnEvent);

        // Page 1 shows the ad button and is chosen only while chapter data allows the endless ad.
        mainNode.adapterNode.mainNode.page.selectedIndex = educationData.chapterData.canViewEndlessAds ? 1 : 0;
        if (mainNode.adapterNode.mainNode.page.selectedIndex == 1) {
            TransferManager.gt_ad_button_show("多倍奖励", "endlessselectbook");
        }

        updateTurn();
        updateBtnStatus();
    }


    private void ListItemRenderer(int index, GObject obj) {
        EndlessSelectBookCellNode cell = obj as EndlessSelectBookCellNode;
        BookConfig bookConfig = _bookConfigs[index];
        cell.Reload(bookConfig, _heroData, index);
        bool select = _selectIndexes.Contains(index);
        cell.status.selectedIndex = select ? 1 : 0;
    }


    private void btnEvent() {
        // Confirming needs at least _selectCount picks; itemClickEvent blocks additions beyond the
        // limit.
        if (_selectIndexes.Count < _selectCount) {
            educationNode.showNoticeInformationNodeByString(string.Format(Common.LocalizedStringForKey("请选择满{0}本秘籍"), _selectCount));
            return;
        }


        foreach(int index in _selectIndexes) {
            BookConfig bookConfig = _bookConfigs[index];
            educationNode.unitMgr.hero.addBook(bookConfig, 1, false);
            TransferManager.gt_get_book(Common.LocalizedStringForKey(bookConfig.objectConfig.Title), "无尽模式获得", 1);
        }

        // 如果选择数超过配置数量，则取消福利
        if (_selectCount > educationData.endlessConfigRoot.bookSelect) {
            // E.g. with bookSelect 3, one successful ad gives 4 > 3, so viewEndlessAds is called.
            educationData.chapterData.viewEndlessAds();
        }

        educationData.chapterData.selectBookOver();

        // Last round: the window closes first, and the callback runs afterwards.
        if (_selectBookCount >= _selectBookTurn) {
            CloseBtnEvent();
            triggerCallback();
            return;
        }
        // Later rounds start at 3 picks regardless of the constructor's selectCount, and the ad
        // page is re-evaluated for the new round.
        _selectCount = 3;
        _selectBookCount++;

        mainNode.adapterNode.mainNode.titleLabel2.text = string.Format(Common.LocalizedStringForKey("请选择[color=#FE7B00]{0}/{1}[/color]轮秘籍"), _selectBookCount, _selectBookTurn);

        _selectIndexes.Clear();
        _bookConfigs = educationData.chapterData.getSelectBookConfigs();
        mainNode.adapterNode.mainNode.list.numItems = _bookConfigs.Count;

        mainNode.adapterNode.mainNode.page.selectedIndex = educationData.chapterData.canViewEndlessAds ? 1 : 0;

        updateTurn();
        updateBtnStatus();
    }


    private void updateTurn() {
        int interval = educationData.endlessConfigRoot.bookInterval;
        // Three values are passed but only {0} appears in the key; the others are the current book
        // number and bookMax, e.g. currentBookIndex 5, two turns, round 1 give 5.
        mainNode.adapterNode.mainNode.tipsLabel.text = string.Format(Common.LocalizedStringForKey("(每{0}关可以选择一轮秘籍)"), interval, educationData.chapterData.currentBookIndex+1-_selectBookTurn+_selectBookCount, educationData.chapterData.endlessConfig.bookMax);
    }


    private void triggerCallback() {
        if (_callback != null) {
            _callback();
            _callback = null;
        }
    }


    private void itemClickEvent(EventContext context) {
        EndlessSelectBookCellNode cell = context.data as EndlessSelectBookCellNode;
        // Clicking a selected cell always deselects it, even at the limit; new picks are refused
        // once the limit is reached.
        bool select = _selectIndexes.Contains(cell.bookIndex);
        if (_selectIndexes.Count >= _selectCount && !select) {
            educationNode.showNoticeInformationNodeByString(Common.LocalizedStringForKey("秘籍已选满！"));
            return;
        }
        if (select) {
            _selectIndexes.Remove(cell.bookIndex);
        } else {
            _selectIndexes.Add(cell.bookIndex);
        }
        // The new status is the inverse of the previous selection state.
        cell.status.selectedIndex = select ? 0 : 1;

        updateBtnStatus();
    }


    private void updateBtnStatus() {
        // Ready state uses button status 1 with a confirm title; otherwise status 0 shows a
        // picked/needed counter such as 2/3.
        if ( _selectIndexes.Count >= _selectCount ) {
            mainNode.adapterNode.mainNode.btn.status.selectedIndex = 1;
            mainNode.adapterNode.mainNode.btn.title = Common.LocalizedStringForKey("确定");

            // 如果选择完，还剩下选择轮数，则显示下一轮
            if (_selectBookCount < _selectBookTurn) {
                mainNode.adapterNode.mainNode.btn.title = Common.LocalizedStringForKey("下一轮");
            }
        } else {
            mainNode.adapterNode.mainNode.btn.status.selectedIndex = 0;
            mainNode.adapterNode.mainNode.btn.countLabel.text = string.Format(Common.LocalizedStringForKey("已选{0}/{1}"), _selectIndexes.Count, _selectCount);
        }
    }


    private void adBtnEvent() {
        TransferManager.gt_ad_button_click("多倍奖励", "endlessselectbook");
        bool isSuccess = educationNode.playRewardedVideoAd("endlessselectbook", "ad_endlessselectbook_click_button", playAdsResult);
        TransferManager.gt_ad_show("多倍奖励", "endlessselectbook", isSuccess);
    }


    /// <summary>
    /// A successful ad adds one pick, hides the ad page and refreshes the button and title; the
    /// next round resets the count to 3.
    /// </summary>
    private void playAdsResult(bool result) {
        TransferManager.gt_ad_show_end("多倍奖励", "endlessselectbook", result);

        if (result) {
            _selectCount += 1;
            mainNode.adapterNode.mainNode.page.selectedIndex = 0;
            updateBtnStatus();
            mainNode.adapterNode.mainNode.titleLabel.text = string.Format(Common.LocalizedStringForKey("请选择[color=#FE7B00]{0}[/color]本秘籍"), _selectCount);
        }
    }
}

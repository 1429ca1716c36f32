/*
 * Builds the end-of-run results popup for endless mode: a reward list, a list of run statistics,
 * and a tips label showing the player's best level and rank. OnInit fills _itemList and _retList,
 * which the renderers itemRender and retItemRender read by index. It then subscribes to the rank
 * upload and request events and starts an upload when the periods match. A successful upload
 * triggers a rank request, and that request's result rewrites the tips label. Dispose removes both
 * handlers, so a later response no longer reaches this window's widgets.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using EducationUI;
using FairyGUI;
using GameResultsUI;

public class GameEndlessResultsWindow : PopupWindow<GameEndlessResultsMainNode>
{
    private BaseUISource _uiSource;

    private ChapterUIData _chapterData;

    private HeroData _heroData;

    private int _chapterId;

    private int _stageId;

    private bool _passed;

    private bool _isBest;

    private WeaponInstanceData _weaponData;

    /// <summary>
    /// Reward rows in display order; each row built in OnInit sets either objectKeyCount or
    /// weaponConfig.
    /// </summary>
    private List<GameResultItemData> _itemList;

    /// <summary>
    /// Statistic rows; the first two are always present, and the rest depend on the hero's books
    /// and counters.
    /// </summary>
    private List<GameEndlessResultItemData> _retList;

    /// <summary>
    /// Rewards from the run. Only entries with a positive count and a type/key matched by a
    /// reloadReward call in OnInit are listed.
    /// </summary>
    private List<ObjectKeyCount> _extraRewards;

    public GameEndlessResultsWindow(ChapterUIData chapterData, HeroData heroData, int chapterId, List<ObjectKeyCount> extraRewards, bool isBest, WeaponInstanceData weaponData = null)
    {
        this._uiSource = new BaseUISource(true, new string[1] { "GameResultsUI" });
        base.AddUISource(this._uiSource);
        base.PackageName = "GameResultsUI";
        base.ResourceName = "GameEndlessResultsMainNode";
        base.CanAppQuit = false;
        base.ProhibitAppQuit = true;
        this._chapterData = chapterData;
        this._heroData = heroData;
        this._chapterId = chapterId;
        // The stage reached and the passed flag are value copies taken here, so later changes to
        // _chapterData don't change them.
        this._stageId = this._chapterData.overStageId;
        this._extraRewards = extraRewards;
        this._passed = this._chapterData.passed;
        this._isBest = isBest;
        this._weaponData = weaponData;
    }

    public override void Dispose()
    {
        // Both events belong to the shared educationData, so the handlers must be removed before
        // the base dispose. Otherwise a late response would still call into this window and touch
        // its node.
        educationData.uploadDataObject.requestSuccEvent -= UploadDataObject_RequestSuccEvent;
        educationData.requestDataObject.requestSuccEvent -= RequestDataObject_RequestSuccEvent;
        this._uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        GameEndlessResultsNode mainNode = this.mainNode.adapterNode.mainNode;
        mainNode.newIcon.visible = false;
        mainNode.titleLabel.text = Common.LocalizedStringForKey("已通过无尽模式");
        ChapterConfig chapterConfig = DataHandler<EndlessDataHandler>.Instance.configRoot.chapterConfig;
        // A new best shows the new-record icon in place of the title label; otherwise the icon is
        // hidden and the title shown.
        if (this._isBest)
        {
            mainNode.newIcon.visible = true;
            mainNode.titleLabel.visible = false;
        }
        else
        {
            mainNode.newIcon.visible = false;
            mainNode.titleLabel.visible = true;
        }
        mainNode.descLabel2.text = $"{_stageId}";
        mainNode.rewardList.itemRenderer = itemRender;
        this._itemList = new List<GameResultItemData>();
        // A cached level and rank that are both zero are treated as not loaded yet. A loading
        // message stays until RequestDataObject_RequestSuccEvent replaces it.
        if (educationData.rankDataRoot.requestData.level == 0 && educationData.rankDataRoot.requestData.no == 0)
        {
            mainNode.tipsLabel.text = Common.LocalizedStringForKey("正在读取最佳成绩..");
        }
        else
        {
            mainNode.tipsLabel.text = string.Format(Common.LocalizedStringForKey("最高:{0}关，第{1}名"), educationData.rankDataRoot.requestData.level, educationData.rankDataRoot.requestData.no);
        }
        // Rewards are appended in a fixed order: four resource keys, then every weapon chip, then
        // the weapon passed in, if any, then gold. Each call filters on a different type/key pair,
        // so an extra reward is listed at most once. Rewards of any other type are never listed.
        reloadReward("resource", "resourceEnergy");
        reloadReward("resource", "resourceContribution");
        reloadReward("resource", "honor");
        reloadReward("resource", "coahuilite");
        reloadReward("weaponChip");
        if (this._weaponData != null)
        {
            GameResultItemData gameResultItemData = new GameResultItemData();
            gameResultItemData.weaponConfig = _weaponData.config;
            _itemList.Add(gameResultItemData);
        }
        reloadReward("resource", "resourceGold");
        // The page and the item count both come from _itemList, so they must be set after the list
        // is complete. An empty list switches to the "nothing" page.
        mainNode.page.selectedPage = ((_itemList.Count > 0) ? "reward" : "nothing");
        mainNode.rewardList.numItems = _itemList.Count;
        mainNode.backBtn.text = Common.LocalizedStringForKey("返回");
        mainNode.backBtn.onClick.Add(backEvent);
        mainNode.resultsList.itemRenderer = retItemRender;
        this._retList = new List<GameEndlessResultItemData>();
        // The total-time row and the consecutive-guess row are always added. Each later row is
        // added only when the hero has the book with the given id, and for two of them also when
        // the counter is above zero.
        GameEndlessResultItemData gameEndlessResultItemData = new GameEndlessResultItemData();
        gameEndlessResultItemData.title = Common.LocalizedStringForKey("总耗时:");
        gameEndlessResultItemData.value = DateTimeFormatter.Default.GetFormatString(_chapterData.duration);
        _retList.Add(gameEndlessResultItemData);
        GameEndlessResultItemData gameEndlessResultItemData2 = new GameEndlessResultItemData();
        gameEndlessResultItemData2.title = Common.LocalizedStringForKey("连续猜对大小次数:");
        gameEndlessResultItemData2.value = _chapterData.maxRightBetCount.ToString();
        _retList.Add(gameEndlessResultItemData2);
        if (_heroData.heroBookData.getBookData(7) != null)
        {
            GameEndlessResultItemData gameEndlessResultItemData3 = new GameEndlessResultItemData();
            gameEndlessResultItemData3.title = Common.LocalizedStringForKey("金钟罩抵挡次数:");
            gameEndlessResultItemData3.value = _heroData.invincibleDefenseCount.ToString();
            _retList.Add(gameEndlessResultItemData3);
        }
        // The vampire and critical rows also appear when their counter is above zero, even if
        // those books are absent.
        if (_heroData.heroBookData.getBookData(4) != null || _heroData.triggerVampireCount > 0)
        {
            GameEndlessResultItemData gameEndlessResultItemData4 = new GameEndlessResultItemData();
            gameEndlessResultItemData4.title = Common.LocalizedStringForKey("触发吸血次数:");
            gameEndlessResultItemData4.value = _heroData.triggerVampireCount.ToString();
            _retList.Add(gameEndlessResultItemData4);
        }
        if (_heroData.heroBookData.getBookData(6) != null || _heroData.heroBookData.getBookData(18) != null || _heroData.triggerCriticalCount > 0)
        {
            GameEndlessResultItemData gameEndlessResultItemData5 = new GameEndlessResultItemData();
            gameEndlessResultItemData5.title = Common.LocalizedStringForKey("触发暴击次数:");
            gameEndlessResultItemData5.value = _heroData.triggerCriticalCount.ToString();
            _retList.Add(gameEndlessResultItemData5);
        }
        if (_heroData.heroBookData.getBookData(23) != null)
        {
            GameEndlessResultItemData gameEndlessResultItemData6 = new GameEndlessResultItemData();
            gameEndlessResultItemData6.title = Common.LocalizedStringForKey("触发一阳指次数:");
            gameEndlessResultItemData6.value = _heroData.triggerKillImmediatelyCount.ToString();
            _retList.Add(gameEndlessResultItemData6);
        }
        if (_heroData.heroBookData.getBookData(33) != null)
        {
            GameEndlessResultItemData gameEndlessResultItemData7 = new GameEndlessResultItemData();
            gameEndlessResultItemData7.title = Common.LocalizedStringForKey("辟邪剑法触发闪避次数:");
            gameEndlessResultItemData7.value = _heroData.triggerDodgeCount.ToString();
            _retList.Add(gameEndlessResultItemData7);
        }
        if (_heroData.heroBookData.getBookData(9) != null)
        {
            GameEndlessResultItemData gameEndlessResultItemData8 = new GameEndlessResultItemData();
            gameEndlessResultItemData8.title = Common.LocalizedStringForKey("顺手牵羊金币数:");
            // The gold amount is rounded up before formatting, so 12.2 is formatted as 13.
            gameEndlessResultItemData8.value = $"{ObjectConvert.toMPString(Mathd.Ceil(_heroData.midasGoldCount))}";
            _retList.Add(gameEndlessResultItemData8);
        }
        mainNode.devLabel.text = Common.LocalizedStringForKey("但凡多用一只手指，也不至于打成这样吧。。？");
        // Status 1 is picked for a run with at most three statistic rows and a duration under 60.
        // For example, two rows and a duration of 45 pick 1, while four rows, or a duration of
        // exactly 60, pick 0.
        if (_retList.Count <= 3 && _chapterData.duration < 60)
        {
            mainNode.status.selectedIndex = 1;
        }
        else
        {
            mainNode.status.selectedIndex = 0;
        }
        mainNode.resultsList.numItems = _retList.Count;
        // Subscribing before rankUploadData is called makes sure this upload's success event
        // reaches the window.
        educationData.uploadDataObject.requestSuccEvent += UploadDataObject_RequestSuccEvent;
        educationData.requestDataObject.requestSuccEvent += RequestDataObject_RequestSuccEvent;
        // An upload is sent only when the stage data and the rank upload data share the same
        // period. Otherwise no upload or rank request starts here, and the tips label is replaced
        // by a message for that case, overwriting the loading or best-score text.
        if (educationData.stageDataRoot.period == educationData.rankDataRoot.uploadData.period)
        {
            educationData.rankUploadData(educationData.startStageId, _chapterData.overStageId, _chapterData.duration);
        }
        else
        {
            mainNode.tipsLabel.text = Common.LocalizedStringForKey("结算到上周的成绩中");
        }
    }

    /// <summary>
    /// Appends to _itemList each extra reward that has a positive count and whose object config has
    /// the given type and, when key is not null, the given key. For example,
    /// reloadReward("weaponChip") adds every weapon-chip reward, while reloadReward("resource",
    /// "honor") adds only honor. Matches keep their order in _extraRewards.
    /// </summary>
    public void reloadReward(string type, string key = null)
    {
        foreach (ObjectKeyCount extraReward in _extraRewards)
        {
            if (extraReward.Count > 0.0)
            {
                ObjectConfig objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(extraReward.Key);
                if (!(objectConfig.Type != type) && (key == null || !(objectConfig.Key != key)))
                {
                    GameResultItemData gameResultItemData = new GameResultItemData();
                    gameResultItemData.objectKeyCount = extraReward;
                    _itemList.Add(gameResultItemData);
                }
            }
        }
    }

    protected override void OnShown()
    {
        base.OnShown();
        // Which guide notification is sent first depends on whether the run passed; the third one
        // is sent in both cases, after it.
        if (!_passed)
        {
            GuideDataHandler.PostNotficationGuide1();
        }
        else
        {
            GuideDataHandler.PostNotficationGuide7();
        }
        GuideDataHandler.PostNotficationGuide3();
    }

    /// <summary>
    /// Fills reward row index into a list cell and picks the cell's page from the field that is set
    /// on the row. Book and weapon rows show an unlock label. Key-count rows show either an icon or
    /// a weapon-chip icon, with a plus-prefixed amount.
    /// </summary>
    private void itemRender(int index, GObject obj)
    {
        GameResultsUI.GameEndlessResultsRewardCellNode gameEndlessResultsRewardCellNode = obj as GameEndlessResultsRewardCellNode;
        GameResultItemData gameResultItemData = _itemList[index];
        // The page is reset first, so the cell's state depends only on this row; the book branch
        // keeps this reset state.
        gameEndlessResultsRewardCellNode.status.selectedIndex = 0;
        if (gameResultItemData.bookConfig != null)
        {
            ObjectConfig objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig("book", gameResultItemData.bookConfig.id);
            gameEndlessResultsRewardCellNode.iconNode.url = objectConfig.Url;
            gameEndlessResultsRewardCellNode.titleLabel.text = Common.LocalizedStringForKey(objectConfig.Title);
            gameEndlessResultsRewardCellNode.countLabel.text = Common.LocalizedStringForKey("解锁");
        }
        else if (gameResultItemData.weaponConfig != null)
        {
            gameEndlessResultsRewardCellNode.status.selectedPage = "weapon";
            (gameEndlessResultsRewardCellNode.weaponNode as WeaponIconNode).reload(gameResultItemData.weaponConfig);
            string objectConfigTitle = Common.LocalizedStringForKey(ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig("weapon", gameResultItemData.weaponConfig.id).Title);
            gameEndlessResultsRewardCellNode.titleLabel.text = objectConfigTitle;
            gameEndlessResultsRewardCellNode.countLabel.text = Common.LocalizedStringForKey("解锁");
        }
        else if (gameResultItemData.objectKeyCount != null)
        {
            ObjectConfig objectConfig2 = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(gameResultItemData.objectKeyCount.Key);
            // Weapon chips are drawn with the chip icon of the weapon whose id is the object's
            // Fid, instead of the object's own icon URL.
            if (objectConfig2.Type == "weaponChip")
            {
                WeaponConfig weaponConfig = educationData.getWeaponConfig(objectConfig2.Fid);
                gameEndlessResultsRewardCellNode.status.selectedPage = "weaponChip";
                (gameEndlessResultsRewardCellNode.weaponChipNode as WeaponChipIconNode).Reload(weaponConfig);
            }
            else
            {
                gameEndlessResultsRewardCellNode.status.selectedPage = "normal";
                gameEndlessResultsRewardCellNode.iconNode.url = objectConfig2.Url;
            }
            string objectConfigTitle2 = Common.LocalizedStringForKey(objectConfig2.Title);
            gameEndlessResultsRewardCellNode.titleLabel.text = objectConfigTitle2;
            gameEndlessResultsRewardCellNode.countLabel.text = $"+{ObjectConvert.toMPString(gameResultItemData.objectKeyCount.Count)}";
        }
        else
        {
            ObjectConfig objectConfig3 = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(gameResultItemData.objectKeyCount.Key);
            gameEndlessResultsRewardCellNode.iconNode.url = objectConfig3.Url;
            gameEndlessResultsRewardCellNode.titleLabel.text = Common.LocalizedStringForKey(objectConfig3.Title);
            gameEndlessResultsRewardCellNode.countLabel.text = $"+{ObjectConvert.toMPString(gameResultItemData.gold)}";
        }
    }

    /// <summary>
    /// Each statistic row shows its title immediately followed by its value, with no separator
    /// added here.
    /// </summary>
    private void retItemRender(int index, GObject obj)
    {
        GameEndlessValueNode gameEndlessValueNode = obj as GameEndlessValueNode;
        GameEndlessResultItemData gameEndlessResultItemData = _retList[index];
        gameEndlessValueNode.title = $"{gameEndlessResultItemData.title}{gameEndlessResultItemData.value}";
    }

    /// <summary>
    /// This window is closed first; then the education window is shown and the guide is told that
    /// the back button was touched.
    /// </summary>
    private void backEvent()
    {
        CloseBtnEvent();
        SingletonData<PopupManager>.Instance.ShowWindow<GameEducationWindow>();
        GuideDataHandler.PostNotification("GuideTouchGameResultsBackBtnNotification");
    }

    /// <summary>
    /// Creates a floating label in the cell's parent that shows the energy cost. The label is
    /// centred horizontally on the cell and placed 100 units above it, then fades out over one
    /// second before callback runs. The cost is truncated to an int, so 12.7 shows as 12.
    /// </summary>
    private void playAddTimeAni(double time, GameResultsCostBtn cellNode, TweenCallback callback)
    {
        CommonUI.AdTimeAniNode adTimeAniNode = CommonUI.AdTimeAniNode.CreateInstance();
        cellNode.parent.AddChild(adTimeAniNode);
        adTimeAniNode.titleLabel.text = string.Format(Common.LocalizedStringForKey("-{0}能量"), (int)time);
        adTimeAniNode.xy = (cellNode.xy + cellNode.size / 2f);
        adTimeAniNode.y = cellNode.y - 100f;
        Sequence s = FairyGUIAction.CreateSequence(adTimeAniNode);
        s.Append(adTimeAniNode.DoTweenMoveY(cellNode.y - 100f, 1f));
        s.Join(adTimeAniNode.DoTweenFade(0f, 1f));
        s.OnComplete(callback);
    }

    /// <summary>
    /// Starts another battle straight from the results screen. A passed run moves the caller's
    /// chapterId on by one through the ref parameter. If energy is short for that chapter's cost,
    /// 80 energy is added before the cost is deducted. Then the battle starts and the popup closes.
    /// </summary>
    public void autoSelectBook(ref int chapterId)
    {
        if (_passed)
        {
            chapterId = ++chapterId;
        }
        GameEndlessResultsNode mainNode = this.mainNode.adapterNode.mainNode;
        ChapterConfig chapterConfigById = educationData.chapterDataRoot.getChapterConfigById(chapterId);
        if (!educationData.checkEnergyEnough(chapterConfigById.costEnergy))
        {
            educationData.addEnergy(80.0);
        }
        educationData.costEnergy(chapterConfigById.costEnergy);
        educationNode.battleFromCreate(false, chapterConfigById.id, 0);
        ClosePopupWindow();
    }

    /// <summary>
    /// Writes the best level and rank from the response into the tips label. The label is left
    /// unchanged when either value is zero.
    /// </summary>
    private void RequestDataObject_RequestSuccEvent(HttpObject<RankRequestDataResultObject> obj)
    {
        RankRequestDataObject rankRequestDataObject = (RankRequestDataObject)obj;
        GameEndlessResultsNode mainNode = this.mainNode.adapterNode.mainNode;
        if (rankRequestDataObject.resultObj.currentLevel != 0 && rankRequestDataObject.resultObj.currentNo != 0)
        {
            mainNode.tipsLabel.text = string.Format(Common.LocalizedStringForKey("最高:{0}关，第{1}名"), rankRequestDataObject.resultObj.currentLevel, rankRequestDataObject.resultObj.currentNo);
        }
    }

    /// <summary>
    /// A successful upload triggers the rank request, whose success handler above refreshes the
    /// tips label.
    /// </summary>
    private void UploadDataObject_RequestSuccEvent(HttpObject<RankUploadDataResultObject> obj)
    {
        educationData.requestDataObject.request();
    }
}

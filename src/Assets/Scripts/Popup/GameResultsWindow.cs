/*
 * Shows the result popup after a chapter run, win or loss, and lets the player go back, retry for
 * energy or move on. The constructor only stores the chapter data and flags. OnInit fills the
 * labels and builds _itemList, the ordered rows that the reward list draws through itemRender,
 * calling reloadReward for each reward type in turn around the book and weapon entries.
 * continueEvent and autoSelectBook both charge energy and play playAddTimeAni. Each starts the
 * battle and closes the window only when that tween completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using DG.Tweening;
using GameResultsUI;
using UnityEngine;

public class GameResultsWindow : PopupWindow<GameResultsUI.GameResultsMainNode>
{
    BaseUISource _uiSource;
    ChapterUIData _chapterData;
    /// <summary>
    /// Compared with _chapterId in OnInit to decide whether the books unlocked by the next chapter
    /// are listed.
    /// </summary>
    int _curChapterId;
    int _chapterId;
    /// <summary>
    /// Stage the run ended on, taken from the chapter data; it drives the passed-rate tip and the
    /// failure hint.
    /// </summary>
    int _stageId;
    bool _passed;
    bool _isBest;
    /// <summary>
    /// When true for a failed early-chapter run, OnInit replaces the passed-rate tip with a hint
    /// that names an earlier stage.
    /// </summary>
    bool _stageDifficultyOverflow;
    WeaponInstanceData _weaponData;
    /// <summary>
    /// Rows of the reward list in display order. Each entry sets one of bookConfig, weaponConfig or
    /// objectKeyCount, and itemRender checks them in that order.
    /// </summary>
    List<GameResultItemData> _itemList;
    /// <summary>
    /// Raw reward pairs; only entries picked out by reloadReward reach the list.
    /// </summary>
    List<ObjectKeyCount> _extraRewards;

    public GameResultsWindow(ChapterUIData chapterData, int curChapterId, int chapterId, List<ObjectKeyCount> extraRewards, bool isBest, bool stageDifficultyOverflow, WeaponInstanceData weaponData = null)
    {
        _uiSource = new BaseUISource(true, "GameResultsUI");
        AddUISource(_uiSource);
        PackageName = "GameResultsUI";
        ResourceName = "GameResultsMainNode";
        CanAppQuit = false;
        ProhibitAppQuit = true;

        _chapterData = chapterData;
        _curChapterId = curChapterId;
        _chapterId = chapterId;
        _stageId = _chapterData.overStageId;
        _extraRewards = extraRewards;
        _passed = _chapterData.passed;
        _isBest = isBest;
        _weaponData = weaponData;
        _stageDifficultyOverflow = stageDifficultyOverflow;
    }

    public override void Dispose()
    {
        // Removes the package added in the constructor before the base class tears the window
        // down.
        _uiSource.RemovePackage();
        base.Dispose();
    }

    //--------------------------------- override ----------------------------------//

    protected override void OnInit()
    {
        base.OnInit();
        var node = mainNode.adapterNode.mainNode;
        node.newIcon.visible = false;
        node.titleLabel.text = string.Format(Common.LocalizedStringForKey("已通过第{0}章"), _chapterId);
        ChapterConfig chapterConfig = DataHandler<ChapterDataHandler>.Instance.configRoot.getChapterConfig(_chapterId);
        // A best result shows the new-record icon instead of the chapter title, so exactly one of
        // the two is visible.
        if (_isBest)
        {
            node.newIcon.visible = true;
            node.titleLabel.visible = false;
        }
        else
        {
            node.newIcon.visible = false;
            node.titleLabel.visible = true;
        }
        node.descLabel2.text = _stageId.ToString();
        node.rewardList.itemRenderer = itemRender;
        _itemList = new List<GameResultItemData>();
        // The percentage comes from _chapterId's config for the stage reached and is formatted
        // into the tip as is.
        int percentage = chapterConfig.getPassedRate(_stageId);
        node.tipsLabel.text = string.Format(Common.LocalizedStringForKey("你击败了江湖{0}%的玩家！"), percentage);
        // The hint replaces the tip only for a failed run in chapters 1 to 6 that reached stage 10
        // or later with the overflow flag set.
        if (_chapterId <= 6 && _stageId >= 10 && !_passed && _stageDifficultyOverflow)
        {
            int tempStageId = 0;
            // The hint names a stage below the one reached. For stages 10 to 15 the offset is
            // toCCRandomIndex(5); otherwise it is 5 plus toCCRandomIndex(10). E.g. ending on stage
            // 20 with toCCRandomIndex(10) returning 3 gives an offset of 8, so the hint names
            // stage 12.
            if (_stageId >= 10 && _stageId <= 15)
            {
                tempStageId = IntConvert.toCCRandomIndex(5);
            }
            else
            {
                tempStageId = 5 + IntConvert.toCCRandomIndex(10);
            }
            tempStageId = _stageId - tempStageId;
            string localString = string.Format(Common.LocalizedStringForKey("一般人到第{0}关就顶不住了，在升升[color=#FE7B00]内功[/color]和[color=#FE7B00]装备[/color]，通过还不简单？"), tempStageId);
            // Chapter 1 uses its own localized wording with the same stage number.
            if(_chapterId==1)
            {
                localString = string.Format(Common.LocalizedStringForKey("第一章的一般人到第{0}关就顶不住了，在升升[color=#FE7B00]内功[/color]和[color=#FE7B00]装备[/color]，通过还不简单？"), tempStageId);
            }

            node.tipsLabel.text = localString;
        }

        // Rows are appended in a fixed order, which is also the order they show in. Energy,
        // contribution and coahuilite come first, then unlocked books, weapon chips and the
        // weapon, with gold last. Resource rewards with other keys are not listed.
        reloadReward("resource", "resourceEnergy");
        reloadReward("resource", "resourceContribution");
        reloadReward("resource", "coahuilite");
        if (_passed)
        {
            int unlockChapterId = _chapterId;
            ChapterConfig nextChapterConfig = DataHandler<ChapterDataHandler>.Instance.configRoot.getChapterConfig(_chapterId);
            //解决打完下一张关卡后回去三本书的问题
            if (_curChapterId <= unlockChapterId)
            {
                // The unlock list is asked for chapter _chapterId + 1, so clearing chapter 3 lists
                // the books that chapter 4 unlocks. This happens only when the result chapter is
                // not behind the current one.
                List<BookConfig> unlockBookConfigs = DataHandler<BookDataHandler>.Instance.getUnlockBookConfigs(unlockChapterId + 1);
                foreach (BookConfig config in unlockBookConfigs)
                {
                    GameResultItemData itemData = new GameResultItemData();
                    itemData.bookConfig = config;
                    _itemList.Add(itemData);
                }
            }
        }
        // No key is given, so every weapon-chip reward with a positive count is added.
        reloadReward("weaponChip");
        if (_weaponData != null)
        {
            // The weapon row carries only the config, so its cell shows the unlock text instead of
            // a count.
            GameResultItemData itemData = new GameResultItemData();
            itemData.weaponConfig = _weaponData.config;
            _itemList.Add(itemData);
        }
        //最后压货币
        reloadReward("resource", "resourceGold");

        // With no rows the page switches to its empty state; numItems makes the list draw one cell
        // per row through itemRender.
        node.page.selectedPage = _itemList.Count > 0 ? "reward" : "nothing";
        node.rewardList.numItems = _itemList.Count;
        // A passed run shows the single-button state, and a failed one shows the state with the
        // energy-cost retry button.
        if (_passed)
        {
            node.status.selectedPage = "one";
        }
        else
        {
            node.status.selectedPage = "cost";
        }
        node.backBtn.text = Common.LocalizedStringForKey("返回");
        node.backBtn.onClick.Add(backEvent);
        ChapterConfig chapterConfigNext = educationData.chapterDataRoot.getChapterConfig();
        node.costBtn.text = Common.LocalizedStringForKey("继续挑战");
        node.costBtn.countLabel.text = string.Format("X{0}", chapterConfigNext.costEnergy);

        node.costBtn.onClick.Add(continueEvent);
        node.unlockBtn.text = Common.LocalizedStringForKey("解锁下一章");
        node.unlockBtn.onClick.Add(unlockEvent);
    }

    /// <summary>
    /// 将额外奖励中指定类型的条目加入奖励列表
    /// </summary>
    /// <param name="type">物品类型</param>
    /// <param name="key">物品key，为null时不限制</param>
    public void reloadReward(string type, string key = null)
    {
        // Each call scans all of _extraRewards again and appends every match. An entry matched by
        // two calls is listed twice, and one matched by none is left out. Counts of zero or less
        // are always skipped.
        foreach (ObjectKeyCount kc in _extraRewards)
        {
            if (kc.Count <= 0)
            {
                continue;
            }
            // Type and key are read from the object config looked up by the reward's key, not from
            // the reward itself.
            ObjectConfig config = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(kc.Key);
            if (config.Type != type)
            {
                continue;
            }
            if (key != null)
            {
                if(config.Key!=key)
                {
                    continue;
                }
            }
            GameResultItemData itemData = new GameResultItemData();
            itemData.objectKeyCount = kc;
            _itemList.Add(itemData);
        }
    }

    protected override void OnShown()
    {
        base.OnShown();
        // Guide notifications follow the outcome. A failed run posts guide 1, plus 13 and 16 from
        // chapter 3 on, and a passed run posts guide 7. Guide 3 is posted in both cases.
        if (!_passed)
            GuideDataHandler.PostNotficationGuide1();
        if(!_passed && _chapterId >=3)
        {
            GuideDataHandler.PostNotficationGuide13(_chapterId);
            GuideDataHandler.PostNotficationGuide16(_chapterId);
        }

        if (_passed)
            GuideDataHandler.PostNotficationGuide7();
        GuideDataHandler.PostNotficationGuide3();
    }

    /// <summary>
    /// Called by the reward list with a row index; draws the book, weapon or object-count entry
    /// stored at that index of _itemList.
    /// </summary>
    private void itemRender(int index, GObject obj)
    {
        GameResultsRewardCellNode cellNode = (GameResultsRewardCellNode)obj;
        GameResultItemData itemData = _itemList[index];
        // Each cell starts on the first status page. The book branch keeps it, and the other
        // branches switch to their own page.
        cellNode.status.selectedIndex = 0;
        if (itemData.bookConfig != null)
        {
            ObjectConfig itemConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig("book", itemData.bookConfig.id);
            cellNode.iconNode.url = itemConfig.Url;
            cellNode.titleLabel.text = Common.LocalizedStringForKey(itemConfig.Title);
            cellNode.countLabel.text = Common.LocalizedStringForKey("解锁");
        }
        else if (itemData.weaponConfig != null)
        {
            cellNode.status.selectedPage = "weapon";
            (cellNode.weaponNode as EducationUI.WeaponIconNode).reload(itemData.weaponConfig);
            string title = Common.LocalizedStringForKey(ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig("weapon", itemData.weaponConfig.id).Title);
            // Moves a parenthesized suffix onto a second line, e.g. Name(Extra) becomes Name above
            // (Extra).
            title = title.Replace("(", "\n(");
            cellNode.titleLabel.text = title;
            cellNode.countLabel.text = Common.LocalizedStringForKey("解锁");
        }
        else if (itemData.objectKeyCount != null)
        {

            ObjectConfig itemConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(itemData.objectKeyCount.Key);
            // A weapon-chip reward draws the chip icon of the weapon found through the object's
            // Fid; any other object shows its plain icon URL.
            if (itemConfig.Type == "weaponChip")
            {
                var config = educationData.getWeaponConfig(itemConfig.Fid);
                cellNode.status.selectedPage = "weaponChip";
                (cellNode.weaponChipNode as EducationUI.WeaponChipIconNode).Reload(config);
            }
            else
            {
                cellNode.status.selectedPage = "normal";
                cellNode.iconNode.url = itemConfig.Url;
            }
            string title = Common.LocalizedStringForKey(itemConfig.Title);
            title = title.Replace("(", "\n(");
            cellNode.titleLabel.text = title;
            // The count is shown with a leading plus and formatted by toMPString.
            cellNode.countLabel.text = string.Format("+{0}", ObjectConvert.toMPString(itemData.objectKeyCount.Count));
        }
        else
        {
            ObjectConfig itemConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(itemData.objectKeyCount.Key);
            cellNode.iconNode.url = itemConfig.Url;
            cellNode.titleLabel.text = Common.LocalizedStringForKey(itemConfig.Title);
            cellNode.countLabel.text = string.Format("+{0}", ObjectConvert.toMPString(itemData.gold));
        }
    }

    //--------------------------------- event ----------------------------------//
    void backEvent()
    {
        // Closes this window first, then opens the education window and posts the back-button
        // guide notification.
        CloseBtnEvent();
        SingletonData<PopupManager>.Instance.ShowWindow<GameEducationWindow>();
        GuideDataHandler.PostNotification("GuideTouchGameResultsBackBtnNotification");
    }

    void continueEvent()
    {
        // touchable is cleared once a retry starts, so later taps are ignored until the window
        // closes.
        if (!touchable)
        {
            return;
        }
        GameResultsNode node = mainNode.adapterNode.mainNode;
        // Energy is checked and charged against the config of the chapter just played.
        ChapterConfig chapterConfig = educationData.chapterDataRoot.getChapterConfigById(_chapterId);
        if (educationData.checkEnergyEnough(chapterConfig.costEnergy))
        {
            educationData.costEnergy(chapterConfig.costEnergy);
            TransferManager.gt_cost_item("能量", "能量", "关卡模式", ObjectConvert.toInt(chapterConfig.costEnergy));
            // The battle starts and the window closes only after the one-second cost tween
            // finishes.
            playAddTimeAni(chapterConfig.costEnergy, node.costBtn, () =>
            {
                educationNode.battleFromCreate(false, chapterConfig.id);
                ClosePopupWindow(true, true);
            });
            touchable = false;
        }
        else
        {
            // Without enough energy, nothing is charged and only a notice is shown; the button
            // stays usable.
            educationNode.showNoticeInformationNodeByString(Common.LocalizedStringForKey("能量不足！"));
        } 
    }

    void unlockEvent()
    {
        // Unlike backEvent, this posts the guide notification before the window closes.
        GuideDataHandler.PostNotification("GuideTouchGameResultsUnlockBtnNotification");
        CloseBtnEvent();
        SingletonData<PopupManager>.Instance.ShowWindow<GameEducationWindow>();
    }

    void playAddTimeAni(double time,GameResultsCostBtn cellNode,TweenCallback callback)
    {
        // Adds a floating cost label to the button's parent at the button's horizontal centre, 100
        // units above its top edge. It fades out over one second and then runs callback. The
        // amount is cast to int, so 5.0 shows as -5.
        CommonUI.AdTimeAniNode node = CommonUI.AdTimeAniNode.CreateInstance();
        cellNode.parent.AddChild(node);
        node.titleLabel.text = string.Format(Common.LocalizedStringForKey("-{0}能量"), (int)time);
        node.xy = cellNode.xy + cellNode.size / 2;
        node.y = cellNode.y - 100;
        Sequence s = FairyGUIAction.CreateSequence(node);
        s.Append(GObjectConvert.DoTweenMoveY(node, cellNode.y - 100, 1f));
        s.Join(GObjectConvert.DoTweenFade(node,0,1f));
        s.OnComplete(callback);
    }

    public void autoSelectBook(ref int chapterId)
    {
        // chapterId is passed by ref and incremented after a win, so the caller sees the next
        // chapter number. Only the config lookup clamps it to maxChapter. E.g. winning chapter 12
        // with maxChapter 12 leaves chapterId at 13 but uses chapter 12's config.
        if (_passed)
            chapterId += 1;
        GameResultsNode node = mainNode.adapterNode.mainNode;
        ChapterConfig chapterConfig = educationData.chapterDataRoot.getChapterConfigById(Mathf.Min(chapterId, educationData.chapterDataRoot.config.maxChapter));
        if (!educationData.checkEnergyEnough(chapterConfig.costEnergy))
        {
            //补偿一下能量，否则直接跳转会因为能量不足而直接弹出能量不足的弹窗，影响体验
            educationData.addEnergy(80);
        }
        // Charged unconditionally once the optional top-up has run; the battle and close follow
        // the tween as in continueEvent.
        educationData.costEnergy(chapterConfig.costEnergy);
        playAddTimeAni(chapterConfig.costEnergy, node.costBtn, () =>
        {
            educationNode.battleFromCreate(false, chapterConfig.id);
            ClosePopupWindow(true, true);
        });
    }
}

/*
 * Defines the popup windows for selling or resolving an accessory or weapon, watching an ad for
 * energy, picking ad-gated books, and running adventure tasks. Each window registers its UI
 * package through a BaseUISource in its constructor, builds its view in OnInit, and removes the
 * package in Dispose. The sell and ad windows hand off to MissionRewardWindow, GetRewardWindow or
 * GetBookWindow through PopupManager and pass along the caller's callback.
 * SelectTaskAdventureWindow lets the player pick a task group, spends its first cost, begins the
 * task and opens CliffAdventureWindow. CliffAdventureWindow steps through the adventure and, when
 * the category continues, reopens itself or the selection window.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using Google.Protobuf.Collections;
using UnityEngine;

/// <summary>
/// Sells an accessory or resolves a weapon. Exactly one of the two instance fields is set, by
/// whichever constructor was used, and every later method picks its branch by testing the accessory
/// field first.
/// </summary>
public class SoldACCWindow : PopupWindow<GameEducationUI.SoldACCMainNode>
{
    private BaseUISource _uiSource;

    private AccInstanceData _accInstanceData;

    private WeaponInstanceData _weaponInstanceData;

    /// <summary>
    /// Reward entries that are shown and later granted. For an accessory this is a single
    /// resourceIron entry equal to sellCount; for a weapon it comes from getResolveWeapon.
    /// </summary>
    private List<ObjectKeyCount> _list;

    private Action _callback;

    /// <summary>
    /// Saved by btnEvent so that doResolve can read adsRate and the rewards once
    /// MissionRewardWindow reports back.
    /// </summary>
    private DropRewardConfig _dropRewardConfig;

    /// <summary>
    /// Used for selling an accessory; the weapon field stays null, and that null selects the
    /// accessory branch everywhere else.
    /// </summary>
    public SoldACCWindow(AccInstanceData instanceData, Action callback)
    {
        _uiSource = new BaseUISource(true, "GameEducationUI");
        AddUISource(_uiSource);
        PackageName = "GameEducationUI";
        ResourceName = "SoldACCMainNode";
        _accInstanceData = instanceData;
        _callback = callback;
    }

    public SoldACCWindow(WeaponInstanceData weaponInstanceData, Action callback)
    {
        _uiSource = new BaseUISource(true, "GameEducationUI");
        AddUISource(_uiSource);
        PackageName = "GameEducationUI";
        ResourceName = "SoldACCMainNode";
        _weaponInstanceData = weaponInstanceData;
        _callback = callback;
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        mainNode.adapterNode.mainNode.list.itemRenderer = itemRenderer;
        mainNode.adapterNode.mainNode.list.itemProvider = itemProvider;
        // One of the instance fields must be non-null, because _list is assigned only inside these
        // branches and its Count is read right after them.
        if (_accInstanceData != null)
        {
            mainNode.adapterNode.mainNode.nameLabel.text = Common.LocalizedStringForKey(_accInstanceData.config.title);
            (mainNode.adapterNode.mainNode.iconNode as EducationUI.WeaponIconNode).reloadAcc(_accInstanceData);
            _list = new List<ObjectKeyCount>();
            _list.Add(new ObjectKeyCount("resourceIron", _accInstanceData.sellCount));
        }
        else if (_weaponInstanceData != null)
        {
            mainNode.adapterNode.mainNode.nameLabel.text = Common.LocalizedStringForKey(_weaponInstanceData.config.objectConfig.Title);
            (mainNode.adapterNode.mainNode.iconNode as EducationUI.WeaponIconNode).reload(_weaponInstanceData.config);
            _list = educationData.getResolveWeapon(_weaponInstanceData);
        }
        // Row 0 is a header row, which is why itemProvider and itemRenderer treat it apart, so a
        // non-empty list shows Count + 1 rows. For example, two resolve entries give 3 rows, while
        // an empty list shows neither the header nor any entry.
        if (_list.Count == 0)
        {
            mainNode.adapterNode.mainNode.list.numItems = 0;
        }
        else
        {
            mainNode.adapterNode.mainNode.list.numItems = _list.Count + 1;
        }
        mainNode.adapterNode.mainNode.btn.onClick.Add(btnEvent);
    }

    /// <summary>
    /// Row 0 is the header and is left as the template made it; row i shows _list[i - 1]. The
    /// status page is first set to the object key and then replaced by "weaponChip" for chip-type
    /// objects, whose icon is built from _weaponInstanceData, so chip entries are expected only on
    /// the weapon path.
    /// </summary>
    private void itemRenderer(int index, FairyGUI.GObject obj)
    {
        if (index != 0)
        {
            ObjectKeyCount objectKeyCount = _list[index - 1];
            var cell = (obj as GameEducationUI.SoldCellNode);
            ObjectConfig config = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(objectKeyCount.Key);
            cell.status.selectedPage = objectKeyCount.Key;
            if (config.Type == "weaponChip")
            {
                cell.status.selectedPage = "weaponChip";
                var weaponChipNode = cell.weaponChipNode.weaponChipNode as EducationUI.WeaponChipIconNode;
                weaponChipNode.Reload(_weaponInstanceData.config);
            }
            cell.countLabel.text = "X" + ObjectConvert.toMPString(objectKeyCount.Count);
        }
    }

    /// <summary>
    /// Gives row 0 one template resource and every other row a second one; this must match the
    /// one-row offset used in itemRenderer.
    /// </summary>
    private string itemProvider(int index)
    {
        if (index == 0)
        {
            return "ui://8z69s5wtl6tvd8n";
        }
        return "ui://8z69s5wtl6tvd8m";
    }

    /// <summary>
    /// Wraps _list in a DropRewardConfig that allows an ad at a rate of 2, then opens
    /// MissionRewardWindow with doResolve as its result handler; only the tracking strings differ
    /// between selling and resolving.
    /// </summary>
    private void btnEvent()
    {
        DropRewardConfig dropRewardConfig = new DropRewardConfig();
        dropRewardConfig.rewards.AddRange(_list);
        dropRewardConfig.canWatchAds = true;
        dropRewardConfig.adsRate = 2f;
        _dropRewardConfig = dropRewardConfig;
        if (_accInstanceData != null)
        {
            MissionRewardWindow window = new MissionRewardWindow(dropRewardConfig, "sellacc", "ad_sellacc_click", doResolve, "sold");
            SingletonData<PopupManager>.Instance.ShowWindow(window);
        }
        else if (_weaponInstanceData != null)
        {
            MissionRewardWindow window = new MissionRewardWindow(dropRewardConfig, "resolveweapon", "ad_resolveweapon_click", doResolve, "sold");
            SingletonData<PopupManager>.Instance.ShowWindow(window);
        }
    }

    /// <summary>
    /// With an ad watched, multiple becomes adsRate and each reward count is scaled in place before
    /// GetRewardWindow shows it; without one, multiple stays 1 and no reward window opens here. For
    /// example, sellCount 50 with an ad shows 100 and passes multiple 2 to sellAccInstanceData. The
    /// item is then sold or resolved, the window closes and the callback runs.
    /// </summary>
    private void doResolve(bool viewAds)
    {
        float multiple = 1f;
        if (viewAds)
        {
            multiple = _dropRewardConfig.adsRate;
            foreach (ObjectKeyCount reward in _dropRewardConfig.rewards)
            {
                reward.Count *= _dropRewardConfig.adsRate;
            }
            GetRewardWindow rewardWindow = new GetRewardWindow(_dropRewardConfig.rewards, null, null);
            SingletonData<PopupManager>.Instance.ShowWindow(rewardWindow);
        }
        if (_accInstanceData != null)
        {
            educationData.sellAccInstanceData(_accInstanceData, multiple);
        }
        else if (_weaponInstanceData != null)
        {
            educationData.resolveWeapon(_weaponInstanceData, multiple);
        }
        CloseBtnEvent();
        triggerCallback();
    }

    /// <summary>
    /// The callback is cleared after it is invoked, so it runs at most once even if this is reached
    /// again.
    /// </summary>
    private void triggerCallback()
    {
        if (_callback != null)
        {
            _callback();
            _callback = null;
        }
    }
}
/// <summary>
/// Offers energy for a rewarded ad while the daily remaining count lasts. Time-sync events from
/// NTPManger switch the page between normal and time-error, but only while the ad button is
/// disabled.
/// </summary>
public class AdEnergyWindow : PopupWindow<AdEnergyUI.AdEnergyMainNode>
{
    private BaseUISource _uiSource;

    public AdEnergyWindow()
    {
        _uiSource = new BaseUISource(true, "AdEnergyUI");
        AddUISource(_uiSource);
        PackageName = "AdEnergyUI";
        ResourceName = "AdEnergyMainNode";
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        // The handlers are detached from the NTPManger singleton so that it stops calling into
        // this window after disposal.
        NTPManger.Instance.synchronizeStartEvent -= NTPTimeSynchronizeStartEvent;
        NTPManger.Instance.synchronizeSuccEvent -= NTPTimeSynchronizeSuccEvent;
        NTPManger.Instance.synchronizeFailEvent -= NTPTimeSynchronizeFailEvent;
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        // Each handler is removed before it is added, so repeated OnInit calls leave exactly one
        // subscription for each event.
        NTPManger.Instance.synchronizeStartEvent -= NTPTimeSynchronizeStartEvent;
        NTPManger.Instance.synchronizeSuccEvent -= NTPTimeSynchronizeSuccEvent;
        NTPManger.Instance.synchronizeFailEvent -= NTPTimeSynchronizeFailEvent;
        NTPManger.Instance.synchronizeStartEvent += NTPTimeSynchronizeStartEvent;
        NTPManger.Instance.synchronizeSuccEvent += NTPTimeSynchronizeSuccEvent;
        NTPManger.Instance.synchronizeFailEvent += NTPTimeSynchronizeFailEvent;
        mainNode.adapterNode.mainNode.titleLabel.text = Common.LocalizedStringForKey("体力获得");
        mainNode.adapterNode.mainNode.countLabel.text = $"X{educationData.adsConfigRoot.energyAddCount}";
        mainNode.adapterNode.mainNode.adsBtn.onClick.Add(AdsBtnEvent);
        mainNode.adapterNode.mainNode.adsBtn.title = Common.LocalizedStringForKey("获得");
        mainNode.adapterNode.mainNode.timeErrorLabel.text = Common.LocalizedStringForKey("系统时间错误，无法正常计时");
        reloadAdsCount();
    }

    private void NTPTimeSynchronizeStartEvent()
    {
    }

    /// <summary>
    /// The page is touched only while no ads remain; when the button is enabled, the page is left
    /// as reloadAdsCount set it.
    /// </summary>
    private void NTPTimeSynchronizeSuccEvent()
    {
        if (!mainNode.adapterNode.mainNode.adsBtn.enabled)
        {
            mainNode.adapterNode.mainNode.page.selectedPage = "normal";
        }
    }

    private void NTPTimeSynchronizeFailEvent()
    {
        if (!mainNode.adapterNode.mainNode.adsBtn.enabled)
        {
            mainNode.adapterNode.mainNode.page.selectedPage = "timeError";
        }
    }

    /// <summary>
    /// The button is enabled only when the remaining count is above 0. With 0 remaining and time
    /// not yet effective, the time-error page is shown and the button-show event is not logged.
    /// With 0 remaining and effective time, the normal page shows a disabled button.
    /// </summary>
    private void reloadAdsCount()
    {
        mainNode.adapterNode.mainNode.limitLabel.text = string.Format(Common.LocalizedStringForKey("今日剩余次数：{0}"), educationData.adsDataRoot.energyAdsRemainCount);
        mainNode.adapterNode.mainNode.adsBtn.enabled = (educationData.adsDataRoot.energyAdsRemainCount > 0);
        if (!mainNode.adapterNode.mainNode.adsBtn.enabled && !NTPManger.Instance.isEffective)
        {
            mainNode.adapterNode.mainNode.page.selectedPage = "timeError";
            return;
        }
        TransferManager.gt_ad_button_show("体力获取", "addenergy");
        mainNode.adapterNode.mainNode.page.selectedPage = "normal";
    }

    public void AdsBtnEvent()
    {
        TransferManager.gt_ad_button_click("体力获取", "addenergy");
        // The returned flag says whether the ad began and is only logged here; the outcome arrives
        // later through playAdsResult.
        bool flag = educationNode.playRewardedVideoAd("addenergy", "ad_addenergy_click_button", playAdsResult);
        TransferManager.gt_ad_show("体力获取", "addenergy", flag);
    }

    /// <summary>
    /// On success, the ad use is recorded and the window closes. On failure, the window stays open
    /// and the remaining-count label is not refreshed.
    /// </summary>
    private void playAdsResult(bool result)
    {
        TransferManager.gt_ad_show_end("体力获取", "addenergy", result);
        if (result)
        {
            educationData.addEnergyAdsCount();
            CloseBtnEvent();
        }
    }
}
/// <summary>
/// Shows the fixed book choices plus one extra cell described by adsType. Tapping a cell takes only
/// that cell, while watching the ad takes every cell. Either way this window closes and
/// GetBookWindow opens with the saved callback.
/// </summary>
public class AdGameBuffWindow : BattleWindow<AdGameBuffUI.AdGameBuffMainNode>
{
    private BaseUISource _uiSource;

    private Action _callback;

    private List<BookConfig> _constBookConfigs;

    private BookConfig _randomBookConfig;

    /// <summary>
    /// Holds either "attack" or "health", which are shown directly, or an object key that is
    /// resolved to a book through the object's Fid.
    /// </summary>
    private string _randomAds;

    public AdGameBuffWindow(List<BookConfig> bookCons, string adsType, Action callback)
    {
        _uiSource = new BaseUISource(true, "AdGameBuffUI");
        AddUISource(_uiSource);
        _constBookConfigs = bookCons;
        _randomAds = adsType;
        PackageName = "AdGameBuffUI";
        ResourceName = "AdGameBuffMainNode";
        _callback = callback;
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        AdGameBuffUI.AdGameBuffNode adapterNode = mainNode.adapterNode.mainNode;
        adapterNode.adBtn.onClick.Add(AdsBtnEvent);
        adapterNode.closeBtn.title = Common.LocalizedStringForKey("不需要");
        adapterNode.closeBtn.onClick.Add(CloseBtnEvent);
        // The close button is hidden, so leaving requires picking a cell, watching the ad or
        // calling autoSelectBook.
        adapterNode.closeBtn.visible = false;
        // A chapter id above 3 switches to the other title key.
        if (educationData.chapterDataRoot.chapterId > 3)
        {
            adapterNode.titleLabel.text = Common.LocalizedStringForKey("你受到了老者指点！");
        }
        else
        {
            adapterNode.titleLabel.text = Common.LocalizedStringForKey("你受到了高人指点！");
        }
        // Two or more fixed books plus the extra cell make at least three cells, so the "three"
        // label is used; with one fixed book the "two" label is used. tipsLabel1 follows the same
        // test.
        adapterNode.adBtn.title = ((_constBookConfigs.Count >= 2) ? Common.LocalizedStringForKey("三个都要") : Common.LocalizedStringForKey("两个都要"));
        adapterNode.tipsLabel1.visible = (_constBookConfigs.Count >= 2);
        adapterNode.closeBtn.text = Common.LocalizedStringForKey("不需要");
        adapterNode.list.itemRenderer = listItemRenderer;
        adapterNode.list.onClickItem.Add(selectBtnEvent);
        // The extra cell always takes the last index, after the fixed books.
        adapterNode.list.numItems = _constBookConfigs.Count + 1;
        if (adapterNode.adBtn.visible)
        {
            TransferManager.gt_ad_button_show("解锁物品", "addgamebuff");
        }
    }

    public void AdsBtnEvent()
    {
        TransferManager.gt_ad_button_click("解锁物品", "addgamebuff");
        bool flag = educationNode.playRewardedVideoAd("addgamebuff", "ad_addgamebuff_click_button", playAdsResult);
        TransferManager.gt_ad_show("解锁物品", "addgamebuff", flag);
    }

    /// <summary>
    /// Indexes below the fixed count show fixed books, and the last index shows the extra cell. For
    /// a stat type, the cell is reloaded with the type string instead of a book config. Otherwise
    /// _randomBookConfig is looked up again each time that cell renders.
    /// </summary>
    private void listItemRenderer(int index, FairyGUI.GObject obj)
    {
        HeroData heroData = educationData.heroData;
        var cell = (obj as AdGameBuffUI.AdBookCellNode);
        if (index >= _constBookConfigs.Count)
        {
            if (_randomAds == "attack" || _randomAds == "health")
            {
                cell.Reload(_randomAds, heroData);
                return;
            }
            ObjectConfig objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(_randomAds);
            _randomBookConfig = DataHandler<BookDataHandler>.Instance.configRoot.getBookConfig(objectConfig.Fid);
            cell.Reload(_randomBookConfig, heroData);
        }
        else
        {
            cell.Reload(_constBookConfigs[index], heroData);
        }
    }

    /// <summary>
    /// On success, the list and callback are read into locals before CloseBtnEvent. One GetBookData
    /// is then built for each rendered cell: cells without a bookConfig use their adType. The
    /// callback is handed to GetBookWindow rather than invoked here.
    /// </summary>
    private void playAdsResult(bool result)
    {
        TransferManager.gt_ad_show_end("解锁物品", "addgamebuff", result);
        if (result)
        {
            GComponent list = mainNode.adapterNode.mainNode.list;
            Action callback = _callback;
            CloseBtnEvent();
            List<GetBookData> weaponInstanceDataList = new List<GetBookData>();
            foreach (FairyGUI.GObject child in list.GetChildren())
            {
                AdGameBuffUI.AdBookCellNode adBookCellNode = child as AdGameBuffUI.AdBookCellNode;
                if (adBookCellNode != null)
                {
                    if (adBookCellNode.bookConfig == null)
                    {
                        weaponInstanceDataList.Add(new GetBookData(adBookCellNode.adType));
                        continue;
                    }
                    weaponInstanceDataList.Add(new GetBookData(adBookCellNode.bookConfig));
                }
            }
            GetBookWindow window = new GetBookWindow(weaponInstanceDataList, false, callback);
            SingletonData<PopupManager>.Instance.ShowWindow(window);
        }
    }

    private void triggerCallback()
    {
        if (_callback != null)
        {
            _callback();
            _callback = null;
        }
    }

    /// <summary>
    /// Takes only the tapped cell and follows the same close-then-GetBookWindow order as the ad
    /// path.
    /// </summary>
    private void selectBtnEvent(EventContext context)
    {
        AdGameBuffUI.AdBookCellNode adBookCellNode = context.data as AdGameBuffUI.AdBookCellNode;
        Action callback = _callback;
        CloseBtnEvent();
        List<GetBookData> weaponInstanceDataList = new List<GetBookData>();
        if (adBookCellNode.bookConfig == null)
        {
            weaponInstanceDataList.Add(new GetBookData(adBookCellNode.adType));
        }
        else
        {
            weaponInstanceDataList.Add(new GetBookData(adBookCellNode.bookConfig));
        }
        GetBookWindow window = new GetBookWindow(weaponInstanceDataList, false, callback);
        SingletonData<PopupManager>.Instance.ShowWindow(window);
    }

    /// <summary>
    /// Automatically picks the first rendered cell.
    /// </summary>
    public void autoSelectBook()
    {
        autoSelectBookByKey(0);
    }

    /// <summary>
    /// The index is clamped to the last child, so with 3 children an index of 5 picks child 2.
    /// Negative indexes are not clamped.
    /// </summary>
    public void autoSelectBookByKey(int index)
    {
        FairyGUI.GObject[] @array = mainNode.adapterNode.mainNode.list.GetChildren();
        AdGameBuffUI.AdBookCellNode adBookCellNode = (@array[Mathf.Min(@array.Length - 1, index)] as AdGameBuffUI.AdBookCellNode);
        Action callback = _callback;
        CloseBtnEvent();
        List<GetBookData> weaponInstanceDataList = new List<GetBookData>();
        if (adBookCellNode.bookConfig == null)
        {
            weaponInstanceDataList.Add(new GetBookData(adBookCellNode.adType));
        }
        else
        {
            weaponInstanceDataList.Add(new GetBookData(adBookCellNode.bookConfig));
        }
        GetBookWindow window = new GetBookWindow(weaponInstanceDataList, false, callback);
        SingletonData<PopupManager>.Instance.ShowWindow(window);
    }
}
public class CliffAdventureWindow : PopupWindow<TaskAdventureUI.TaskAdventureMainNode>
{
    private BaseUISource _uiSource;

    private TaskCategoryData _categoryData;

    private TaskGroupData _taskGroupData;

    /// <summary>
    /// A claimable group uses the category's claim list; any other group uses its task's own
    /// adventure list.
    /// </summary>
    private TaskAdventureListConfig _adventureListConfig;

    private int _adventureIndex;

    private TaskData _taskData;

    /// <summary>
    /// The index is clamped to the last step, so with 3 steps an index of 4 still shows step 2.
    /// </summary>
    private TaskAdventureConfig currentAdventure => _adventureListConfig.List[Mathf.Min(_adventureIndex, _adventureListConfig.List.Count - 1)];

    public CliffAdventureWindow(TaskCategoryData categoryData, TaskGroupData taskGroupData)
    {
        _uiSource = new BaseUISource(true, "TaskAdventureUI");
        AddUISource(_uiSource);
        PackageName = "TaskAdventureUI";
        ResourceName = "TaskAdventureMainNode";
        _categoryData = categoryData;
        _taskGroupData = taskGroupData;
        _taskData = _taskGroupData.taskData;
        TaskAdventureListConfig taskAdventureListConfig = taskGroupData.canClaim ? _categoryData.taskGroupData.claimAdventureList : _taskData.adventureList;
        _adventureListConfig = taskAdventureListConfig;
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        // The window restarts from the first step on every init.
        _adventureIndex = 0;
        mainNode.adapterNode.giveupButton.visible = false;
        mainNode.adapterNode.giveupButton.onClick.Add(giveupBtnEvent);
        TaskAdventureUI.TaskAdventureNode adapterNode = mainNode.adapterNode.mainNode;
        adapterNode.titleLabel.text = Common.LocalizedStringForKey(_categoryData.name);
        adapterNode.list.itemRenderer = HandleListItemRenderer;
        adapterNode.btn1.onClick.Add(btn1Event);
        adapterNode.btn2.onClick.Add(btn2Event);
        reloadAdventure();
    }

    private void reloadAdventure()
    {
        reloadDesc(currentAdventure.Desc);
        reloadDialogue(currentAdventure.Dialogues);
    }

    private void reloadDesc(string desc)
    {
        string text = Common.LocalizedStringForKey(desc);
        text = text.Replace("\\n", Environment.NewLine);
        mainNode.adapterNode.mainNode.descNode.descLabel.text = text;
    }

    /// <summary>
    /// The first dialogue always labels btn1, so the list must contain at least one entry. btn2 is
    /// hidden through alpha 0 and made untouchable when there is only one entry. Setting numItems
    /// to 0 before the real count makes every cell render again for the new step, even when the
    /// count is unchanged.
    /// </summary>
    private void reloadDialogue(RepeatedField<TaskAdventureDialogueConfig> dialogueList)
    {
        TaskAdventureUI.TaskAdventureNode adapterNode = mainNode.adapterNode.mainNode;
        adapterNode.status.selectedPage = "normal";
        TaskAdventureDialogueConfig taskAdventureDialogueConfig = dialogueList[0];
        (adapterNode.btn1 as ButtonUI.AdsButton).titleLabel.text = Common.LocalizedStringForKey(taskAdventureDialogueConfig.Title);
        if (dialogueList.Count > 1)
        {
            TaskAdventureDialogueConfig taskAdventureDialogueConfig2 = dialogueList[1];
            (adapterNode.btn2 as ButtonUI.AdsButton).titleLabel.text = Common.LocalizedStringForKey(taskAdventureDialogueConfig2.Title);
            adapterNode.btn2.alpha = 1f;
            adapterNode.btn2.touchable = true;
        }
        else
        {
            adapterNode.btn2.alpha = 0f;
            adapterNode.btn2.touchable = false;
        }
        adapterNode.list.numItems = 0;
        adapterNode.list.numItems = dialogueList.Count;
    }

    private void HandleListItemRenderer(int index, FairyGUI.GObject item)
    {
        var cell = (item as TaskAdventureUI.TaskAdventureGetNode);
        (item as TaskAdventureUI.TaskAdventureGetNode).status.selectedIndex = ((currentAdventure.Dialogues.Count > 1) ? 0 : 1);
        TaskAdventureDialogueConfig config = currentAdventure.Dialogues[index];
        cell.reload(_taskData, currentAdventure, config);
    }

    /// <summary>
    /// Non-adventure tasks close at once; adventure tasks first ask for confirmation, and only the
    /// confirm delegate closes the window.
    /// </summary>
    private void giveupBtnEvent()
    {
        if (_taskData.config.type != "adventure")
        {
            CloseBtnEvent();
            return;
        }
        string title = Common.LocalizedStringForKey("放弃任务");
        string message = Common.LocalizedStringForKey("确认放弃当前任务吗？你将无法获得任务奖励");
        CommonUI.SimpleAlertWindow window = new CommonUI.SimpleAlertWindow(title, message, SimpleAlertWindowType.ConfirmBtn, delegate
                                                                                                                            {
                                                                                                                                CloseBtnEvent();
                                                                                                                            }, delegate
                                                                                                                            {
                                                                                                                                /* dismiss */
                                                                                                                            });
        SingletonData<PopupManager>.Instance.ShowWindow(window);
    }

    private void btn1Event()
    {
        selectDialogueAtIndex(0);
    }

    private void btn2Event()
    {
        selectDialogueAtIndex(1);
    }

    private void selectDialogueAtIndex(int index)
    {
        TaskAdventureDialogueConfig taskAdventureDialogueConfig = currentAdventure.Dialogues[index];
        // "next" advances the step, reports progress with "adventure" and redraws. Past the last
        // step, currentAdventure keeps showing the final one.
        if (taskAdventureDialogueConfig.result == "next")
        {
            _adventureIndex++;
            _taskData.updateTask("adventure");
            reloadAdventure();
        }
        else
        {
            // "over" acts only when the task has rewards: each reward is claimed and collected,
            // and non-adventure tasks are ended, with the category's next group begun if it has
            // one. GetRewardWindow then calls checkTaskGroupOver when it is done. With no rewards,
            // nothing happens and this window stays open.
            if (taskAdventureDialogueConfig.result == "over")
            {
                if (_taskData.rewardDatas.Count > 0)
                {
                    List<ObjectKeyCount> list = new List<ObjectKeyCount>();
                    foreach (KeyValuePair<int, TaskRewardData> rewardData in _taskData.rewardDatas)
                    {
                        educationData.claimReward(rewardData.Value.keyCount, "奇遇任务花费");
                        list.Add(rewardData.Value.keyCount);
                    }
                    if (_taskData.config.type != "adventure")
                    {
                        educationData.endTask(_categoryData, _taskGroupData);
                        if (_categoryData.beginTaskGroupData != null)
                        {
                            educationData.beginTask(_categoryData, _categoryData.beginTaskGroupData);
                        }
                    }
                    GetRewardWindow rewardWindow = new GetRewardWindow(list, null, checkTaskGroupOver);
                    SingletonData<PopupManager>.Instance.ShowWindow(rewardWindow);
                }
                return;
            }
            // "go" hides every window except the main education window.
            if (taskAdventureDialogueConfig.result == "go")
            {
                object window = SingletonData<PopupManager>.Instance.GetWindow("GameEducationMainNode");
                FairyGUI.Window exceptionWindow = window as FairyGUI.Window;
                SingletonData<PopupManager>.Instance.HideAllWindow(exceptionWindow);
            }
        }
    }

    /// <summary>
    /// Closes this window and, when the category status is 2, either continues in a new
    /// CliffAdventureWindow for the group that was begun or reopens the selection window.
    /// </summary>
    private void checkTaskGroupOver()
    {
        CloseBtnEvent();
        if (_categoryData.status == 2)
        {
            TaskGroupData taskGroupData = _categoryData.beginTaskGroupData;
            if (taskGroupData != null)
            {
                CliffAdventureWindow window = new CliffAdventureWindow(_categoryData, taskGroupData);
                SingletonData<PopupManager>.Instance.ShowWindow(window);
            }
            else
            {
                SelectTaskAdventureWindow window2 = new SelectTaskAdventureWindow(_categoryData);
                SingletonData<PopupManager>.Instance.ShowWindow(window2);
            }
        }
    }
}
/// <summary>
/// Shows one choice per task group of a category, where button 0 or 1 maps to the group at the same
/// index. Picking a group may spend energy behind a cost animation, then begins the task and opens
/// CliffAdventureWindow. endTaskEvent refreshes this window or closes it.
/// </summary>
public class SelectTaskAdventureWindow : PopupWindow<TaskAdventureUI.TaskAdventureMainNode>
{
    private BaseUISource _uiSource;

    private TaskCategoryData _categoryData;

    private TaskCategoryGroupData _groupData;

    private TaskAdventureConfig _adventureConfig;

    public SelectTaskAdventureWindow(TaskCategoryData categoryData)
    {
        _uiSource = new BaseUISource(true, "TaskAdventureUI");
        AddUISource(_uiSource);
        PackageName = "TaskAdventureUI";
        ResourceName = "TaskAdventureMainNode";
        _categoryData = categoryData;
        _groupData = _categoryData.taskGroupData;
    }

    public override void Dispose()
    {
        // The handler is detached from educationData so that ended tasks stop reaching a disposed
        // window.
        educationData.endTaskEvent -= EducationData_EndTaskEvent;
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        TaskAdventureUI.TaskAdventureNode adapterNode = mainNode.adapterNode.mainNode;
        adapterNode.titleLabel.text = Common.LocalizedStringForKey(_categoryData.name);
        adapterNode.list.itemRenderer = HandleListItemRenderer;
        adapterNode.list.foldInvisibleItems = true;
        mainNode.adapterNode.giveupButton.onClick.Add(giveupBtnEvent);
        adapterNode.btn1.onClick.Add(btn1Event);
        adapterNode.btn2.onClick.Add(btn2Event);
        educationData.endTaskEvent += EducationData_EndTaskEvent;
        reloadAdventure();
    }

    /// <summary>
    /// Any task end closes the window once every group has ended; otherwise the choices are
    /// rebuilt.
    /// </summary>
    private void EducationData_EndTaskEvent(TaskData taskData)
    {
        if (_groupData.allTaskEnd)
        {
            CloseBtnEvent();
        }
        else
        {
            reloadAdventure();
        }
    }

    private void reloadAdventure()
    {
        // With two or more tasks remaining, adventureList is used; otherwise nextAdventureList is
        // used. Only the first entry of either list is shown.
        TaskAdventureListConfig taskAdventureListConfig = ((_groupData.remainTaskCount >= 2) ? _groupData.adventureList : _groupData.nextAdventureList);
        _adventureConfig = taskAdventureListConfig.List[0];
        reloadDesc(_adventureConfig.Desc);
        reloadDialogue();
        reloadContent();
    }

    private void reloadDesc(string desc)
    {
        string text = Common.LocalizedStringForKey(desc);
        text = text.Replace("\\n", Environment.NewLine);
        mainNode.adapterNode.mainNode.descNode.descLabel.text = text;
    }

    private void reloadDialogue()
    {
        TaskAdventureUI.TaskAdventureNode adapterNode = mainNode.adapterNode.mainNode;
        adapterNode.status.selectedPage = "normal";
        reloadBtn(adapterNode.btn1 as ButtonUI.AdsButton, 0);
        reloadBtn(adapterNode.btn2 as ButtonUI.AdsButton, 1);
    }

    /// <summary>
    /// Both buttons read indexes 0 and 1, so the dialogues and taskGroupArray each need at least
    /// two entries. A group whose status is 2 or higher hides its button through alpha 0 and makes
    /// it untouchable.
    /// </summary>
    private void reloadBtn(ButtonUI.AdsButton btn, int index)
    {
        TaskAdventureDialogueConfig taskAdventureDialogueConfig = _adventureConfig.Dialogues[index];
        btn.titleLabel.text = Common.LocalizedStringForKey(taskAdventureDialogueConfig.Title);
        bool flag = _groupData.taskGroupArray[index].status < 2;
        btn.alpha = (flag ? 1 : 0);
        btn.touchable = flag;
    }

    private void reloadContent()
    {
        TaskAdventureUI.TaskAdventureNode adapterNode = mainNode.adapterNode.mainNode;
        adapterNode.list.numItems = 0;
        // One cell per task group, each paired with the dialogue at the same index; resetting to 0
        // first makes every cell render again.
        adapterNode.list.numItems = _groupData.taskGroupArray.Length;
    }

    private void HandleListItemRenderer(int index, FairyGUI.GObject item)
    {
        var cell = (item as TaskAdventureUI.TaskAdventureGetNode);
        TaskGroupData taskGroupData = _groupData.taskGroupArray[index];
        TaskAdventureDialogueConfig dialogue = _adventureConfig.Dialogues[index];
        cell.reload(taskGroupData, dialogue);
    }

    private void btn1Event(EventContext context)
    {
        ButtonUI.AdsButton adBtn = context.sender as ButtonUI.AdsButton;
        selectDialogueAtIndexByAction(adBtn, 0);
    }

    private void btn2Event(EventContext context)
    {
        ButtonUI.AdsButton adBtn = context.sender as ButtonUI.AdsButton;
        selectDialogueAtIndexByAction(adBtn, 1);
    }

    /// <summary>
    /// The touchable check blocks a second tap while the cost animation runs. An energy cost that
    /// can be paid disables touch and plays the animation, with the amount truncated for the label
    /// (5.7 shows as 5), before selecting. Too little energy shows the energy prompt instead. Any
    /// other cost, or none, selects at once.
    /// </summary>
    private void selectDialogueAtIndexByAction(ButtonUI.AdsButton adBtn, int index)
    {
        if (!base.touchable)
        {
            return;
        }
        TaskRewardConfig firstCost = _groupData.taskGroupArray[index].taskData.config.firstCost;
        if (firstCost != null && firstCost.keyCount.Key == "resourceEnergy")
        {
            if (educationData.checkEnergyEnough(firstCost.keyCount.Count))
            {
                base.touchable = false;
                string content = string.Format(Common.LocalizedStringForKey("-{0}能量"), (int)firstCost.keyCount.Count);
                CommonUI.AdTimeAniNode.CreateInstance().runCostAction(adBtn, content, delegate
                {
                    selectDialogueAtIndex(index);
                });
            }
            else
            {
                EducationUI.EducationNode.Instance.energyNotEnough();
            }
        }
        else
        {
            selectDialogueAtIndex(index);
        }
    }

    private void selectDialogueAtIndex(int index)
    {
        // Touch is re-enabled here because the energy path disabled it before the animation.
        base.touchable = true;
        TaskGroupData taskGroupData = _groupData.taskGroupArray[index];
        TaskRewardConfig firstCost = taskGroupData.taskData.config.firstCost;
        if (firstCost != null)
        {
            // The cost is deducted for any key, not only energy; only energy was checked
            // beforehand.
            educationData.claimCost(firstCost.keyCount, "奇遇任务花费");
        }
        educationData.beginTask(_categoryData, taskGroupData);
        CliffAdventureWindow window = new CliffAdventureWindow(_categoryData, taskGroupData);
        SingletonData<PopupManager>.Instance.ShowWindow(window);
        // Adventure-type groups are ended right after they begin, once CliffAdventureWindow has
        // already been built with the group and its task data.
        if (taskGroupData.taskData.config.type == "adventure")
        {
            educationData.endTask(_categoryData, taskGroupData);
        }
    }

    private void giveupBtnEvent()
    {
        CloseBtnEvent();
    }
}

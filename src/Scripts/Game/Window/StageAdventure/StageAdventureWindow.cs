/*
 * Shows an adventure event as a description, up to two dialogue choices and a reward panel, then
 * reports the chosen outcome to educationNode. OnInit fills the text and buttons from
 * _stageAdventureConfig, and each choice goes through selectDialogueAtIndex. That method either
 * swaps in nested dialogues, shows a "noReward" page, or builds the reward list and picks a
 * "reward" or "adsReward" page. btn4 claims a plain reward; btn5 plays a rewarded video whose
 * result arrives in playRewardedVideoRet. The auto-select methods drive the same handlers, and
 * changeAutoSelectEvent wires or unwires the click handlers to match educationNode.autoSelecting.
 */
using System.Collections.Generic;
using DG.Tweening;
using Google.Protobuf.Collections;
using FairyGUI;
using UnityEngine;

/// <summary>
/// Battle-style window; mainNode.adapterNode.mainNode holds every widget used here.
/// </summary>
public class StageAdventureWindow : BattleWindow<AdventureUI.StageAdventureMainNode> {
    #region 数据
    /// <summary>
    /// Registered with AddUISource in the constructor; its package is removed again in Dispose.
    /// </summary>
    BaseUISource _uiSource;
    StageAdventureConfig _stageAdventureConfig;
    /// <summary>
    /// Stays null until a choice is made; btn4Event and btn5Event check it before claiming.
    /// </summary>
    StageAdventureDialogueConfig _selectConfig;
    /// <summary>
    /// Items expanded from "rewardId" entries; they fill the first rows of the reward list.
    /// </summary>
    List<ObjectKeyCount> _rewardList;
    /// <summary>
    /// Reward entries of every other type; their rows come after _rewardList's rows.
    /// </summary>
    List<StageAdventureRewardConfig> _stageRewardList;
    /// <summary>
    /// Called at most once, by CloseBtnEvent, which clears it afterwards.
    /// </summary>
    System.Action _callback;

    /// <summary>
    /// The choices currently on btn1 and btn2; replaced when a choice leads to nested dialogues.
    /// </summary>
    RepeatedField<StageAdventureDialogueConfig> _dialogueList;
    #endregion

    #region 构造
    /// <summary>
    /// Selects the endless rules for the ads page, the Id 98 single-reward case and the tracking
    /// tags.
    /// </summary>
    bool _endlessStage;
    public StageAdventureWindow(bool endlessStage, StageAdventureConfig stageAdventureConfig, System.Action callback) {
        _uiSource = new BaseUISource(true, new string[] { "AdventureUI" });
        AddUISource(_uiSource);

        PackageName = "AdventureUI";
        ResourceName = "StageAdventureMainNode";

        _stageAdventureConfig = stageAdventureConfig;
        _callback = callback;

        _rewardList = new List<ObjectKeyCount>();
        _endlessStage = endlessStage;
    }
    public override void Dispose() {
        // Removes the handler added in OnInit, so autoSelecting changes no longer call into this
        // disposed window.
        educationNode.changeAutoSelectEvent -= changeAutoSelectEvent;
        _uiSource.RemovePackage();
        base.Dispose();
    }
    #endregion

    protected override void OnInit() {
        base.OnInit();
        var adapterNode = mainNode.adapterNode;
        var mainStageAdventureNode = adapterNode.mainNode;
        mainStageAdventureNode.titleLabel.text = Common.LocalizedStringForKey("奇遇");

        var rewardNode = mainStageAdventureNode.getNode;
        //奖励
        rewardNode.rewardList.itemRenderer = itemRenderer;
        rewardNode.rewardTitleLabel.text = Common.LocalizedStringForKey("获得");
        var btn3 = mainStageAdventureNode.btn3;
        btn3.GetChild("titleLabel").text = Common.LocalizedStringForKey("离开");

        var btn5 = mainStageAdventureNode.btn5;
        //双倍按钮由调用入口确定标题内容
        btn5.GetController("status").selectedIndex = 1;

        // reloadDialogue reads index 0, so the config needs at least one dialogue.
        reloadDesc(_stageAdventureConfig.Desc);
        reloadDialogue(_stageAdventureConfig.DialogueList);

        // Applies the current autoSelecting state once before subscribing, so the buttons start
        // wired or unwired to match it.
        changeAutoSelectEvent();
        educationNode.changeAutoSelectEvent += changeAutoSelectEvent;
    }

    #region 自动选择按钮
    /// <summary>
    /// Reward rows come first and stage rewards follow. With 3 expanded items and 2 stage rewards,
    /// numItems is 5, and index 4 maps to _stageRewardList[4 - 3] = [1].
    /// </summary>
    void itemRenderer(int index, GObject obj) {
        AdventureUI.StageAdventureRewardNode rewardNode = obj as AdventureUI.StageAdventureRewardNode;
        if (index < _rewardList.Count) {
            rewardNode.page.selectedPage = "rewardId";

            ObjectKeyCount objectKeyCount = ListConvert.objectValue<ObjectKeyCount>(_rewardList, index);
            ObjectConfig objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(objectKeyCount.Key);

            // Only these two keys set a title here; other keys leave titleLabel as it is.
            if (objectKeyCount.Key == "resourceGold") {
                rewardNode.titleLabel.text = Common.LocalizedStringForKey("金币");
            } else if (objectKeyCount.Key == "resourceGoodEvil") {
                rewardNode.titleLabel.text = Common.LocalizedStringForKey("善恶值");
            }
            rewardNode.iconNode.url = objectConfig.FullShowUrl;
            rewardNode.countLabel.text = ObjectConvert.toMPString(objectKeyCount.Count, 999);
        } else {
            StageAdventureRewardConfig stageRewardConfig = _stageRewardList[index - _rewardList.Count];
            // The page name is the reward type, so each rewardType must match a page in the item
            // component.
            rewardNode.page.selectedPage = stageRewardConfig.rewardType;
            if (stageRewardConfig.rewardType == "weapon") {
                EducationUI.WeaponIconNode weaponIconNode = rewardNode.weaponNode as EducationUI.WeaponIconNode;
                WeaponConfig weaponConfig = educationData.getWeaponConfig(stageRewardConfig.weaponId);
                weaponIconNode.reload(weaponConfig);
                rewardNode.titleLabel.text = Common.LocalizedStringForKey(weaponConfig.objectConfig.Title);
                // Index 0 is used when the weapon is already claimed, 1 otherwise.
                rewardNode.useStatus.selectedIndex = stageRewardConfig.weaponClaimed ? 0 : 1;
            } else if (stageRewardConfig.rewardType == "buff") {
                BuffConfig buffConfig = DataHandler<BuffDataHandler>.Instance.configRoot.getBuffConfig(stageRewardConfig.buffId);
                rewardNode.iconNode.url = buffConfig.url;
                rewardNode.titleLabel.text = Common.LocalizedStringForKey(buffConfig.title);
            } else if (stageRewardConfig.rewardType == "book") {
                ObjectConfig objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig("book", stageRewardConfig.bookId);
                rewardNode.iconNode.url = objectConfig.FullShowUrl;
                rewardNode.titleLabel.text = Common.LocalizedStringForKey(objectConfig.Title);
            } else if (stageRewardConfig.rewardType == "skill") {
                rewardNode.iconNode.url = "ui://EducationUI/skill2";
                rewardNode.titleLabel.text = Common.LocalizedStringForKey("大招");
            } else if (stageRewardConfig.rewardType == "decreaseAttack") {
                rewardNode.titleLabel.text = Common.LocalizedStringForKey("攻击");
                // value is a fraction: 0.25 is shown as "-25%".
                rewardNode.countLabel.text = string.Format("-{0}%", stageRewardConfig.value * 100);
            } else if (stageRewardConfig.rewardType == "increaseAttack") {
                rewardNode.titleLabel.text = Common.LocalizedStringForKey("攻击");
                rewardNode.countLabel.text = string.Format("+{0}%", stageRewardConfig.value * 100);
            } else if (stageRewardConfig.rewardType == "decreaseHealth") {
                rewardNode.titleLabel.text = Common.LocalizedStringForKey("血量");
                rewardNode.countLabel.text = string.Format("-{0}%", stageRewardConfig.value * 100);
            } else if (stageRewardConfig.rewardType == "increaseHealth") {
                rewardNode.titleLabel.text = Common.LocalizedStringForKey("血量");
                rewardNode.countLabel.text = string.Format("+{0}%", stageRewardConfig.value * 100);
            } else if (stageRewardConfig.rewardType == "decreaseGold") {
                rewardNode.titleLabel.text = Common.LocalizedStringForKey("金币");
                // Gold amounts are shown raw, without the percent scaling.
                rewardNode.countLabel.text = string.Format("-{0}", stageRewardConfig.value);
            } else if (stageRewardConfig.rewardType == "resourceGold") {
                rewardNode.titleLabel.text = Common.LocalizedStringForKey("金币");
                rewardNode.countLabel.text = string.Format("{0}", stageRewardConfig.randomReward.Count);
            } else if (stageRewardConfig.rewardType == "weaponChip") {
                EducationUI.WeaponChipIconNode weaponIconNode = rewardNode.chipNode as EducationUI.WeaponChipIconNode;
                ObjectConfig objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(stageRewardConfig.randomReward.Key);
                // The chip's object config Fid is used to find the weapon the chip belongs to.
                WeaponConfig weaponConfig = educationData.getWeaponConfig(objectConfig.Fid);
                weaponIconNode.Reload(weaponConfig);
                rewardNode.titleLabel.text = Common.LocalizedStringForKey(weaponConfig.objectConfig.Title);
                rewardNode.countLabel.text = string.Format("{0}", stageRewardConfig.randomReward.Count);
            }
        }
    }
    void reloadDesc(string desc) {
        string descString = Common.LocalizedStringForKey(desc);
        // Turns the two-character text backslash-n in the localized string into a real line break.
        descString = descString.Replace("\\n", System.Environment.NewLine);
        mainNode.adapterNode.mainNode.descNode.descLabel.text = descString;
    }
    void reloadDialogue(RepeatedField<StageAdventureDialogueConfig> dialogueList) {
        _dialogueList = dialogueList;

        var adapterNode = mainNode.adapterNode;
        var mainStageAdventureNode = adapterNode.mainNode;

        // Each new set of choices starts on the normal page, even after nested dialogues.
        mainStageAdventureNode.status.selectedPage = "normal";

        // Throws if the list is empty; at least one choice is required.
        var dialogue = _dialogueList[0];
        var btn1 = mainStageAdventureNode.btn1;
        btn1.GetChild("titleLabel").text = Common.LocalizedStringForKey(dialogue.Title);

        // btn2 is hidden with alpha 0 and made untouchable when there is no second choice; any
        // choices after the second are never shown.
        if (_dialogueList.Count > 1) {
            StageAdventureDialogueConfig dialogue2 = _dialogueList[1];
            var btn2 = mainStageAdventureNode.btn2;
            btn2.GetChild("titleLabel").text = Common.LocalizedStringForKey(dialogue2.Title);
            btn2.alpha = 1;
            btn2.touchable = true;
        } else {
            var btn2 = mainStageAdventureNode.btn2;
            btn2.alpha = 0;
            btn2.touchable = false;
        }
    }
    void btn1Event() {
        selectDialogueAtIndex(0);
    }
    void btn2Event() {
        selectDialogueAtIndex(1);
    }
    /// <summary>
    /// Applies the chosen dialogue. If it has a reward, the page is picked and the reward list
    /// filled; if it has nested dialogues, those become the new choices; otherwise the "noReward"
    /// page is shown. The description is then updated in every case.
    /// </summary>
    void selectDialogueAtIndex(int index) {
        var adapterNode = mainNode.adapterNode;
        var mainStageAdventureNode = adapterNode.mainNode;

        _selectConfig = _dialogueList[index];
        if (_selectConfig.hadReward) {
            //如果需求双倍领取并且没有双倍领取成功就可以双倍领取
            //这里case因为没有变量所以好麻烦
            if (_endlessStage) {
                // Endless: adsReward is shown if ads are configured or the choice is not Right.
                // For example, canAdsReward false and Right false still gives adsReward.
                mainStageAdventureNode.status.selectedPage = _selectConfig.canAdsReward || !_selectConfig.Right ? "adsReward" : "reward";
            } else {
                // Normal stages show adsReward only when ads are configured and doubling is off.
                // canAdsReward true with canDoubleReward true gives the reward page.
                mainStageAdventureNode.status.selectedPage = _selectConfig.canAdsReward && !_selectConfig.canDoubleReward ? "adsReward" : "reward";
            }

            _rewardList.Clear();

            // Endless event 98 shows a single reward at adventureRewardIndex, clamped to the last
            // entry. With 3 rewards and index 5, entry min(2, 5) = 2 is used.
            if (_endlessStage && _stageAdventureConfig.Id == 98) {
                _stageRewardList = new List<StageAdventureRewardConfig>();
                _stageRewardList.Add(_selectConfig.rewardList[Mathf.Min(_selectConfig.rewardList.Count - 1, _stageAdventureConfig.adventureRewardIndex)]);
            } else {
                _stageRewardList = ListConvert.copy<StageAdventureRewardConfig>(_selectConfig.rewardList);
            }

            // Each "rewardId" entry is expanded into its item list so the items show as separate
            // rows.
            foreach (StageAdventureRewardConfig item in _stageRewardList) {
                if (item.rewardType == "rewardId") {
                    _rewardList.AddRange(ConfigHandler<RewardDataHandler>.Instance.GetRewardList(item.rewardId));
                }
            }

            // Drops the expanded "rewardId" entries, so itemRenderer only sees types it draws in
            // the else branch.
            _stageRewardList.RemoveAll(x => x.rewardType == "rewardId");

            // Setting numItems renders every row through itemRenderer.
            mainStageAdventureNode.getNode.rewardList.numItems = _rewardList.Count + _stageRewardList.Count;

            //设置按钮
            if (_endlessStage) {
                if (_selectConfig.canAdsReward || !_selectConfig.Right) {
                    var btn4 = mainStageAdventureNode.btn4;
                    btn4.GetChild("titleLabel").text = Common.LocalizedStringForKey("领取奖励");

                    var btn5 = mainStageAdventureNode.btn5;
                    btn5.title = Common.LocalizedStringForKey("双倍领取");

                    TransferManager.gt_ad_button_show("解锁物品", "endlessadventure");
                } else {
                    var btn4 = mainStageAdventureNode.btn4;
                    btn4.GetChild("titleLabel").text = Common.LocalizedStringForKey("领取奖励");
                }
            } else {
                //是否配置了双倍领取
                if (_selectConfig.canAdsReward) { //双倍领取
                    //是否双倍领取
                    if (_selectConfig.canDoubleReward) {
                        var btn4 = mainStageAdventureNode.btn4;
                        btn4.GetChild("titleLabel").text = Common.LocalizedStringForKey("领取奖励");

                        var btn5 = mainStageAdventureNode.btn5;
                        btn5.title = Common.LocalizedStringForKey("双倍领取");

                        TransferManager.gt_ad_button_show("解锁物品", "stageadventure");
                    } else {
                        var btn4 = mainStageAdventureNode.btn4;
                        btn4.GetChild("titleLabel").text = Common.LocalizedStringForKey("无奈接受");

                        var btn5 = mainStageAdventureNode.btn5;
                        btn5.title = Common.LocalizedStringForKey("我不要");

                        // The skip-button show event is logged only when the adsReward page is
                        // actually visible.
                        if (mainStageAdventureNode.status.selectedPage == "adsReward") {
                            TransferManager.gt_ad_button_show("跳过", "stageanegativedventure");
                        }
                    }
                } else { //正常领取
                    var btn4 = mainStageAdventureNode.btn4;
                    btn4.GetChild("titleLabel").text = Common.LocalizedStringForKey("领取奖励");
                }
            }
        } else if (_selectConfig.DialogueList.Count > 0) {
            //改变奇遇内容
            reloadDialogue(_selectConfig.DialogueList);
        } else {
            mainStageAdventureNode.status.selectedPage = "noReward";
        }
        // Runs after every branch, so the text always matches the chosen dialogue.
        reloadDesc(_selectConfig.Desc);
    }
    void btn3Event() {
        CloseBtnEvent();
    }
    void btn4Event() {
        // The claim with doubling false happens only after a choice; the story tracking call and
        // the close happen on every click.
        if (_selectConfig != null) {
            educationNode.claimAdventureReward(_stageAdventureConfig, _selectConfig, false);
        }
        TransferManager.gt_ad_story(_stageAdventureConfig.Id, 1);
        CloseBtnEvent();
    }
    void btn5Event() {
        // With no choice made, btn5 just closes the window.
        if (_selectConfig == null) {
            CloseBtnEvent();
            return;
        }
        TransferManager.gt_ad_story(_stageAdventureConfig.Id, 0);
        // canDoubleReward chooses between the doubling video and the skip video; _endlessStage
        // chooses the placement tags.
        if (_selectConfig.canDoubleReward) {
            if (_endlessStage) {
                TransferManager.gt_ad_button_click("多倍奖励", "endlessadventure");
                // playRewardedVideoRet receives the video result later; the returned flag only
                // goes to tracking.
                bool valid = educationNode.playRewardedVideoAd("endlessadventure", "ad_endlessadventure_click_button", playRewardedVideoRet);
                TransferManager.gt_ad_show("多倍奖励", "endlessadventure", valid);
            } else {
                TransferManager.gt_ad_button_click("多倍奖励", "stageadventure");
                var valid = educationNode.playRewardedVideoAd("stageadventure", "ad_stageadventure_click_button", playRewardedVideoRet);
                TransferManager.gt_ad_show("多倍奖励", "stageadventure", valid);
            }
        } else {
            if (_endlessStage) {
                TransferManager.gt_ad_button_click("跳过", "endlessnegativeadventure");
                var valid = educationNode.playRewardedVideoAd("endlessnegativeadventure", "ad_endlessnegativeadventure_click_button", playRewardedVideoRet);
                TransferManager.gt_ad_show("跳过", "endlessnegativeadventure", valid);
            } else {
                TransferManager.gt_ad_button_click("跳过", "stageanegativedventure");
                var valid = educationNode.playRewardedVideoAd("stageanegativedventure", "ad_stagenegativeadventure_click_button", playRewardedVideoRet);
                TransferManager.gt_ad_show("跳过", "stageanegativedventure", valid);
            }
            
        }
    }
    /// <summary>
    /// Handles the rewarded video result from btn5Event.
    /// </summary>
    void playRewardedVideoRet(bool result) {
        if (_selectConfig.canDoubleReward) {
            TransferManager.gt_ad_show_end("解锁物品", "stageadventure", result);
        } else {
            TransferManager.gt_ad_show_end("跳过", "stageanegativedventure", result);
        }
        // On failure the window stays open, so the player can still pick another button.
        if (result) {
            if (_selectConfig.canDoubleReward) {
                // Doubled claim; a successful skip video just closes with no claim.
                educationNode.claimAdventureReward(_stageAdventureConfig, _selectConfig, true);
            }
            CloseBtnEvent();
        }
    }
    /// <summary>
    /// Clears the callback before the base close, so a repeated close cannot run it twice.
    /// </summary>
    public override void CloseBtnEvent() {
        if (_callback != null) {
            _callback();
            _callback = null;
        }
        base.CloseBtnEvent();
    }
    #endregion

    #region 自动选择按钮
    /// <summary>
    /// 1 to 4 stand for btn1 to btn4; autoSelectBookOver reads it after the effect finishes.
    /// </summary>
    public int _autoSelectBookIndex;
    /// <summary>
    /// Picks a button from the current page, blocks input, and plays the auto-select effect on that
    /// button's centre. autoSelectBookOver then restores input and runs the button's handler.
    /// </summary>
    public void autoSelectBook() {
        touchable = false;
        var adapterNode = mainNode.adapterNode;
        var mainStageAdventure = adapterNode.mainNode;
        if (mainStageAdventure.status.selectedPage == "normal") {
            // On the normal page the choice is btn1 or btn2, from the random index plus one.
            _autoSelectBookIndex = IntConvert.toCCRandomIndex(1) + 1;
        } else if (mainStageAdventure.status.selectedPage == "reward") {
            _autoSelectBookIndex = 4;
        } else if (mainStageAdventure.status.selectedPage == "noReward") {
            _autoSelectBookIndex = 3;
        } else if (mainStageAdventure.status.selectedPage == "leave") {
            _autoSelectBookIndex = 3;
        } else if (mainStageAdventure.status.selectedPage == "adsReward") {
            // On the adsReward page btn4 is chosen, so auto-select claims without doubling.
            _autoSelectBookIndex = 4;
        }
        GComponent mainComponent = null;
        if (_autoSelectBookIndex == 1) {
            mainComponent = mainStageAdventure.btn1;
        } else if (_autoSelectBookIndex == 2) {
            mainComponent = mainStageAdventure.btn2;
        } else if (_autoSelectBookIndex == 3) {
            mainComponent = mainStageAdventure.btn3;
        } else if (_autoSelectBookIndex == 4) {
            mainComponent = mainStageAdventure.btn4;
        }

        educationNode.createAutoSelectEffect(mainComponent,
            new Vector2(mainComponent.width * 0.5f, mainComponent.height * 0.5f),
            autoSelectBookOver
        );
    }
    /// <summary>
    /// Same as autoSelectBook, but on the normal page the button comes from the given index.
    /// </summary>
    public void autoSelectBookByKey(int index) {
        touchable = false;
        var adapterNode = mainNode.adapterNode;
        var mainStageAdventure = adapterNode.mainNode;
        if (mainStageAdventure.status.selectedPage == "normal") {
            // index + 1, capped at 2 and at the number of dialogues. Index 1 with one dialogue
            // gives min(2, 1) = 1 (btn1); index 5 with two dialogues gives 2.
            _autoSelectBookIndex = Mathf.Min(index + 1, Mathf.Min(2, _dialogueList.Count));
        } else if (mainStageAdventure.status.selectedPage == "reward") {
            _autoSelectBookIndex = 4;
        } else if (mainStageAdventure.status.selectedPage == "noReward") {
            _autoSelectBookIndex = 3;
        } else if (mainStageAdventure.status.selectedPage == "leave") {
            _autoSelectBookIndex = 3;
        } else if (mainStageAdventure.status.selectedPage == "adsReward") {
            _autoSelectBookIndex = 4;
        }
        GComponent mainComponent = null;
        if (_autoSelectBookIndex == 1) {
            mainComponent = mainStageAdventure.btn1;
        } else if (_autoSelectBookIndex == 2) {
            mainComponent = mainStageAdventure.btn2;
        } else if (_autoSelectBookIndex == 3) {
            mainComponent = mainStageAdventure.btn3;
        } else if (_autoSelectBookIndex == 4) {
            mainComponent = mainStageAdventure.btn4;
        }
        educationNode.createAutoSelectEffect(mainComponent,
            new Vector2(mainComponent.width * 0.5f, mainComponent.height * 0.5f),
            autoSelectBookOver
        );
    }
    /// <summary>
    /// Restores input and runs the handler that _autoSelectBookIndex names, as if the player had
    /// clicked it.
    /// </summary>
    public void autoSelectBookOver() {
        touchable = true;
        if (_autoSelectBookIndex == 1) {
            btn1Event();
        } else if (_autoSelectBookIndex == 2) {
            btn2Event();
        } else if (_autoSelectBookIndex == 3) {
            btn3Event();
        } else if (_autoSelectBookIndex == 4) {
            btn4Event();
        }
    }
    /// <summary>
    /// While educationNode is auto-selecting, the window is untouchable and all five click handlers
    /// are removed. Otherwise they are added back.
    /// </summary>
    void changeAutoSelectEvent() {
        var adapterNode = mainNode.adapterNode;
        var mainStageAdventureNode = adapterNode.mainNode;

        touchable = !educationNode.autoSelecting;
        if (touchable) {
            mainStageAdventureNode.btn1.onClick.Add(btn1Event);
            mainStageAdventureNode.btn2.onClick.Add(btn2Event);
            mainStageAdventureNode.btn3.onClick.Add(btn3Event);
            mainStageAdventureNode.btn4.onClick.Add(btn4Event);
            mainStageAdventureNode.btn5.onClick.Add(btn5Event);
        } else {
            mainStageAdventureNode.btn1.onClick.Remove(btn1Event);
            mainStageAdventureNode.btn2.onClick.Remove(btn2Event);
            mainStageAdventureNode.btn3.onClick.Remove(btn3Event);
            mainStageAdventureNode.btn4.onClick.Remove(btn4Event);
            mainStageAdventureNode.btn5.onClick.Remove(btn5Event);
        }
    }
    #endregion
}

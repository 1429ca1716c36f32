/*
 * Shows one step of a multi-step task adventure held in a TaskAdventureUIData, with a description,
 * up to two choices and a list of content rows. Choices with result "next" or "prev" move the data
 * and redraw this same window through reloadAdventure. An energy cost first plays a deduction
 * animation, or stops if energy is short. Any other result closes the window. If the adventure is
 * not over, it opens a new window on the same data with the claim or exit list. If it is over, it
 * shows the total reward.
 */
using FairyGUI;
using DG.Tweening;
using System.Collections.Generic;
using Google.Protobuf.Collections;

public class TaskAdventureWindow : PopupWindow<TaskAdventureUI.TaskAdventureMainNode> {
    #region 数据
    BaseUISource _uiSource;
    /// <summary>
    /// Shared adventure state; windows opened from this one get the same instance.
    /// </summary>
    TaskAdventureUIData _uiData;

    RepeatedField<TaskAdventureDialogueConfig> _dialogueList;
    /// <summary>
    /// Rows for the content list, read by HandleListItemRenderer.
    /// </summary>
    List<TaskAdventureDialogueContentData> _dialogueDatas;
    #endregion

    #region 构造
    public TaskAdventureWindow(TaskAdventureUIData uiData) {
        _uiSource = new BaseUISource(true, new string[] { "TaskAdventureUI" });
        AddUISource(_uiSource);

        PackageName = "TaskAdventureUI";
        ResourceName = "TaskAdventureMainNode";

        _uiData = uiData;
    }
    public override void Dispose() {
        _uiSource.RemovePackage();
        base.Dispose();
    }
    #endregion

    protected override void OnInit() {
        base.OnInit();
        var adapterNode = mainNode.adapterNode;
        var mainAdventureNode = adapterNode.mainNode;

        mainAdventureNode.titleLabel.text = Common.LocalizedStringForKey(_uiData.categoryData.name);

        mainAdventureNode.list.itemRenderer = HandleListItemRenderer;
        mainAdventureNode.btn4.GetChild("titleLabel").text = Common.LocalizedStringForKey("领取奖励");

        var giveupButton = adapterNode.giveupButton;
        giveupButton.onClick.Add(giveupBtnEvent);
        var btn1 = mainAdventureNode.btn1;
        var costBtn = mainAdventureNode.costBtn;

        btn1.onClick.Add(btn1Event);
        // Both go to choice 0, because costStatus shows either btn1 or costBtn for the first
        // choice.
        costBtn.onClick.Add(btn1Event);

        var btn2 = mainAdventureNode.btn2;
        btn2.onClick.Add(btn2Event);

        reloadAdventure();
    }

    #region 自动选择按钮
    /// <summary>
    /// Redraws the description, the choices and the content from _uiData's current step.
    /// </summary>
    void reloadAdventure() {
        reloadDesc(_uiData.getDesc());
        reloadDialogue(_uiData.getCurrentAdventureDialogues());

        reloadContent(_uiData.getAdventureDialogueContentData());
    }
    void reloadDesc(string desc) {
        string descString = Common.LocalizedStringForKey(desc);
        descString = descString.Replace("\\n", System.Environment.NewLine);
        mainNode.adapterNode.mainNode.descNode.descLabel.text = descString;
    }
    void reloadDialogue(RepeatedField<TaskAdventureDialogueConfig> dialogueList) {
        _dialogueList = dialogueList;

        var adapterNode = mainNode.adapterNode;
        var mainAdventureNode = adapterNode.mainNode;

        mainAdventureNode.status.selectedPage = "normal";

        var dialogue = _dialogueList[0];
        // A CostId of zero or less shows the plain button (costStatus 0); otherwise the cost
        // button shows the count, such as "X5" for a count of 5.
        if (dialogue.CostId <= 0) {
            mainAdventureNode.costStatus.selectedIndex = 0;

            var btn1 = mainAdventureNode.btn1 as ButtonUI.AdsButton;
            btn1.titleLabel.text = Common.LocalizedStringForKey(dialogue.Title);
        } else {
            ObjectKeyCount objectKeyCount = _uiData.getCostObjectKeyCount(dialogue);
            mainAdventureNode.costStatus.selectedIndex = 1;
            var costBtn = mainAdventureNode.costBtn;
            costBtn.title = Common.LocalizedStringForKey(dialogue.Title);
            costBtn.countLabel.text = "X" + objectKeyCount.Count;
        }

        // btn2 is hidden and made untouchable when there is only one choice.
        if (_dialogueList.Count > 1) {
            TaskAdventureDialogueConfig dialogue2 = _dialogueList[1];
            var btn2 = mainAdventureNode.btn2 as ButtonUI.AdsButton;
            btn2.titleLabel.text = Common.LocalizedStringForKey(dialogue2.Title);
            btn2.alpha = 1;
            btn2.touchable = true;
        } else {
            var btn2 = mainAdventureNode.btn2 as ButtonUI.AdsButton;
            btn2.alpha = 0;
            btn2.touchable = false;
        }
    }
    void reloadContent(List<TaskAdventureDialogueContentData> dialogueDatas) {
        _dialogueDatas = dialogueDatas;

        var adapterNode = mainNode.adapterNode;
        var mainAdventureNode = adapterNode.mainNode;

        // Setting zero first makes the list redraw every row, even when the count has not changed.
        mainAdventureNode.list.numItems = 0;
        mainAdventureNode.list.numItems = _dialogueDatas.Count;
    }
    void HandleListItemRenderer(int index, GObject item) {
        (item as TaskAdventureUI.TaskAdventureGetNode).reload(_dialogueDatas[index]);
    }
    void giveupBtnEvent() {
        CloseBtnEvent();
    }
    /// <summary>
    /// The sender is passed on so the cost animation can start from the clicked button.
    /// </summary>
    void btn1Event(EventContext context) {
        GComponent btn = context.sender as GComponent;
        selectDialogueAtIndexByAction(btn, 0);
    }
    void btn2Event(EventContext context) {
        GComponent btn = context.sender as GComponent;
        selectDialogueAtIndexByAction(btn, 1);
    }
    void selectDialogueAtIndexByAction(GComponent btn, int index) {
        // touchable is false while the energy animation plays, so extra clicks are ignored until
        // selectDialogueAtIndex resets it.
        if (!touchable) {
            return;
        }

        var adapterNode = mainNode.adapterNode;
        var mainAdventureNode = adapterNode.mainNode;

        TaskAdventureDialogueConfig _selectConfig = _dialogueList[index];
        if (!_uiData.isOver) {
            if (_selectConfig.result == "next" || _selectConfig.result == "prev") {
                var objectKeyCount = _uiData.getCostObjectKeyCount(_selectConfig);
                // Only an energy cost is checked here; other costs and results go straight to
                // selectDialogueAtIndex.
                if (objectKeyCount != null && objectKeyCount.Key == "resourceEnergy") {
                    if (educationData.checkEnergyEnough(objectKeyCount.Count)) {
                        touchable = false;
                        //播放能量减动画
                        string animeString = string.Format(Common.LocalizedStringForKey("-{0}能量"), (int)objectKeyCount.Count);
                        var AdTimeAni = CommonUI.AdTimeAniNode.CreateInstance();
                        // The selection is applied only after the animation finishes.
                        AdTimeAni.runCostAction(btn, animeString, () => {
                            this.selectDialogueAtIndex(index);
                        });
                        return;
                    }
                    else {
                        // With too little energy, the step is not applied.
                        var _educationNode = EducationUI.EducationNode.Instance;
                        _educationNode.energyNotEnough();
                        return;
                    }
                }
            }
        }
        this.selectDialogueAtIndex(index);
    }
    void selectDialogueAtIndex(int index) {
        // Unlocks input that was locked before the cost animation.
        touchable = true;
        var adapterNode = mainNode.adapterNode;
        var mainAdventureNode = adapterNode.mainNode;

        TaskAdventureDialogueConfig _selectConfig = _dialogueList[index];
        // next and prev record the choice, step the data, and redraw in place without reopening
        // the window.
        if (_selectConfig.result == "next" && !_uiData.isOver) {
            _uiData.addResult(_selectConfig);
            _uiData.next();
            reloadAdventure();
        } else if(_selectConfig.result == "prev" && !_uiData.isOver){
            _uiData.addResult(_selectConfig);
            _uiData.prev();
            reloadAdventure();
        }else if (!_uiData.isOver) {
            CloseBtnEvent();

            // If a total reward exists, the claim choices are loaded; otherwise the exit choices
            // are.
            if (_uiData.totalReward != null) {
                _uiData.reloadExitAdventureList(_uiData.taskData.claimAdventureList);
            } else {
                _uiData.reloadExitAdventureList(_uiData.taskData.exitAdventureList);
            }

            TaskAdventureWindow taskAdventureWindow = new TaskAdventureWindow(_uiData);
            PopupManager.Instance.ShowWindow(taskAdventureWindow);
        } else {
            // At the end, the reward popup appears only when there is a total reward; the window
            // closes either way.
            if (_uiData.totalReward != null) {
                GetRewardWindow getRewardWindow = new GetRewardWindow(new List<ObjectKeyCount> { _uiData.totalReward }, null, null);
                PopupManager.Instance.ShowWindow(getRewardWindow);
            }
            CloseBtnEvent();
        }
    }
    #endregion
}

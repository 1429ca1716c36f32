/*
 * Popup showing one task's progress and its first reward, kept current by subscribing to the
 * education data's task update and end events. OnInit renders the single-item reward list,
 * subscribes both handlers and draws the current state. Each event for the same TaskData instance
 * redraws the view, and Dispose unsubscribes before releasing the UI package.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using GameLib;
using MissionRewardUI;

public class TaskBattleWindow : PopupWindow<MissionBattleMainNode>
{
    private BaseUISource _uiSource = null;
    private TaskData _taskData;
    private List<ObjectKeyCount> _rewardList;
    public TaskBattleWindow(TaskData taskData) : base()
    {
        _uiSource = new BaseUISource(true,new[]{"MissionRewardUI"});
        this.AddUISource(_uiSource);
        this.PackageName = "MissionRewardUI";
        this.ResourceName = "MissionBattleMainNode";
        this._taskData = taskData;
        this._rewardList = new List<ObjectKeyCount>();
    }
    public override void Dispose()
    {
        // The handlers touch mainNode, so they come off the shared education data before disposal;
        // otherwise a later task event would still redraw this window.
        educationData.updateTaskEvent -= EducationData_UpdateTaskEvent;
        educationData.endTaskEvent -= EducationData_EndTaskEvent;
        _uiSource.RemovePackage();
        base.Dispose();
    }
    protected override void OnInit()
    {
        base.OnInit();
        var main = mainNode.adapterNode.mainNode;
        
        // The list is created empty in the constructor, so after this add it holds only the first
        // reward.
        _rewardList.Add(_taskData.firstReward.keyCount);
        main.list.itemRenderer = new ListItemRenderer(itemRenderer);
        main.list.numItems = _rewardList.Count;
        
        educationData.updateTaskEvent += EducationData_UpdateTaskEvent;
        educationData.endTaskEvent += EducationData_EndTaskEvent;
        reloadTaskView();
    }
    private void EducationData_UpdateTaskEvent(TaskData taskData)
    {
        // Events arrive for any task; this reference comparison skips other TaskData instances.
        if (this._taskData != taskData) { return; }
        reloadTaskView();
    }
    private void EducationData_EndTaskEvent(TaskData taskData)
    {
        if (this._taskData != taskData) { return; }
        reloadTaskView();
    }
    private void reloadTaskView()
    {
        var main = mainNode.adapterNode.mainNode;
        
        // Appends progress to the description, e.g. currentCount 3 and config.count 5 give the
        // description followed by "(3/5)".
        main.missionDescLabel.text = _taskData.config.getDesc() + string.Format("({0}/{1})", _taskData.currentCount, _taskData.config.count);
        // Status 2 picks the successful or fail page by complete, status 1 shows doing, and any
        // other value shows normal.
        if (_taskData.status == 2) {
            
            main.status.selectedPage = _taskData.complete?"successful":"fail";
            if (_taskData.complete) {
                main.titleLabel.text = Common.LocalizedStringForKey("任务完成");
            } else {
                main.titleLabel.text = Common.LocalizedStringForKey("任务失败");
            }
            
        } else if (_taskData.status == 1) {
            
            main.status.selectedPage = "doing";
            main.titleLabel.text = Common.LocalizedStringForKey("任务");
            
        } else {
            
            main.status.selectedPage = "normal";
            main.titleLabel.text = Common.LocalizedStringForKey("任务");
            
        }
        
    }
    private void itemRenderer(int index, GObject obj)
    {
        MissionBattleCellNode node = obj as MissionBattleCellNode;
        ObjectKeyCount dropObject = this._rewardList[index];
        ObjectConfig config = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(dropObject.Key);
        node.page.selectedPage = config.Type;
        string titleText = Common.LocalizedStringForKey(config.Title);
        // Same line break before "(" as the other reward cells.
        titleText = titleText.Replace("(", "\n(");
        node.titleLabel.text = titleText;
        if (config.Type == "weaponChip") {
            
            (node.chipNode as EducationUI.WeaponChipIconNode).Reload(DataHandler<WeaponDataHandler>.Instance.configRoot.getWeaponConfig(config.Fid));
            
        } else {
            
            node.iconNode.url = config.Url;
            
        }
        node.countLabel.text = ObjectConvert.toMPString(dropObject.Count);
    }
}

/*
 * Lists the task categories and shows a countdown to the next refresh. The countdown is driven by
 * the first category's refreshTimeObject, whose updateEvent is subscribed in OnInit and removed in
 * Dispose.
 */
using FairyGUI;

public class TaskWindow : PopupWindow<TaskAdventureUI.TaskMainNode> {
    #region 数据
    BaseUISource _uiSource;

    /// <summary>
    /// The first category's timer is used for the countdown shared by the whole list.
    /// </summary>
    UpdateTimeObject _refreshTimeObject;
    #endregion

    #region 构造
    public TaskWindow() {
        _uiSource = new BaseUISource(true, new string[] { "TaskAdventureUI" });
        AddUISource(_uiSource);

        PackageName = "TaskAdventureUI";
        ResourceName = "TaskMainNode";
    }
    public override void Dispose() {
        // Removes the handler so the shared timer no longer updates this disposed window.
        _refreshTimeObject.updateEvent -= RefreshTimeObject_UpdateEvent;
        _refreshTimeObject = null;

        _uiSource.RemovePackage();
        base.Dispose();
    }
    #endregion

    protected override void OnInit() {
        base.OnInit();

        mainNode.adapterNode.mainNode.titleLabel.text = Common.LocalizedStringForKey("江湖游历");
        mainNode.adapterNode.mainNode.list.itemRenderer = this.ListItemRenderer;
        mainNode.adapterNode.mainNode.list.itemProvider = this.listItemProvider;
        mainNode.adapterNode.mainNode.list.numItems = educationData.taskDataRoot.categoryDataArray.Length;

        // Reads index 0, so at least one category must exist.
        var taskCageGoryData = educationData.taskDataRoot.categoryDataArray[0];
        _refreshTimeObject = taskCageGoryData.refreshTimeObject;
        _refreshTimeObject.updateEvent += RefreshTimeObject_UpdateEvent;
        RefreshTimeObject_UpdateEvent();
    }
    private void ListItemRenderer(int index, GObject obj) {
        (obj as TaskAdventureUI.TaskCellNode).reload(educationData.taskDataRoot.categoryDataArray[index], educationData);
    }
    /// <summary>
    /// Every row uses the same component URL.
    /// </summary>
    private string listItemProvider(int index) {
        return "ui://yodau09ldb4g9";
    }
    private void RefreshTimeObject_UpdateEvent() {
        // The countdown is shown only when NTPManger reports effective time; otherwise an error
        // text is shown. remainTime is clamped at 0, so it never shows a negative time.
        if (NTPManger.Instance.isEffective) {
            mainNode.adapterNode.mainNode.timeLabel.text = string.Format(Common.LocalizedStringForKey("[color=#FE7B00]{0}[/color]后刷新"), DateTimeFormatter.Default.GetFormatString(UnityEngine.Mathf.Max(0, _refreshTimeObject.remainTime)));
        } else {
            mainNode.adapterNode.mainNode.timeLabel.text = Common.LocalizedStringForKey("系统时间错误，无法正常计时");
        }
    }
}

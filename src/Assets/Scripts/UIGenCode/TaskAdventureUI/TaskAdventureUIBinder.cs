/*
 * Binds the FairyGUI task-adventure package to C# classes and fills them from task data. Each
 * component class looks up its controllers and children by index in ConstructFromXML.
 * TaskAdventureUIBinder.BindAll maps package URLs to these classes, so package creation yields the
 * subclasses that the CreateInstance casts and child casts expect. TaskAdventureGetNode fills a
 * TaskDescNode and a one-item reward list from task, group or dialogue data. TaskCellNode follows
 * EducationData, refresh-time and NTP events to redraw its state, and opens a window when its go
 * button is clicked.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace TaskAdventureUI
{
    /// <summary>
    /// Shows one adventure event: a title, a description and at most one reward. The rewardData
    /// currently held drives both the reward list's item type and its rendering.
    /// </summary>
    public class TaskAdventureGetNode : GComponent
    {
        public Controller status;
        public GTextField titleLabel;
        public TaskDescNode descNode;

        /// <summary>
        /// Set only by the dialogue overload of reload; the task and group overloads leave it as it
        /// was.
        /// </summary>
        public TaskAdventureDialogueContentData dialogueData { get; private set; }
        /// <summary>
        /// The single reward shown in the list. Each reload sets it before setting numItems,
        /// because the list callbacks read it while rendering; null leaves the list with zero
        /// items.
        /// </summary>
        public ObjectKeyCount rewardData { get; private set; }

        public const string URL = "ui://yodau09lpqsc6";

        /// <summary>
        /// The cast succeeds only after TaskAdventureUIBinder.BindAll has registered this URL, so
        /// that the package builds this subclass.
        /// </summary>
        public static TaskAdventureGetNode CreateInstance()
        {
            return (TaskAdventureGetNode)UIPackage.CreateObject("TaskAdventureUI", "TaskAdventureGetNode");
        }

        /// <summary>
        /// In FairyGUI, base construction ends by calling ConstructFromXML, so descNode is already
        /// assigned when Awake wires the list callbacks.
        /// </summary>
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            Awake();
        }

        /// <summary>
        /// Binds by position: controller 0 and children 1 and 2. Child 0 is not bound. Reordering
        /// children in the package breaks these casts.
        /// </summary>
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            status = GetControllerAt(0);
            titleLabel = (GTextField)GetChildAt(1);
            descNode = (TaskDescNode)GetChildAt(2);
        }

        /// <summary>
        /// Runs OnDestroy before base.Dispose, while the children still exist.
        /// </summary>
        public override void Dispose()
        {
            OnDestroy();

            base.Dispose();
        }

        /// <summary>
        /// Wires the list callbacks once, at construction. GList then asks the provider which
        /// resource each item uses, and the renderer fills that item.
        /// </summary>
        void Awake()
        {
            descNode.rewardList.itemProvider = ListItemProvider;
            descNode.rewardList.itemRenderer = ListItemRenderer;
        }

        void OnDestroy()
        {
        }

        /// <summary>
        /// Ignores the index, since the list holds at most one item. These two URLs are the ones
        /// BindAll registers to TaskInfoChipCellNode and TaskInfoCellNode, which keeps the casts in
        /// ListItemRenderer valid.
        /// </summary>
        string ListItemProvider(int index)
        {
            if (rewardData.ObjectConfig.Type == "weaponChip")
            {
                return "ui://yodau09lhwe2k";
            }
            else
            {
                return "ui://yodau09lhwe2h";
            }
        }

        /// <summary>
        /// Must branch on the same Type test as ListItemProvider. A mismatch would make the `as`
        /// casts yield null, and the next member access would throw.
        /// </summary>
        void ListItemRenderer(int index, GObject obj)
        {
            ObjectConfig rewardConfig = rewardData.ObjectConfig;

            if (rewardConfig.Type == "weaponChip")
            {
                TaskInfoChipCellNode cellNode = obj as TaskInfoChipCellNode;

                // A weapon-chip reward is drawn from the weapon's config, which is found by the
                // reward's Fid, rather than from an icon URL.
                WeaponConfig weaponConfig = DataHandler<WeaponDataHandler>.Instance.getWeaponConfig(rewardConfig.Fid);

                (cellNode.iconNode.chipNode as EducationUI.WeaponChipIconNode).Reload(weaponConfig);

                // Formats the count with an X prefix, so a count of 5 becomes "X" followed by
                // ObjectConvert's rendering of 5.
                cellNode.title = string.Format(@"X{0}", ObjectConvert.toMPString(rewardData.Count));
            }
            else
            {
                TaskInfoCellNode cellNode = obj as TaskInfoCellNode;
                cellNode.iconNode.url = rewardConfig.Url;

                cellNode.title = string.Format(@"X{0}", ObjectConvert.toMPString(rewardData.Count));
            }

        }

        /// <summary>
        /// Builds a localized prefix, then the task's description text.
        /// </summary>
        public string getDesc(TaskData taskData)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(Common.LocalizedStringForKey("事件内容: "));

            // Only adventure tasks that have at least one cost use the formatted form, because it
            // reads firstCost.
            if (taskData.config.type == "adventure" && taskData.config.costs.Count > 0)
            {
                var keyCount = taskData.config.firstCost.keyCount;
                var taskName = Common.LocalizedStringForKey(keyCount.ObjectConfig.Title);

                // The localized description is used as a format string with three arguments: {0}
                // is the first cost's count, {1} is the localized title of the cost object, and
                // {2} is the config count.
                sb.AppendFormat(Common.LocalizedStringForKey(taskData.config.getDesc()),
                    keyCount.Count, taskName, taskData.config.count);
            }
            else
            {
                // Other task types append getDesc without passing it through localization.
                sb.Append(taskData.config.getDesc());
            }

            return sb.ToString();
        }

        /// <summary>
        /// Fills the node from a task group. The node is hidden once the group has ended, but its
        /// fields are still filled.
        /// </summary>
        public void reload(TaskGroupData taskGroupData, TaskAdventureDialogueConfig dialogueConfig)
        {
            this.visible = !taskGroupData.hasEnd;

            titleLabel.text = Common.LocalizedStringForKey(dialogueConfig.Title);

            // With no current task, the description is cleared and the reward is dropped, which
            // empties the list below.
            if (taskGroupData.taskData == null)
            {
                descNode.descLabel.text = string.Empty;

                rewardData = null;
            }
            else
            {
                descNode.descLabel.text = getDesc(taskGroupData.taskData);

                descNode.rewardLabel.text = Common.LocalizedStringForKey("事件奖励: ");

                // Only the first reward of the task is shown.
                rewardData = taskGroupData.taskData.firstReward.keyCount;
            }

            // The numItems setting triggers the list callbacks, which read rewardData.
            // hadRewardStatus page 1 means a reward is present and page 0 means none.
            if (rewardData != null)
            {
                descNode.rewardList.numItems = 1;
                descNode.hadRewardStatus.selectedIndex = 1;
            }
            else
            {
                descNode.rewardList.numItems = 0;
                descNode.hadRewardStatus.selectedIndex = 0;
            }

        }

        /// <summary>
        /// Unlike getDesc, this uses the current adventure's Content as the format string for
        /// adventure tasks and appends progress.
        /// </summary>
        public string getTaskDesc(TaskData taskData, TaskAdventureConfig currentAdventure)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(Common.LocalizedStringForKey("事件内容: "));

            if (taskData.config.type == "adventure")
            {
                sb.AppendFormat(Common.LocalizedStringForKey(currentAdventure.Content),
                    taskData.config.count);
            }
            else
            {
                sb.AppendFormat(taskData.config.getDesc());
            }

            // Appends progress as current/total, so currentCount 3 of count 5 gives "(3/5)".
            sb.AppendFormat(string.Format(@"({0}/{1})", taskData.currentCount, taskData.config.count));

            return sb.ToString();
        }

        /// <summary>
        /// Fills the node from a single task and the current adventure. The reward label is always
        /// set, and visibility is left untouched.
        /// </summary>
        public void reload(TaskData taskData, TaskAdventureConfig currentAdventure, TaskAdventureDialogueConfig dialogueConfig)
        {
            titleLabel.text = Common.LocalizedStringForKey(dialogueConfig.Title);

            descNode.descLabel.text = getTaskDesc(taskData, currentAdventure);

            descNode.rewardLabel.text = Common.LocalizedStringForKey("事件奖励: ");

            rewardData = taskData.firstReward.keyCount;

            if (rewardData != null)
            {
                descNode.rewardList.numItems = 1;

                descNode.hadRewardStatus.selectedIndex = 1;
            }
            else
            {
                descNode.rewardList.numItems = 0;
                descNode.hadRewardStatus.selectedIndex = 0;
            }
        }

        /// <summary>
        /// Fills the node from a dialogue step. The reward comes from the dialogue's own rewards or
        /// from its UI data.
        /// </summary>
        public void reload(TaskAdventureDialogueContentData dialogueData)
        {
            this.dialogueData = dialogueData;


            titleLabel.text = Common.LocalizedStringForKey(dialogueData.title);

            // Cleared first, so an "over" result that has neither an input nor a total reward ends
            // with an empty list.
            rewardData = null;
            // For an "over" result, inputReward takes priority over totalReward, and the reward
            // label text follows whichever one was chosen.
            if (this.dialogueData.result == "over")
            {
                if (this.dialogueData.inputReward != null)
                {
                    rewardData = this.dialogueData.inputReward;
                    descNode.rewardLabel.text = Common.LocalizedStringForKey("获得奖励: ");
                }
                else if (this.dialogueData.totalReward != null)
                {
                    rewardData = this.dialogueData.totalReward;
                    descNode.rewardLabel.text = Common.LocalizedStringForKey("事件奖励: ");
                }
            }
            else
            {
                descNode.rewardLabel.text = Common.LocalizedStringForKey("获得奖励: ");

                // For any other result, the reward is worked out from the dialogue's UI data and
                // config.
                ObjectKeyCount objectKeyCount = this.dialogueData.uiData.getRewardObjectKeyCount(this.dialogueData.config);
                rewardData = objectKeyCount;
            }

            // This runs after both branches. Whenever inputReward, or otherwise totalReward, is
            // non-null, it replaces the reward chosen above, including the one from UI data. The
            // label text set above stays as it was.
            if (this.dialogueData.inputReward != null)
            {
                rewardData = this.dialogueData.inputReward;
            }
            else if (this.dialogueData.totalReward != null)
            {
                rewardData = this.dialogueData.totalReward;
            }

            if (rewardData != null)
            {
                descNode.rewardList.numItems = 1;
                descNode.hadRewardStatus.selectedIndex = 1;
            }
            else
            {
                descNode.rewardList.numItems = 0;
                descNode.hadRewardStatus.selectedIndex = 0;
            }

            // The description is set last, from the dialogue's own getDesc, passed through
            // localization.
            descNode.descLabel.text = Common.LocalizedStringForKey(dialogueData.getDesc());
        }
    }


    /// <summary>
    /// One row in the task list. It shows a category's name, description and lock state, and its go
    /// button opens the matching adventure window.
    /// </summary>
    public class TaskCellNode : GComponent
    {
        public Controller status;
        public GImage bg;
        public GTextField titleLabel;
        public GTextField descLabel;
        public TaskGoButton goBtn;

        public const string URL = "ui://yodau09ldb4g9";

        public static TaskCellNode CreateInstance()
        {
            return (TaskCellNode)UIPackage.CreateObject("TaskAdventureUI", "TaskCellNode");
        }

        /// <summary>
        /// Binds controller 0 and children 0 to 3 by position in the package layout.
        /// </summary>
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            status = GetControllerAt(0);
            bg = (GImage)GetChildAt(0);
            titleLabel = (GTextField)GetChildAt(1);
            descLabel = (GTextField)GetChildAt(2);
            goBtn = (TaskGoButton)GetChildAt(3);
        }

        /// <summary>
        /// Base construction runs ConstructFromXML first, so goBtn exists when Awake adds the click
        /// handler.
        /// </summary>
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            Awake();
        }

        public override void Dispose()
        {
            OnDestroy();

            base.Dispose();
        }

        /// <summary>
        /// Both are set only by reload. OnDestroy uses a null categoryData to mean that reload
        /// never ran.
        /// </summary>
        public TaskCategoryData categoryData { get; private set; }
        public EducationData educationData { get; private set; }

        void Awake()
        {
            goBtn.onClick.Add(goBtnEvent);
        }

        /// <summary>
        /// Can be called again on a reused row. Each handler is removed before it is added, so
        /// repeated reloads keep exactly one subscription per event. Called twice, the row still
        /// redraws once per event.
        /// </summary>
        public void reload(TaskCategoryData data, EducationData educationData)
        {
            this.categoryData = data;
            this.educationData = educationData;

            this.educationData.refershTaskEvent -= EducationData_RefershTaskEvent;
            this.educationData.refershTaskEvent += EducationData_RefershTaskEvent;

            this.educationData.beginTaskEvent -= EducationData_BeginTaskEvent;
            this.educationData.beginTaskEvent += EducationData_BeginTaskEvent;

            this.educationData.updateTaskEvent -= EducationData_UpdateTaskEvent;
            this.educationData.updateTaskEvent += EducationData_UpdateTaskEvent;

            this.educationData.endTaskEvent -= EducationData_EndTaskEvent;
            this.educationData.endTaskEvent += EducationData_EndTaskEvent;

            categoryData.refreshTimeObject.updateTrueEvent -= RefreshTimeObject_UpdateTrueEvent;
            categoryData.refreshTimeObject.updateTrueEvent += RefreshTimeObject_UpdateTrueEvent;

            // Draws the row before the NTP handlers are attached, so the first paint does not wait
            // for a time sync.
            reloadStatus();

            NTPManger.Instance.synchronizeStartEvent -= NTPTimeSynchronizeStartEvent;
            NTPManger.Instance.synchronizeSuccEvent -= NTPTimeSynchronizeSuccEvent;
            NTPManger.Instance.synchronizeFailEvent -= NTPTimeSynchronizeFailEvent;

            NTPManger.Instance.synchronizeStartEvent += NTPTimeSynchronizeStartEvent;
            NTPManger.Instance.synchronizeSuccEvent += NTPTimeSynchronizeSuccEvent;
            NTPManger.Instance.synchronizeFailEvent += NTPTimeSynchronizeFailEvent;
        }

        void OnDestroy()
        {
            // Only reload sets categoryData, and it subscribes at the same time. A null therefore
            // means there is nothing to detach.
            if (categoryData == null)
            {
                return;
            }

            // Detached before categoryData is cleared, because the handler is reached through it.
            categoryData.refreshTimeObject.updateTrueEvent -= RefreshTimeObject_UpdateTrueEvent;

            categoryData = null;

            if (educationData != null)
            {
                educationData.refershTaskEvent -= EducationData_RefershTaskEvent;
                educationData.beginTaskEvent -= EducationData_BeginTaskEvent;
                educationData.updateTaskEvent -= EducationData_UpdateTaskEvent;
                educationData.endTaskEvent -= EducationData_EndTaskEvent;
            }

            NTPManger.Instance.synchronizeStartEvent -= NTPTimeSynchronizeStartEvent;
            NTPManger.Instance.synchronizeSuccEvent -= NTPTimeSynchronizeSuccEvent;
            NTPManger.Instance.synchronizeFailEvent -= NTPTimeSynchronizeFailEvent;
        }

        private void EducationData_RefershTaskEvent(TaskCategoryData taskCategoryData)
        {
            reloadStatus();
        }

        private void EducationData_BeginTaskEvent(TaskData taskData)
        {
            reloadStatus();
        }

        private void EducationData_UpdateTaskEvent(TaskData taskData)
        {
            reloadStatus();
        }

        private void EducationData_EndTaskEvent(TaskData taskData)
        {
            reloadStatus();
        }

        /// <summary>
        /// Redraws the whole row from categoryData. Every event handler here ends up calling it.
        /// </summary>
        void reloadStatus()
        {
            titleLabel.text = Common.LocalizedStringForKey(categoryData.name);
            descLabel.text = Common.LocalizedStringForKey(categoryData.desc);

            // Category status 1 or 2 selects page 0. Any other value selects page 1, which
            // goBtnEvent treats as locked.
            this.status.selectedIndex = (categoryData.status == 1 || categoryData.status == 2) ? 0 : 1;


            // Reset first, so a category with no started group shows no remaining count and the
            // default button page.
            goBtn.remainLabel.text = string.Empty;
            goBtn.status.selectedIndex = 0;
            if (categoryData.beginTaskGroupData != null)
            {
                goBtn.text = Common.LocalizedStringForKey(categoryData.beginTaskGroupData.config.name);
                
                // Page 1 is used while the started group has a reward to claim.
                goBtn.status.selectedIndex = categoryData.beginTaskGroupData.canClaim ? 1 : 0;

                // The remaining-count text appears only when the count is positive, for example
                // "…3…" from the localized format when remainCount is 3.
                if (categoryData.remainCount > 0)
                {
                    goBtn.remainLabel.text = string.Format(Common.LocalizedStringForKey("剩余{0}次"),
                        categoryData.remainCount);
                }
            }
        }

        /// <summary>
        /// Chooses a window from the row's state and the number of task groups in the category.
        /// </summary>
        void goBtnEvent()
        {
            // While locked on page 1, only the category's tips are shown, and nothing else runs.
            if (status.selectedIndex == 1)
            {
                CommonUI.SimpleAlertWindow window = new CommonUI.SimpleAlertWindow(
                    Common.LocalizedStringForKey("提示"),
                    categoryData.tips,
                    SimpleAlertWindowType.OnlyOkBtn, delegate ()
                    {
                    }, null, null);
                SingletonData<PopupManager>.Instance.ShowWindow(window);

                return;
            }


            var taskGroups = categoryData.taskGroupData.taskGroupArray;

            // A category with exactly one group opens the adventure window for that group's task
            // and starts the task at once. Any other count, including zero, takes the branch
            // below.
            if (taskGroups.Length == 1)
            {
                TaskGroupData taskGroupData = taskGroups[0];

                TaskAdventureWindow window
                    = new TaskAdventureWindow(
                        educationData.createTaskAdventureUIData(categoryData, taskGroupData.taskData));

                SingletonData<PopupManager>.Instance.ShowWindow(window);

                // beginTask runs after the window is shown. It is likely to raise beginTaskEvent,
                // which in turn calls reloadStatus on this row.
                educationData.beginTask(categoryData, taskGroupData);
            }
            else
            {

                // With several groups, an already started group opens its adventure window
                // directly. Otherwise the player chooses a group first.
                TaskGroupData crrentTaskGroupData = categoryData.beginTaskGroupData;

                if (crrentTaskGroupData != null)
                {
                    CliffAdventureWindow window
                        = new CliffAdventureWindow(categoryData, crrentTaskGroupData);

                    SingletonData<PopupManager>.Instance.ShowWindow(window);
                }
                else
                {
                    SelectTaskAdventureWindow window
                        = new SelectTaskAdventureWindow(categoryData);

                    SingletonData<PopupManager>.Instance.ShowWindow(window);
                }

            }
        }

        void RefreshTimeObject_UpdateTrueEvent()
        {
            reloadStatus();
        }


        void NTPTimeSynchronizeStartEvent()
        {

        }

        /// <summary>
        /// A successful time sync redraws the row, the same way a refresh-time tick does.
        /// </summary>
        void NTPTimeSynchronizeSuccEvent()
        {
            RefreshTimeObject_UpdateTrueEvent();
        }

        void NTPTimeSynchronizeFailEvent()
        {
            // A failed sync sets page 0, which goBtnEvent treats as unlocked, until the next
            // reloadStatus recomputes the page.
            status.selectedIndex = 0;
        }
    }


    /// <summary>
    /// Outer frame around the task list. It binds two close buttons and the main TaskNode by
    /// position.
    /// </summary>
    public class TaskAdapterNode : GComponent
    {
        public GButton fullScreenCloseButton;
        public TaskNode mainNode;
        public GButton closeButton;

        public const string URL = "ui://yodau09ldb4g8";

        public static TaskAdapterNode CreateInstance()
        {
            return (TaskAdapterNode)UIPackage.CreateObject("TaskAdventureUI", "TaskAdapterNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            fullScreenCloseButton = (GButton)GetChildAt(0);
            mainNode = (TaskNode)GetChildAt(1);
            closeButton = (GButton)GetChildAt(2);
        }
    }

    /// <summary>
    /// Wraps the adventure panel and a give-up button, bound at children 0 and 1.
    /// </summary>
    public class TaskAdventureAdapterNode : GComponent
    {
        public TaskAdventureNode mainNode;
        public GButton giveupButton;

        public const string URL = "ui://yodau09lpqsc0";

        public static TaskAdventureAdapterNode CreateInstance()
        {
            return (TaskAdventureAdapterNode)UIPackage.CreateObject("TaskAdventureUI", "TaskAdventureAdapterNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            mainNode = (TaskAdventureNode)GetChildAt(0);
            giveupButton = (GButton)GetChildAt(1);
        }
    }

    public class TaskAdventureDescNode : GComponent
    {
        public GRichTextField descLabel;

        public const string URL = "ui://yodau09lpqsc7";

        public static TaskAdventureDescNode CreateInstance()
        {
            return (TaskAdventureDescNode)UIPackage.CreateObject("TaskAdventureUI", "TaskAdventureDescNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            descLabel = (GRichTextField)GetChildAt(0);
        }
    }

    public class TaskAdventureMainNode : GComponent
    {
        public TaskAdventureAdapterNode adapterNode;

        public const string URL = "ui://yodau09lpqsc5";

        public static TaskAdventureMainNode CreateInstance()
        {
            return (TaskAdventureMainNode)UIPackage.CreateObject("TaskAdventureUI", "TaskAdventureMainNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            adapterNode = (TaskAdventureAdapterNode)GetChildAt(0);
        }
    }

    /// <summary>
    /// Adventure panel with two controllers and seven children, all bound by position. Every index
    /// must match the package layout.
    /// </summary>
    public class TaskAdventureNode : GComponent
    {
        public Controller status;
        public Controller costStatus;
        public GTextField titleLabel;
        public TaskAdventureDescNode descNode;
        public GList list;
        public GButton btn1;
        public GButton btn2;
        public GButton btn4;
        public TaskCostBtn costBtn;

        public const string URL = "ui://yodau09lpqsc1";

        public static TaskAdventureNode CreateInstance()
        {
            return (TaskAdventureNode)UIPackage.CreateObject("TaskAdventureUI", "TaskAdventureNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            status = GetControllerAt(0);
            costStatus = GetControllerAt(1);
            titleLabel = (GTextField)GetChildAt(2);
            descNode = (TaskAdventureDescNode)GetChildAt(3);
            list = (GList)GetChildAt(4);
            btn1 = (GButton)GetChildAt(5);
            btn2 = (GButton)GetChildAt(6);
            btn4 = (GButton)GetChildAt(7);
            costBtn = (TaskCostBtn)GetChildAt(8);
        }
    }


    public class TaskAdventureUIBinder
    {
        /// <summary>
        /// Must run before any of these components is created from the package. Otherwise plain
        /// FairyGUI objects are built, and the casts in CreateInstance and ConstructFromXML fail.
        /// The literal URLs include the two that ListItemProvider returns.
        /// </summary>
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(TaskAdapterNode.URL, typeof(TaskAdapterNode));
            UIObjectFactory.SetPackageItemExtension(TaskCellNode.URL, typeof(TaskCellNode));
            UIObjectFactory.SetPackageItemExtension("ui://yodau09ldb4ga", typeof(TaskMainNode));
            UIObjectFactory.SetPackageItemExtension("ui://yodau09ldb4gb", typeof(TaskNode));
            UIObjectFactory.SetPackageItemExtension(TaskDescNode.URL, typeof(TaskDescNode));
            UIObjectFactory.SetPackageItemExtension(TaskCostBtn.URL, typeof(TaskCostBtn));
            UIObjectFactory.SetPackageItemExtension("ui://yodau09lhwe2h", typeof(TaskInfoCellNode));
            UIObjectFactory.SetPackageItemExtension("ui://yodau09lhwe2j", typeof(TaskRewardChipNode));
            UIObjectFactory.SetPackageItemExtension("ui://yodau09lhwe2k", typeof(TaskInfoChipCellNode));
            UIObjectFactory.SetPackageItemExtension(TaskGoButton.URL, typeof(TaskGoButton));
            UIObjectFactory.SetPackageItemExtension(TaskAdventureAdapterNode.URL, typeof(TaskAdventureAdapterNode));
            UIObjectFactory.SetPackageItemExtension(TaskAdventureNode.URL, typeof(TaskAdventureNode));
            UIObjectFactory.SetPackageItemExtension(TaskAdventureMainNode.URL, typeof(TaskAdventureMainNode));
            UIObjectFactory.SetPackageItemExtension(TaskAdventureGetNode.URL, typeof(TaskAdventureGetNode));
            UIObjectFactory.SetPackageItemExtension(TaskAdventureDescNode.URL, typeof(TaskAdventureDescNode));
        }
    }

    public class TaskCostBtn : GButton
    {
        public GTextField countLabel;

        public const string URL = "ui://yodau09lh8x8g";

        public static TaskCostBtn CreateInstance()
        {
            return (TaskCostBtn)UIPackage.CreateObject("TaskAdventureUI", "TaskCostBtn");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Only child 3 is bound, as the count label; the lower indices are not bound.
            countLabel = (GTextField)GetChildAt(3);
        }
    }

    /// <summary>
    /// Description block reused by TaskAdventureGetNode. Controller hadRewardStatus switches
    /// between the layout with a reward and the one without.
    /// </summary>
    public class TaskDescNode : GComponent
    {
        public Controller hadRewardStatus;
        public GTextField descLabel;
        public GTextField rewardLabel;
        public GList rewardList;

        public const string URL = "ui://yodau09ldb4gd";

        public static TaskDescNode CreateInstance()
        {
            return (TaskDescNode)UIPackage.CreateObject("TaskAdventureUI", "TaskDescNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            hadRewardStatus = GetControllerAt(0);
            descLabel = (GTextField)GetChildAt(0);
            rewardLabel = (GTextField)GetChildAt(1);
            rewardList = (GList)GetChildAt(2);
        }
    }

    public class TaskGoButton : GButton
    {
        public Controller status;
        public GTextField remainLabel;

        public const string URL = "ui://yodau09lijhlf";

        public static TaskGoButton CreateInstance()
        {
            return (TaskGoButton)UIPackage.CreateObject("TaskAdventureUI", "TaskGoButton");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            status = GetControllerAt(0);
            // Child 2 holds the remaining-count text that TaskCellNode fills in.
            remainLabel = (GTextField)GetChildAt(2);
        }
    }
}

/*
 * Shows hero level, best result and the current battle task, cycling a task banner through show
 * and hide transitions on a timer. reload subscribes to the EducationData task events. Refresh,
 * begin and end events rebuild the view, and update events rewrite the progress text and play the
 * show or complete transition. OnUpdate advances the timer each frame: while a task exists, the
 * state steps None→Show→Hide→Show every 3 seconds. Complete instead waits 1.5 seconds, then hides
 * once and stops the cycle. Clicking the task button or the best node opens the task window only
 * while a task is shown.
 */
using FairyGUI;
using UnityEngine;
using DG.Tweening;

namespace EducationUI
{
    public class GameInfoStatusNode : GComponent
    {
        public const string URL = "ui://i5c3g3lsicxjtadj89";

        /// <summary>
        /// Seconds the current state lasts before updateNode steps it: 3 for show and hide, 1.5
        /// after completion.
        /// </summary>
        private float _delay = 3;
        
        /// <summary>
        /// While false, the timer does not run and clicks do not open the task window.
        /// </summary>
        private bool _hadTask;

        private float _curDelay;

        /// <summary>
        /// Once set, progress updates are ignored until reloadView finds a new task.
        /// </summary>
        private bool _isComplete;

        public Controller stageStatus;
        public StageInfoStatusNode stageInfoStatusNode;
        public HeroLevelNode levelNode;
        public BestNode bestNode;
        public TaskInfoWithBattleNode taskBtn;
        public TaskInfoWithBattleNode1 taskCompleteNode;
        public Transition missionShowAni;
        public Transition missionHideAni;
        public Transition missionCompleteAni;

        public EducationData educationData{get;private set;}
        public TaskData taskData { get; private set; }

        private TaskAniStatus _taskAniStatus;

        /// <summary>
        /// Each setter branch resets the timer, picks the delay and plays the matching transition.
        /// Setting None plays nothing and leaves _curDelay and _delay as they were.
        /// </summary>
        private TaskAniStatus taskAniStatus
        {
            get { return _taskAniStatus; }
            set
            {
                _taskAniStatus = value;
                if (_taskAniStatus == TaskAniStatus.Show)
                {
                    this._curDelay = 0;
                    this._delay = 3;

                    this.missionShowAni.Play();
                }
                else if (_taskAniStatus == TaskAniStatus.Hide)
                {
                    this._curDelay = 0;
                    this._delay = 3;
                    this.missionHideAni.Play();
                }
                else if (_taskAniStatus == TaskAniStatus.Complete)
                {
                    this._curDelay = 0;
                    this._delay = 1.5f;
                    this.missionCompleteAni.Play();
                }
            }
        }
        #region 系统函数

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            stageStatus = GetControllerAt(0);
            stageInfoStatusNode = (StageInfoStatusNode)GetChildAt(0);
            levelNode = (HeroLevelNode)GetChildAt(1);
            bestNode = (BestNode)GetChildAt(2);
            taskBtn = (TaskInfoWithBattleNode)GetChildAt(3);
            taskCompleteNode = (TaskInfoWithBattleNode1)GetChildAt(4);
            missionShowAni = GetTransitionAt(0);
            missionHideAni = GetTransitionAt(1);
            missionCompleteAni = GetTransitionAt(2);
        }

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

        private void Awake()
        {
            this.taskBtn.onClick.Add(taskBtnEvent);
            this.bestNode.onClick.Add(taskBtnEvent);
        }

        private void OnDestroy()
        {
            this.bestNode.onClick.Remove(taskBtnEvent);
            this.taskBtn.onClick.Remove(taskBtnEvent);
            if (this.educationData != null)
            {
                this.educationData.refershTaskEvent -= refershTaskEvent;
                this.educationData.beginTaskEvent -= beginTaskEvent;
                this.educationData.endTaskEvent -= endTaskEvent;
                this.educationData.updateTaskEvent -= updateTaskEvent;
            }

            this.educationData = null;
        }

        

        #endregion

        public void reload(EducationData educationData)
        {
            this.educationData = educationData;
            // Removing each handler before adding it keeps one subscription per event when reload
            // is called again with the same data.
            this.educationData.refershTaskEvent -= refershTaskEvent;
            this.educationData.refershTaskEvent += refershTaskEvent;
            this.educationData.beginTaskEvent -= beginTaskEvent;
            this.educationData.beginTaskEvent += beginTaskEvent;
            this.educationData.endTaskEvent -= endTaskEvent;
            this.educationData.endTaskEvent += endTaskEvent;
            this.educationData.updateTaskEvent -= updateTaskEvent;
            this.educationData.updateTaskEvent += updateTaskEvent;

            this.levelNode.Reload(this.educationData.heroData);
            reloadView();

        }

        private void reloadView()
        {
            // The task text is the description with the progress appended: a description "Defeat
            // enemies" with 3 of 10 done gives "Defeat enemies(3/10)". The completion label gets
            // the description alone.
            this._hadTask = this.educationData.hasUnCompleteBattleTask;
            if (_hadTask)
            {
                _isComplete = false;
                this.taskData = this.educationData.battleTaskData;
                var text = this.taskData.config.getDesc();
                this.taskBtn.titleLabel.text = string.Format(text + "({0}/{1})", this.taskData.currentCount,
                    this.taskData.config.count);
                this.taskCompleteNode.titleLabel.text = text; 
            }
            else
            {
                this.taskData = null;
                _isComplete = true;
            }

            // Returning to None means the banner first shows only after a full delay in
            // updateNode.
            this.taskAniStatus = TaskAniStatus.None;
        }

        private void refershTaskEvent(TaskCategoryData categoryData)
        {
            reloadView();
        }

        private void beginTaskEvent(TaskData taskData)
        {
            reloadView();
        }

        private void endTaskEvent(TaskData taskData)
        {
             reloadView();
        }

        private void updateTaskEvent(TaskData taskData)
        {
           // Only updates for the task this view loaded are handled; other tasks are compared by
           // reference and skipped.
           if(this.taskData != taskData) return;

            if (_isComplete) return;

           var text = taskData.config.getDesc();
           this.taskBtn.titleLabel.text = string.Format(text + "({0}/{1})", taskData.currentCount, taskData.config.count);

           // Completion is asked of the EducationData, not read from the task passed to this
           // handler.
           if (educationData.isTaskComplete())
           {
               _isComplete = true;
               this.taskAniStatus = TaskAniStatus.Complete;
           }
           else
           {
               this.taskAniStatus = TaskAniStatus.Show;
           }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            updateNode(Time.deltaTime);
        }

        /// <summary>
        /// With a task, None waits 3 seconds and becomes Show, 3 seconds later Hide, then Show
        /// again, and so on. After Complete, 1.5 seconds later _hadTask is cleared and Hide plays,
        /// so the timer stops until reloadView finds a task.
        /// </summary>
        private void updateNode(float dt)
        {
            if (!_hadTask) return;

            _curDelay += dt;
            if (_curDelay < _delay) return;

            this._curDelay = 0;

            if (_taskAniStatus == TaskAniStatus.None)
            {
                this.taskAniStatus = TaskAniStatus.Show;
            }
            else if(_taskAniStatus == TaskAniStatus.Show)
            {
                this.taskAniStatus = TaskAniStatus.Hide;
            }
            else if (_taskAniStatus == TaskAniStatus.Hide)
            {
                this.taskAniStatus = TaskAniStatus.Show;
            }
            else if (_taskAniStatus == TaskAniStatus.Complete)
            {
                this._hadTask = false;
                this.taskAniStatus = TaskAniStatus.Hide;
            }
        }

        private void taskBtnEvent()
        {
            if (!_hadTask) return;
            // The window gets the current battle task from EducationData and is shown through the
            // PopupManager singleton.
            var popupWindow = new TaskBattleWindow(educationData.battleTaskData);
            SingletonData<PopupManager>.Instance.ShowWindow(popupWindow);
        }

        public static GameInfoStatusNode CreateInstance()
        {
            return (GameInfoStatusNode) UIPackage.CreateObject("EducationUI", "GameInfoStatusNode");
        }
    }
}

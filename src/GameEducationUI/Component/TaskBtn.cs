/*
 * Button that opens the task window. It stays visible only while the "task" system is unlocked and
 * shows a new-item marker when the task data has a red point. reloadData subscribes to five
 * educationData events: an unlock of "task" reruns the visibility check, the other four refresh
 * the marker, and Dispose unsubscribes all of them.
 */
using FairyGUI.Utils;
using FairyGUI;

namespace GameEducationUI
{
	public class TaskBtn : GButton
	{
		public Controller hasNew;
		public GImage newIcon;
		public GTextField timeLabel;
		public const string URL = "ui://8z69s5wtu90ud8t";

		public EducationData educationData { get; private set; }

		public static TaskBtn CreateInstance()
		{
			return (TaskBtn)UIPackage.CreateObject("GameEducationUI", "TaskBtn");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			hasNew = GetControllerAt(0);
			newIcon = (GImage)GetChildAt(1);
			timeLabel = (GTextField)GetChildAt(3);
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

		void Awake()
		{
			this.onClick.Add(btnEvent);
		}

		void OnDestroy()
		{
			if (educationData != null)
			{
				educationData.unlockSystemEvent -= EducationData_UnlockSystemEvent;
				educationData.refershTaskEvent -= EducationData_RefershTaskEvent;
				educationData.viewTaskEvent -= EducationData_ViewTaskEvent;
				educationData.updateTaskEvent -= EducationData_UpdateTaskEvent;
				educationData.endTaskEvent -= EducationData_EndTaskEvent;
			}
			educationData = null;
		}

		public void reloadData(EducationData educationData)
		{
			this.educationData = educationData;

			this.educationData.unlockSystemEvent += EducationData_UnlockSystemEvent;
			this.educationData.refershTaskEvent += EducationData_RefershTaskEvent;
			this.educationData.viewTaskEvent += EducationData_ViewTaskEvent;
			this.educationData.updateTaskEvent += EducationData_UpdateTaskEvent;
			this.educationData.endTaskEvent += EducationData_EndTaskEvent;
			reloadView();
		}

		void EducationData_RefershTaskEvent(TaskCategoryData taskCategoryData)
		{
			reloadRedPoint();
		}

		void EducationData_UnlockSystemEvent(string module, UnlockSystemData data)
		{
			// Only an unlock of the "task" module reruns the visibility check; other modules are
			// ignored.
			if (module == "task" && data.IsUnlocked)
			{reloadView();}
		}

		void EducationData_ViewTaskEvent()
		{
			reloadRedPoint();
		}

		void EducationData_UpdateTaskEvent(TaskData taskData)
		{
			reloadRedPoint();
		}

		void EducationData_EndTaskEvent(TaskData taskData)
		{
			reloadRedPoint();
		}

		void reloadView()
		{
			visible = DataHandler<UnlockSystemDataHandler>.Instance.isSystemUnlocked("task");
			// The time label is hidden on every view reload.
			timeLabel.visible = false;
			reloadRedPoint();
		}

		void reloadRedPoint()
		{
			// A hidden button leaves its marker unchanged until reloadView makes it visible again.
			if (visible == false)
			{
				return;
			}
			// Controller index 1 shows the new-item marker and index 0 hides it.
			hasNew.selectedIndex = educationData.taskDataRoot.hasRedPoint ? 1 : 0;
		}

		void btnEvent()
		{
			// Tasks are marked as viewed before the window opens.
			educationData.viewTask();
			TaskWindow window = new TaskWindow();
			PopupManager.Instance.ShowWindow(window);
		}
	}
}

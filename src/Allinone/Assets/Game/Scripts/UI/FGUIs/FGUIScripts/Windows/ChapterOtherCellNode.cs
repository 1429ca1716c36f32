/*
 * Shows the endless-mode entry cell: its title, the chapter that unlocks it, the weekly best level
 * and the live energy count on the go button. Reload subscribes to the energy data's count-change
 * event, and Dispose removes that subscription through OnDestroy. Go clicks pass to the stored
 * ChapterNode, and the info button opens a GetRewardEndlessWindow.
 */
namespace GameEducationUI {
	using FairyGUI;
	using FairyGUI.Utils;
	using UnityEngine;
	
	public class ChapterOtherCellNode : GComponent
	{
		public EducationData educationData { get; private set; }

		public int index;
		public ChapterNode chapterNode { get; private set; }

		public Controller page;
		public GImage bg;
		public ChapterGoBtn goBtn;
		public GTextField lockLabel;
		public GTextField titleLabel;
		public GTextField titleLabel1;
		public GTextField maxLabel;
		public GButton infoBtn;
		public GTextField timeErrorLabel;
		public const string URL = "ui://8z69s5wt9ud0d39";
		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			this.Awake();
		}

		public override void Dispose()
		{
			this.OnDestroy();
			base.Dispose();
		}

		private void Awake()
		{
			this.infoBtn.onClick.Add(this.infoBtnEvent);//infoBtn
			this.goBtn.onClick.Add(this.goBtnEvent);//goBtn
		}
		private void OnDestroy()
		{
			// educationData is null until Reload runs, so disposing an unloaded cell has nothing
			// to unsubscribe.
			if (this.educationData != null)
			{
				// Unsubscribing stops the energy data from calling into a disposed cell. Clearing
				// educationData also makes any later onChangeCountEvent call do nothing.
				this.educationData.endlessDataRoot.energyData.onChangeCountEvent -= this.onChangeCountEvent;
				this.educationData = null;
			}
		}
		private void goBtnEvent()
		{
			if (this.chapterNode != null)
			{
				this.chapterNode.itemClickEvent(this);
			}
		}

		public void Reload(EducationData educationData, ChapterNode chapterNode)
		{
			this.chapterNode = chapterNode;
			this.educationData = educationData;
			// Removing the handler before adding it keeps repeated Reload calls from attaching it
			// more than once.
			this.educationData.endlessDataRoot.energyData.onChangeCountEvent -= this.onChangeCountEvent;
			this.educationData.endlessDataRoot.energyData.onChangeCountEvent += this.onChangeCountEvent;
			this.titleLabel.text = Common.LocalizedStringForKey("武林大会", true);
			this.titleLabel1.text = Common.LocalizedStringForKey("(无尽模式)", true);
			// The unlock hint is built whether or not endless mode is unlocked.
			int unlockChapterId = this.educationData.endlessConfigRoot.unlockChapterId;
			var chapterTitle = Common.LocalizedStringForKey(ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig("chapter", unlockChapterId).Title, true);
			this.lockLabel.text = string.Format(Common.LocalizedStringForKey("通过第{0}章解锁", true), chapterTitle);
			this.maxLabel.text = string.Format(Common.LocalizedStringForKey("本周最佳:{0}关", true), this.educationData.endlessLevel);
			this.goBtn.countLabel.text = this.educationData.endlessDataRoot.energyData.process;
			this.goBtn.status.selectedPage = "endless";
			// Only two pages are used here, "current" or "locked", depending on endlessUnlocked.
			this.page.selectedPage = this.educationData.endlessUnlocked ? "current" : "locked";
			if (this.educationData.endlessUnlocked)
			{
				// Each Reload of an unlocked cell calls the unlock-statistics save again.
				DataHandler<UnlockSystemDataHandler>.Instance.SaveUnlockSystemByStatistics("武林大会系统", 6);
			}
		}

		private void onChangeCountEvent()
		{
			// This guard covers a call that arrives after OnDestroy has cleared educationData.
			if (this.educationData != null)
			{
				this.goBtn.countLabel.text = this.educationData.endlessDataRoot.energyData.process;
			}
		}

		private void infoBtnEvent(EventContext context)
		{
			// Stopping propagation keeps the info tap from reaching the cell's ancestors before
			// the reward window opens.
			context.StopPropagation();
			var window = new GetRewardEndlessWindow(null);
			SingletonData<PopupManager>.Instance.ShowWindow(window);
		}

		public static ChapterOtherCellNode CreateInstance()
		{
			return (ChapterOtherCellNode)UIPackage.CreateObject("GameEducationUI", "ChapterOtherCellNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// From index 7 onward the child indices are shifted by one compared with
			// ChapterCellNode, because maxLabel sits at 7 here.
			this.page = this.GetControllerAt(0);
			this.bg = (GImage)this.GetChildAt(0);
			this.goBtn = (ChapterGoBtn)this.GetChildAt(1);
			this.lockLabel = (GTextField)this.GetChildAt(4);
			this.titleLabel = (GTextField)this.GetChildAt(5);
			this.titleLabel1 = (GTextField)this.GetChildAt(6);
			this.maxLabel = (GTextField)this.GetChildAt(7);
			this.infoBtn = (GButton)this.GetChildAt(8);
			this.timeErrorLabel = (GTextField)this.GetChildAt(9);
		}
	}
}

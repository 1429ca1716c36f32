/*
 * Shows one chapter as a FairyGUI cell and picks its locked, current or passed page by comparing
 * the player's chapter progress with the chapter config. ConstructFromXML binds child fields by
 * index, and ConstructFromResource then calls Awake to attach click handlers. Reload must run
 * before the go button does anything, because it stores the ChapterNode that receives go clicks.
 * The info button opens a ChapterInfoWindow for the stored config.
 */
namespace GameEducationUI {
	using FairyGUI;
	using FairyGUI.Utils;
	using UnityEngine;
	
	public class ChapterCellNode : GComponent
	{
		public ChapterConfig chapterConfig { get; private set; }
		public ChapterDataRoot chapterDataRoot { get; private set; }

		public int index;
		public ChapterNode chapterNode { get; private set; }

		public Controller page;
		public GImage bg;
		public ChapterGoBtn goBtn;
		public GTextField lockLabel;
		public GTextField titleLabel;
		public GTextField titleLabel1;
		public GButton infoBtn;
		public GTextField timeErrorLabel;
		public const string URL = "ui://8z69s5wttplsr";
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
		private void goBtnEvent()
		{
			// chapterNode stays null until Reload runs, so go clicks made before then are ignored.
			if (this.chapterNode != null)
			{
				this.chapterNode.itemClickEvent(this);
			}
		}
		private void OnDestroy()
		{
		}
		public void Reload(ChapterConfig chapterConfig, ChapterDataRoot chapterDataRoot, ChapterNode chapterNode)
		{
			this.chapterNode = chapterNode;
			this.chapterConfig = chapterConfig;
			this.chapterDataRoot = chapterDataRoot;
			// A chapter is locked when the player's current chapter id is lower than this one, or
			// when it is marked coming soon. For example, with chapterId 3 and config id 5 the
			// cell is locked. With ids equal it shows "current", and with chapterId 6 it shows
			// "passed".
			if (this.chapterDataRoot.chapterId < this.chapterConfig.id || this.chapterConfig.comingSoon)
			{
				// The previous chapter's id supplies the title used in the unlock hint. The lookup
				// runs even for coming-soon chapters, where that title is not shown.
				var configPrevious = this.chapterConfig.id - 1;
				var objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig("chapter", configPrevious);
				this.page.selectedPage = "locked";
				if (this.chapterConfig.comingSoon)
				{
					this.lockLabel.text = Common.LocalizedStringForKey("敬请期待", true);
				}
				else
				{
					this.lockLabel.text = string.Format(Common.LocalizedStringForKey("通过{0}节解锁", true), Common.LocalizedStringForKey(objectConfig.Title, true));
				}
			}
			else if (this.chapterDataRoot.chapterId == this.chapterConfig.id)
			{
				this.page.selectedPage = "current";
			}
			else
			{
				this.page.selectedPage = "passed";
			}

			var config = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig("chapter", this.chapterConfig.id);

			this.titleLabel.text = Common.LocalizedStringForKey(config.Title, true);
			var list = this.chapterConfig.getStageConfigs();
			// On the locked page titleLabel1 is not assigned, so it keeps whatever text it already
			// had.
			if (this.page.selectedPage == "passed")
			{
				this.titleLabel1.text = string.Format(Common.LocalizedStringForKey("章节进度 {0}/{1}", true), list.Count, list.Count);
			}
			else if (this.page.selectedPage == "current")
			{
				// The stage index is clamped to the stage count, so a stageIndex of 7 in a 5-stage
				// chapter shows 5/5.
				var stageIndex = Mathf.Min(this.chapterDataRoot.stageIndex, list.Count);
				this.titleLabel1.text = string.Format(Common.LocalizedStringForKey("章节进度 {0}/{1}", true), stageIndex, list.Count);
			}

			this.goBtn.titleLabel.text = Common.LocalizedStringForKey("进入", true);
			this.goBtn.status.selectedPage = "normal";
		}

		private void infoBtnEvent(EventContext context)
		{
			// Stopping propagation keeps this click from reaching the cell's ancestors, so tapping
			// info does not also count as a tap on the cell.
			context.StopPropagation();
			var window = new ChapterInfoWindow(this.chapterConfig);
			SingletonData<PopupManager>.Instance.ShowWindow(window);
		}

		public static ChapterCellNode CreateInstance()
		{
			return (ChapterCellNode)UIPackage.CreateObject("GameEducationUI", "ChapterCellNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Children are fetched by position, and indices 2 and 3 are skipped, so this order
			// must match the component layout in the UI package.
			this.page = this.GetControllerAt(0);
			this.bg = (GImage)this.GetChildAt(0);
			this.goBtn = (ChapterGoBtn)this.GetChildAt(1);
			this.lockLabel = (GTextField)this.GetChildAt(4);
			this.titleLabel = (GTextField)this.GetChildAt(5);
			this.titleLabel1 = (GTextField)this.GetChildAt(6);
			this.infoBtn = (GButton)this.GetChildAt(7);
			this.timeErrorLabel = (GTextField)this.GetChildAt(8);
		}
	}
}

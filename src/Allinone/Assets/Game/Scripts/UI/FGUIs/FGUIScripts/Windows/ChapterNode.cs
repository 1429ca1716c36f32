/*
 * Builds the chapter selection panel: a FairyGUI list whose first cell is the endless-mode entry
 * and whose later cells each show one chapter from the education data's chapter config, plus a
 * chest button that is visible only while the "shop" system is unlocked. ConstructFromXML binds
 * list and chestBtn from children 1 and 2, and Awake then wires the list's item provider and
 * renderer and the chest click. Reload or ReloadData stores the data and sets numItems, which
 * drives itemProvider and itemRenderer. The rendered cells are handed this node, and the two
 * itemClickEvent overloads check lock state and energy or attempt counts before starting a battle
 * through EducationNode and hiding all popup windows.
 */
namespace GameEducationUI {
	using System.Collections.Generic;
	using FairyGUI;
	using FairyGUI.Utils;
	using UnityEngine;

	public class ChapterNode : GComponent
	{
		/// <summary>
		/// Set by ReloadData and cleared on Dispose; the renderer and click handlers read it, so
		/// ReloadData must run before the list renders or is clicked.
		/// </summary>
		public EducationData educationData { get; private set; }

		/// <summary>
		/// Chapter configs from the last ReloadData; list index n shows _chapterList[n - 1] because
		/// list index 0 is the endless-mode cell.
		/// </summary>
		private List<ChapterConfig> _chapterList;

		public GList list;
		public ChestBtn chestBtn;
		public const string URL = "ui://8z69s5wttplsn";
		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			// Runs after the base construction so that list and chestBtn are already bound by
			// ConstructFromXML when Awake uses them.
			this.Awake();
		}

		public override void Dispose()
		{
			// Drops the data reference before the base component is torn down.
			this.OnDestroy();
			base.Dispose();
		}

		private void Awake()
		{
			this.list.itemProvider = this.itemProvider;
			this.list.itemRenderer = this.itemRenderer;
			this.chestBtn.onClick.Add(this.chestBtnEvent);//chestBtn
		}

		private void OnDestroy()
		{
			this.educationData = null;
		}

		public void Reload(EducationData educationData, Vector2 size)
		{
			// The new size is applied before ReloadData sets numItems.
			this.size = size;
			this.ReloadData(educationData);
		}

		public void ReloadData(EducationData educationData)
		{
			this.educationData = educationData;
			this.chestBtn.visible = DataHandler<UnlockSystemDataHandler>.Instance.isSystemUnlocked("shop");

			//第一格是无尽模式，之后每个章节一格
			this._chapterList = this.educationData.chapterDataRoot.config.chapterList;
			// One extra item for the endless-mode cell: 3 chapters give 4 items, index 0 endless
			// and indexes 1 to 3 for chapters 0 to 2; an empty chapter list still gives the
			// endless cell.
			this.list.numItems = this._chapterList.Count + 1;
		}

		private string itemProvider(int index)
		{
			// The resource chosen here must match the cast in itemRenderer, where index 0 is
			// treated as ChapterOtherCellNode and every other index as ChapterCellNode.
			if (index == 0)
			{
				return ChapterOtherCellNode.URL;
			}
			return ChapterCellNode.URL;
		}

		private void itemRenderer(int index, GObject obj)
		{
			if (index == 0)
			{
				var otherCellNode = obj as ChapterOtherCellNode;
				otherCellNode.index = index;
				otherCellNode.Reload(this.educationData, this);
			}
			else
			{
				var cellNode = obj as ChapterCellNode;
				// Converts to a zero-based chapter index: list index 2 becomes cell index 1 and
				// renders _chapterList[1].
				cellNode.index = index - 1;
				cellNode.Reload(this._chapterList[index - 1], this.educationData.chapterDataRoot, this);
			}
		}

		/// <summary>
		/// 列表第 index 格的章节格子（第 0 格是无尽模式，第 n 格是第 n 章）
		/// </summary>
		public ChapterCellNode getChapterCellNode(int index)
		{
			// Out-of-range indexes give null, and so does any child that is not a ChapterCellNode,
			// such as the endless-mode cell, because of the as cast.
			if (index < 0 || index >= this.list.numChildren)
			{
				return null;
			}
			return this.list.GetChildAt(index) as ChapterCellNode;
		}

		/// <summary>
		/// 进入章节：扣能量后开始战斗
		/// </summary>
		public void itemClickEvent(ChapterCellNode cellNode)
		{
			var educationNode = EducationUI.EducationNode.Instance;
			// A locked cell only shows its lock text; nothing is spent.
			if (cellNode.page.selectedPage == "locked")
			{
				educationNode.showNoticeInformationNodeByString(cellNode.lockLabel.text);
				return;
			}
			var chapterConfig = cellNode.chapterConfig;
			// Energy is checked before it is spent, so a failed check leaves the player's energy
			// unchanged.
			if (!this.educationData.checkEnergyEnough(chapterConfig.costEnergy))
			{
				educationNode.energyNotEnough();
				return;
			}
			GuideDataHandler.PostNotification("GuideTouchGotoChapterBtnNotification");
			// Energy is spent and reported right away, before the cost animation runs.
			this.educationData.costEnergy(chapterConfig.costEnergy);
			TransferManager.gt_cost_item("能量", "能量", "关卡模式", ObjectConvert.toInt(chapterConfig.costEnergy));
			// Blocks further taps while the animation plays; the callback restores touch and only
			// then starts the battle and closes the windows.
			this.touchable = false;
			// The cost is cast to int for display, so a cost of 5.0 shows as "-5" in the localized
			// format.
			string animeString = string.Format(Common.LocalizedStringForKey("-{0}能量"), (int)chapterConfig.costEnergy);
			CommonUI.AdTimeAniNode.CreateInstance().runCostAction(cellNode.goBtn, animeString, () =>
			{
				this.touchable = true;
				educationNode.battleFromCreate(false, chapterConfig.id);
				SingletonData<PopupManager>.Instance.HideAllWindow();
			});
		}

		/// <summary>
		/// 进入无尽模式：没有挑战次数时提示；前两次先看规则，再开始战斗
		/// </summary>
		public void itemClickEvent(ChapterOtherCellNode cellNode)
		{
			var educationNode = EducationUI.EducationNode.Instance;
			// While endless mode is locked, tapping shows the cell's lock text and goes no
			// further.
			if (!this.educationData.endlessUnlocked)
			{
				educationNode.showNoticeInformationNodeByString(cellNode.lockLabel.text);
				return;
			}
			var endlessDataRoot = this.educationData.endlessDataRoot;
			if (!endlessDataRoot.energyData.isCountEnough)
			{
				// Shows the remaining count from the energy data when it is not enough to start.
				educationNode.showNoticeInformationNodeByString(string.Format(Common.LocalizedStringForKey("今日剩余次数：{0}"), endlessDataRoot.energyData.count));
				return;
			}
			if (endlessDataRoot.canShowRule)
			{
				// The rule view is recorded and saved before the window opens, and the window gets
				// beginEndless to call, so the battle starts from the rules window instead of from
				// here.
				endlessDataRoot.showRule();
				DataHandler<EndlessDataHandler>.Instance.SaveCacheData();
				SingletonData<PopupManager>.Instance.ShowWindow(new EndlessRulesWindow(this.beginEndless));
				return;
			}
			this.beginEndless();
		}

		//无尽次数在开局时扣除
		private void beginEndless()
		{
			GuideDataHandler.PostNotification("GuideTouchGotoChapterBtnNotification");
			// The true flag starts endless mode, using the chapter id from the endless config.
			EducationUI.EducationNode.Instance.battleFromCreate(true, this.educationData.endlessConfigRoot.chapterConfig.id);
			SingletonData<PopupManager>.Instance.HideAllWindow();
		}

		private void chestBtnEvent()
		{
			// The guide notification is posted before the chest window is opened.
			GuideDataHandler.PostNotification("GuideTouchChestBtnNotification");
			SingletonData<PopupManager>.Instance.ShowWindow<ChestWindow>();
		}

		public static ChapterNode CreateInstance()
		{
			// The explicit cast throws if the package object created is not a ChapterNode.
			return (ChapterNode)UIPackage.CreateObject("GameEducationUI", "ChapterNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Depends on the package layout: child 1 must be the GList and child 2 the ChestBtn,
			// or these casts throw.
			this.list = (GList)this.GetChildAt(1);
			this.chestBtn = (ChestBtn)this.GetChildAt(2);
		}
	}
}

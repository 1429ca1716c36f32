/*
 * Hosts the education tab: a scrolling list whose first row is a TablentLearnNode and whose later
 * rows are TablentCellNode entries for EducationData.showMartialDatas. Beside it sit a summary of
 * positive stat bonuses and the total contribution count. ReloadData stores the shared
 * EducationData, rebuilds the summary, the list and the resource label, then subscribes to
 * resource and talent-upgrade events. While the list renders, itemRenderer records the first
 * upgradable row and the first locked row, and reloadView scrolls toward one of them. Child cells
 * call back into updateInfo after their own upgrades or unlocks.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

namespace GameEducationUI
{
	public class TalentNode : GComponent
	{
		public EducationData educationData { get; private set; }

		/// <summary>
		/// Scans the list's current children in order and returns the first cell that can be
		/// unlocked and is affordable, or null when none qualifies. The learn row fails the type
		/// check and is skipped.
		/// </summary>
		public TablentCellNode getCanUnlockTalentCellNode()
		{
			TablentCellNode result = null;
			foreach (GObject gobject in this.list.GetChildren())
			{
				TablentCellNode tablentCellNode = gobject as TablentCellNode;
				if (tablentCellNode != null && this.educationData.canUnlockMartial(tablentCellNode.martialData) && this.educationData.isUnlockEnough(tablentCellNode.martialData))
				{
					result = tablentCellNode;
					break;
				}
			}
			return result;
		}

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

		/// <summary>
		/// The list uses an item provider so that row 0 and the other rows come from different
		/// components; the info list renderer reads _infoList, which updateInfo builds.
		/// </summary>
		private void Awake()
		{
			this.infoBtn.onClick.Add(new EventCallback0(this.infoBtnEvent));
			this.list.itemProvider = new ListItemProvider(this.itemProvider);
			this.list.itemRenderer = new ListItemRenderer(this.itemRenderer);
			this.titleLabel.text = Common.LocalizedStringForKey("内功", true);
			this.infoNode.list.itemRenderer = new ListItemRenderer(this.infoItemRenderer);
			this._infoList = new List<int>();
		}

		private void OnDestroy()
		{
			if (this.educationData != null)
			{
				this.educationData.changeResourceEvent -= this.changeResourceEvent;
				this.educationData.talentUpgradeChangedEvent -= this.talentUpgradeEvent;
				this.educationData = null;
			}
		}

		/// <summary>
		/// Applies the new size before the data reload.
		/// </summary>
		public void Reload(EducationData educationData, Vector2 size)
		{
			base.size = size;
			this.ReloadData(educationData);
		}

		/// <summary>
		/// Subscriptions are added after the first draw. Each is removed first so that repeated
		/// reloads with the same EducationData do not stack handlers.
		/// </summary>
		public void ReloadData(EducationData educationData)
		{
			this.educationData = educationData;
			this.updateInfo();
			this.reloadView();
			this.reloadResource();
			this.educationData.changeResourceEvent -= this.changeResourceEvent;
			this.educationData.changeResourceEvent += this.changeResourceEvent;
			this.educationData.talentUpgradeChangedEvent -= this.talentUpgradeEvent;
			this.educationData.talentUpgradeChangedEvent += this.talentUpgradeEvent;
		}

		/// <summary>
		/// Codes are added in a fixed order, one per positive bonus; e.g. growthAttack 50 and
		/// recovery 3 give [1, 5] and two rows. With no positive bonus the summary node is hidden.
		/// </summary>
		public void updateInfo()
		{
			this._infoList.Clear();
			if (this.educationData.growthAttack > 0.0)
			{
				this._infoList.Add(1);
			}
			if (this.educationData.growthHealth > 0.0)
			{
				this._infoList.Add(2);
			}
			if (this.educationData.reduceDamage > 0.0)
			{
				this._infoList.Add(3);
			}
			if (this.educationData.selectBookCount > 0.0)
			{
				this._infoList.Add(4);
			}
			if (this.educationData.recovery > 0.0)
			{
				this._infoList.Add(5);
			}
			this.infoNode.list.numItems = this._infoList.Count;
			this.infoNode.visible = (this.infoNode.list.numItems > 0);
		}

		/// <summary>
		/// Both markers reset to -1 and are set by itemRenderer while numItems is assigned, so the
		/// scroll choice below depends on rows being rendered during that assignment.
		/// </summary>
		private void reloadView()
		{
			this._canUpgradeIndex = -1;
			this._lastLockIndex = -1;
			this._list = this.educationData.showMartialDatas;
			// With two or more entries the list gets two extra rows beyond the entries and the
			// learn row. For example, 3 entries give numItems 6: row 0 is the learn row, rows 1 to
			// 3 are cells, and rows 4 and 5 are hidden. With 0 or 1 entry there are no extra rows.
			int num = this._list.Count;
			if (num >= 2)
			{
				num += 2;
			}
			this.list.numItems = num + 1;
			// Dragging is turned off when only the learn row exists.
			this.list.scrollPane.touchEffect = (this.list.numItems > 1);
			// When no row is upgradable, the first locked row is used instead.
			if (this._canUpgradeIndex == -1 && this._lastLockIndex != -1)
			{
				this._canUpgradeIndex = this._lastLockIndex;
			}
			if (this._canUpgradeIndex != -1)
			{
				// The target moves one row further unless it equals num; e.g. a first upgradable
				// row at 2 scrolls to row 3.
				int num2 = this._canUpgradeIndex;
				if (this._canUpgradeIndex != num)
				{
					num2++;
				}
				this.list.ScrollToView(num2);
				this._canUpgradeIndex = -1;
				this._lastLockIndex = -1;
			}
		}

		private void reloadResource()
		{
			(this.perceptionNode as EducationUI.PerceptionNode).countLabel.text = "X" + ObjectConvert.toMPString(this.educationData.getTotalContribution, 999.0);
		}

		private void talentUpgradeEvent(TalentData data)
		{
			this.updateInfo();
		}

		private void learnMartialEvent(MartialData martialData)
		{
			this.reloadView();
			this.updateInfo();
		}

		private void changeResourceEvent(int id)
		{
			if (id == 6)
			{
				this.reloadResource();
			}
		}

		/// <summary>
		/// Row 0 uses the TablentLearnNode URL and every other row uses the TablentCellNode URL.
		/// </summary>
		private string itemProvider(int index)
		{
			if (index == 0)
			{
				return "ui://8z69s5wtw4frd5m";
			}
			return "ui://8z69s5wttpls11";
		}

		/// <summary>
		/// Row 0 marks itself upgradable when the talent root can upgrade. Cell rows mark the first
		/// unlocked, not-maxed entry as upgradable and the first locked entry as _lastLockIndex.
		/// Rows past the entries are hidden, and visible is set back to true when a row is reused.
		/// </summary>
		private void itemRenderer(int index, GObject gObject)
		{
			if (index == 0)
			{
				(gObject as TablentLearnNode).Reload(this.educationData);
				(gObject as TablentLearnNode).visible = true;
				if (this._canUpgradeIndex == -1 && this.educationData.talentDataRoot.canUpgrade)
				{
					this._canUpgradeIndex = index;
					return;
				}
			}
			else if (index - 1 < this._list.Count)
			{
				MartialData martialData = ListConvert.objectValue<MartialData>(this._list, index - 1);
				TablentCellNode tablentCellNode = gObject as TablentCellNode;
				tablentCellNode.Reload(martialData, this.educationData, this);
				tablentCellNode.visible = true;
				if (this._canUpgradeIndex == -1 && tablentCellNode.martialData.isUnlock && !tablentCellNode.martialData.isMaxLevel)
				{
					this._canUpgradeIndex = index;
				}
				if (this._lastLockIndex == -1 && !tablentCellNode.martialData.isUnlock)
				{
					this._lastLockIndex = index;
					return;
				}
			}
			else
			{
				gObject.visible = false;
			}
		}

		/// <summary>
		/// The template first gets a plus sign and the value in cyan markup, and that result is
		/// then appended to the localized label. A code outside 1 to 5 leaves the row text empty.
		/// </summary>
		private void infoItemRenderer(int index, GObject gObject)
		{
			int num = this._infoList[index];
			string text = string.Empty;
			string format = "{0}[color=#00FFFF]{1}[/color]";
			if (num == 1)
			{
				format = string.Format(format, "+", ObjectConvert.toMPString(this.educationData.growthAttack, 999.0));
				text = string.Format("{0}{1}", Common.LocalizedStringForKey("攻击", true), format);
			}
			else if (num == 2)
			{
				format = string.Format(format, "+", ObjectConvert.toMPString(this.educationData.growthHealth, 999.0));
				text = string.Format("{0}{1}", Common.LocalizedStringForKey("血量上限", true), format);
			}
			else if (num == 3)
			{
				format = string.Format(format, "+", ObjectConvert.toMPString(this.educationData.reduceDamage, 999.0));
				text = string.Format("{0}{1}", Common.LocalizedStringForKey("伤害减免", true), format);
			}
			else if (num == 4)
			{
				format = string.Format(format, "+", ObjectConvert.toMPString(this.educationData.selectBookCount, 999.0));
				text = string.Format("{0}{1}", Common.LocalizedStringForKey("战前能力选择", true), format);
			}
			else if (num == 5)
			{
				format = string.Format(format, "+", ObjectConvert.toMPString(this.educationData.recovery, 999.0));
				text = string.Format("{0}{1}", Common.LocalizedStringForKey("恢复血量", true), format);
			}
			gObject.text = text;
		}

		private void infoBtnEvent()
		{
			SingletonData<PopupManager>.Instance.ShowWindow<TalentRuleWindow>();
		}

		public static TalentNode CreateInstance()
		{
			return (TalentNode)UIPackage.CreateObject("GameEducationUI", "TalentNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			this.titleLabel = (GTextField)base.GetChildAt(1);
			this.list = (GList)base.GetChildAt(2);
			this.tipsLabel = (GTextField)base.GetChildAt(3);
			this.infoNode = (TablentAllInfoNode)base.GetChildAt(4);
			this.perceptionNode = (GComponent)base.GetChildAt(5);
			this.infoBtn = (GButton)base.GetChildAt(6);
			this.showAni = base.GetTransitionAt(0);
			this.hiddenAni = base.GetTransitionAt(1);
		}

		private const int TalentAttack = 1;

		private const int TalentHealth = 2;

		private const int TalentReduceDamage = 3;

		private const int TalentSelectBookCount = 4;

		private const int TalentRecovery = 5;

		/// <summary>
		/// Snapshot of showMartialDatas taken by reloadView; itemRenderer reads it at index row -
		/// 1.
		/// </summary>
		private List<MartialData> _list;

		private List<int> _infoList;

		/// <summary>
		/// Row index markers that are -1 when unset; they only hold values between a render pass
		/// and the scroll in reloadView.
		/// </summary>
		private int _canUpgradeIndex;

		private int _lastLockIndex;

		public GTextField titleLabel;

		public GList list;

		public GTextField tipsLabel;

		public TablentAllInfoNode infoNode;

		public GComponent perceptionNode;

		public GButton infoBtn;

		public Transition showAni;

		public Transition hiddenAni;

		public const string URL = "ui://8z69s5wttpls10";
	}
}

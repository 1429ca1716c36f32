/*
 * Shows one martial-art entry in the education list and runs its learn and upgrade button. Reload
 * binds the entry, the shared EducationData and the parent TalentNode, subscribes to three
 * EducationData events and fills the fixed parts. reloadView then picks the status page (normal,
 * unlock or lock) and the page of the upgrade sub-node. Resource, level and learn events re-run
 * all or part of that logic. A click upgrades or unlocks through EducationData, then redraws this
 * cell and the parent's stat summary. Reload must run before any click or event, because those
 * handlers read the bound data.
 */
using FairyGUI;
using UnityEngine;

namespace GameEducationUI
{
	public class TablentCellNode : GComponent
	{
		public MartialData martialData { get; private set; }

		public EducationData educationData { get; private set; }

		/// <summary>
		/// Base construction binds the child fields in ConstructFromXML, so Awake can use
		/// upgradeNode only after it.
		/// </summary>
		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			this.Awake();
		}

		/// <summary>
		/// Unsubscribes before the base teardown so EducationData events no longer reach a disposed
		/// cell.
		/// </summary>
		public override void Dispose()
		{
			this.OnDestroy();
			base.Dispose();
		}

		/// <summary>
		/// The click handler is added once per instance; Reload may run many times and never adds
		/// it again.
		/// </summary>
		private void Awake()
		{
			this.upgradeNode.upgradeBtn.onClick.Add(new EventCallback0(this.btnEvent));
			this.upgradeNode.maxLabel.text = Common.LocalizedStringForKey("已满级", true);
		}

		/// <summary>
		/// The null check lets a cell that was never reloaded be disposed without touching
		/// EducationData.
		/// </summary>
		private void OnDestroy()
		{
			this.talentNode = null;
			this.martialData = null;
			if (this.educationData != null)
			{
				this.educationData.changeResourceEvent -= this.changeResourceEvent;
				this.educationData.changeMartialLevelEvent -= this.changeMartialLevelEvent;
				this.educationData.learnMartialEvent -= this.learnMartialEvent;
				this.educationData = null;
			}
		}

		/// <summary>
		/// Each handler is removed before it is added, so reloading with the same EducationData
		/// does not stack duplicate handlers.
		/// </summary>
		public void Reload(MartialData martialData, EducationData educationData, TalentNode talentNode)
		{
			this.talentNode = talentNode;
			this.educationData = educationData;
			this.martialData = martialData;
			this.educationData.changeResourceEvent -= this.changeResourceEvent;
			this.educationData.changeResourceEvent += this.changeResourceEvent;
			this.educationData.changeMartialLevelEvent -= this.changeMartialLevelEvent;
			this.educationData.changeMartialLevelEvent += this.changeMartialLevelEvent;
			this.educationData.learnMartialEvent -= this.learnMartialEvent;
			this.educationData.learnMartialEvent += this.learnMartialEvent;
			this.titleLabel.text = Common.LocalizedStringForKey(this.martialData.config.title, true);
			// The icon follows the first positive stat in the order attack, health, recovery,
			// defense. For example, attack 0, health 0 and recovery 5 give TalentIcon4; with no
			// positive stat the default TalentIcon1 stays.
			int num = 1;
			if (this.martialData.attack > 0.0)
			{
				num = 2;
			}
			else if (this.martialData.health > 0.0)
			{
				num = 1;
			}
			else if (this.martialData.recovery > 0.0)
			{
				num = 4;
			}
			else if (this.martialData.defense > 0.0)
			{
				num = 3;
			}
			this.iconNode.url = string.Format("ui://EducationUI/TalentIcon{0}", num);
			this.reloadView();
		}

		/// <summary>
		/// An unlocked entry gets the normal page; a locked one gets unlock when EducationData
		/// allows unlocking, otherwise lock. The value text shows the plain info when the entry is
		/// maxed or locked, and the upgrade preview otherwise.
		/// </summary>
		private void reloadView()
		{
			this.levelLabel.text = string.Format(Common.LocalizedStringForKey("等级.{0}/{1}", true), this.martialData.level, this.martialData.effectData.config.maxLevel);
			this.status.selectedPage = (this.martialData.isUnlock ? "normal" : (this.educationData.canUnlockMartial(this.martialData) ? "unlock" : "lock"));
			this.valueLabel.text = ((this.martialData.isMaxLevel || !this.martialData.isUnlock) ? this.martialData.showInfoText : this.martialData.showUpgradeText);
			// On the normal page the checks run in order: max level, then the user-level
			// requirement, then affordability. The first match sets the page of the upgrade
			// sub-node.
			if (this.status.selectedPage == "normal")
			{
				this.upgradeNode.countLabel.text = ObjectConvert.toMPString(this.martialData.cost, 999.0);
				this.upgradeNode.upgradeBtn.title = Common.LocalizedStringForKey("修炼", true);
				this.upgradeNode.iconStatus.selectedPage = "gold";
				if (this.martialData.isMaxLevel)
				{
					this.upgradeNode.status.selectedPage = "maxLevel";
					return;
				}
				if (!this.educationData.canUpgradeMaritalByLevel(this.martialData))
				{
					this.upgradeNode.status.selectedPage = "needUserLevel";
					// The shown requirement is the user's current level plus one, e.g. level 7
					// displays 8.
					this.upgradeNode.needLabel.text = string.Format(Common.LocalizedStringForKey("人物等级需{0}级", true), this.educationData.userData.userLevel + 1);
					return;
				}
				if (this.educationData.isUpgradeEnough(this.martialData))
				{
					this.upgradeNode.status.selectedPage = "normal";
					return;
				}
				this.upgradeNode.status.selectedPage = "notEnough";
				return;
			}
			else
			{
				// The unlock page shows the unlock contribution with the contribution icon instead
				// of the gold upgrade cost.
				if (this.status.selectedPage == "unlock")
				{
					this.upgradeNode.countLabel.text = ObjectConvert.toMPString(this.martialData.config.unlockContribution, 999.0);
					this.upgradeNode.iconStatus.selectedPage = "contribution";
					this.upgradeNode.upgradeBtn.title = Common.LocalizedStringForKey("参悟", true);
					if (this.educationData.isUnlockEnough(this.martialData))
					{
						this.upgradeNode.status.selectedPage = "normal";
						return;
					}
					this.upgradeNode.status.selectedPage = "notEnough";
					return;
				}
				else if (this.status.selectedPage == "lock")
				{
					// A locked entry only updates lockLabel with the title of its unlocking
					// chapter from the chapter config; the upgrade sub-node is left as it was.
					string text = Common.LocalizedStringForKey(ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig("chapter", this.martialData.config.unlockChapterId).Title, true);
					this.lockLabel.text = string.Format(Common.LocalizedStringForKey("通过第{0}章解锁", true), text);
				}
				return;
			}
		}

		/// <summary>
		/// A lighter refresh than reloadView that only flips the upgrade sub-node between normal
		/// and notEnough. Id 1 re-checks upgrade affordability for unlocked entries and id 6
		/// re-checks unlock affordability for locked ones. Any other id, or an entry that cannot
		/// upgrade or unlock right now, changes nothing.
		/// </summary>
		private void changeResourceEvent(int id)
		{
			if (id == 1 && this.martialData.isUnlock)
			{
				if (!this.educationData.canUpgradeMarital(this.martialData))
				{
					return;
				}
				if (this.educationData.isUpgradeEnough(this.martialData))
				{
					this.upgradeNode.status.selectedPage = "normal";
					return;
				}
				this.upgradeNode.status.selectedPage = "notEnough";
				return;
			}
			else if (id == 6 && !this.martialData.isUnlock)
			{
				if (!this.educationData.canUnlockMartial(this.martialData))
				{
					return;
				}
				if (this.educationData.isUnlockEnough(this.martialData))
				{
					this.upgradeNode.status.selectedPage = "normal";
					return;
				}
				this.upgradeNode.status.selectedPage = "notEnough";
			}
		}

		/// <summary>
		/// Only the matching entry, compared by id, redraws when a level changes.
		/// </summary>
		private void changeMartialLevelEvent(MartialData martialData)
		{
			if (martialData.id == this.martialData.id)
			{
				this.reloadView();
			}
		}

		/// <summary>
		/// Redraws no matter which entry was learned, so every cell checks its unlock and lock
		/// pages again.
		/// </summary>
		private void learnMartialEvent(MartialData martialData)
		{
			this.reloadView();
		}

		/// <summary>
		/// Upgrade is tried first, then unlock. A maxed entry that can do neither only gets a
		/// notice, and any other blocked entry does nothing. After a successful action the cell
		/// redraws and the parent TalentNode rebuilds its stat summary.
		/// </summary>
		private void btnEvent()
		{
			if (this.educationData.canUpgradeMarital(this.martialData))
			{
				if (this.educationData.isUpgradeEnough(this.martialData))
				{
					this.educationData.upgradeMarital(this.martialData);
					this.reloadView();
					this.talentNode.updateInfo();
					return;
				}
				EducationUI.EducationNode.Instance.goldNotEnough();
				return;
			}
			else if (this.educationData.canUnlockMartial(this.martialData))
			{
				if (this.educationData.isUnlockEnough(this.martialData))
				{
					this.educationData.learnMarital(this.martialData);
					this.reloadView();
					this.talentNode.updateInfo();
					// The guide notification is posted only after a successful unlock.
					GuideDataHandler.PostNotification("GuideTouchGameLearnGongfuBtnNotification", null, null);
					return;
				}
				EducationUI.EducationNode.Instance.showNoticeInformationNodeByString(Common.LocalizedStringForKey("悟性不足！", true), false);
				return;
			}
			else
			{
				if (this.martialData.isMaxLevel)
				{
					EducationUI.EducationNode.Instance.showNoticeInformationNodeByString(Common.LocalizedStringForKey("已满级不能再升级了！", true), false);
				}
				return;
			}
		}

		public static TablentCellNode CreateInstance()
		{
			return (TablentCellNode)UIPackage.CreateObject("GameEducationUI", "TablentCellNode");
		}

		/// <summary>
		/// Children are bound by fixed index in the package layout, so reordering the component's
		/// children breaks these casts.
		/// </summary>
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			this.status = base.GetControllerAt(0);
			this.iconNode = (GLoader)base.GetChildAt(2);
			this.titleLabel = (GTextField)base.GetChildAt(3);
			this.levelLabel = (GTextField)base.GetChildAt(4);
			this.valueLabel = (GRichTextField)base.GetChildAt(5);
			this.upgradeNode = (TablentUpgradeNode)base.GetChildAt(6);
			this.lockLabel = (GTextField)base.GetChildAt(9);
		}

		/// <summary>
		/// Parent node set by Reload; btnEvent calls its updateInfo after each successful action.
		/// </summary>
		public TalentNode talentNode;

		public Controller status;

		public GLoader iconNode;

		public GTextField titleLabel;

		public GTextField levelLabel;

		public GRichTextField valueLabel;

		public TablentUpgradeNode upgradeNode;

		public GTextField lockLabel;

		/// <summary>
		/// Package URL of this component; TalentNode's itemProvider returns this same string for
		/// every row after the first.
		/// </summary>
		public const string URL = "ui://8z69s5wttpls11";
	}
}

/*
 * Shows the fixed default-martial row at the top of the education list and upgrades the talent
 * tree rooted at EducationData.talentDataRoot. Reload subscribes to resource and talent-upgrade
 * events and fills the fixed title and icon. reloadView then shows the level, the next-level gain,
 * the cost and the page of the upgrade sub-node. A click upgrades through EducationData when the
 * gold check passes.
 */
using System;
using FairyGUI;
using UnityEngine;

namespace GameEducationUI
{
	public class TablentLearnNode : GComponent
	{
		public EducationData educationData { get; private set; }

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
			this.upgradeNode.upgradeBtn.onClick.Add(new EventCallback0(this.btnEvent));
			this.upgradeNode.maxLabel.text = Common.LocalizedStringForKey("已满级", true);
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
		/// Removing each handler before adding it keeps one handler per event when the same
		/// EducationData is reloaded.
		/// </summary>
		public void Reload(EducationData educationData)
		{
			this.educationData = educationData;
			this.educationData.changeResourceEvent -= this.changeResourceEvent;
			this.educationData.changeResourceEvent += this.changeResourceEvent;
			this.educationData.talentUpgradeChangedEvent -= this.talentUpgradeEvent;
			this.educationData.talentUpgradeChangedEvent += this.talentUpgradeEvent;
			this.titleLabel.text = Common.LocalizedStringForKey("默认武学", true);
			// With no arguments the format string comes back unchanged, so the icon is always
			// TalentIcon1.
			this.iconNode.url = string.Format("ui://EducationUI/TalentIcon1", Array.Empty<object>());
			this.reloadView();
		}

		private void reloadView()
		{
			this.levelLabel.text = string.Format(Common.LocalizedStringForKey("等级.{0}/{1}", true), this.educationData.talentDataRoot.level, this.educationData.talentDataRoot.config.maxLevel);
			TalentData upgradeData = this.educationData.talentDataRoot.getUpgradeData();
			// The shown gain is the next-level value minus the current-level value of the talent
			// being upgraded, e.g. 130 - 100 displays +30. Ids other than 2, 1 and 5 show a fixed
			// description instead.
			double num = upgradeData.getNextLevelValue() - upgradeData.getCurrentLevelValue();
			if (upgradeData.id == 2)
			{
				this.valueLabel.text = string.Format(Common.LocalizedStringForKey("攻击力提升+{0}", true), ObjectConvert.toMPString(num, 999.0));
			}
			else if (upgradeData.id == 1)
			{
				this.valueLabel.text = string.Format(Common.LocalizedStringForKey("生命值提升+{0}", true), ObjectConvert.toMPString(num, 999.0));
			}
			else if (upgradeData.id == 5)
			{
				this.valueLabel.text = string.Format(Common.LocalizedStringForKey("战前选择秘籍+{0}", true), ObjectConvert.toMPString(num, 999.0));
			}
			else
			{
				this.valueLabel.text = Common.LocalizedStringForKey("默认武学描述", true);
			}
			this.upgradeNode.countLabel.text = ObjectConvert.toMPString(this.educationData.talentDataRoot.cost, 999.0);
			this.upgradeNode.upgradeBtn.title = Common.LocalizedStringForKey("修炼", true);
			// Max level takes priority over affordability; otherwise the gold check picks normal
			// or notEnough.
			if (this.educationData.talentDataRoot.isMaxLevel)
			{
				this.upgradeNode.status.selectedPage = "maxLevel";
				return;
			}
			if (this.educationData.checkTalentCostGoldEnough())
			{
				this.upgradeNode.status.selectedPage = "normal";
				return;
			}
			this.upgradeNode.status.selectedPage = "notEnough";
		}

		/// <summary>
		/// Only id 1 affects affordability here, and a maxed root keeps its maxLevel page.
		/// </summary>
		private void changeResourceEvent(int id)
		{
			if (id != 1)
			{
				return;
			}
			if (this.educationData.talentDataRoot.isMaxLevel)
			{
				return;
			}
			if (this.educationData.checkTalentCostGoldEnough())
			{
				this.upgradeNode.status.selectedPage = "normal";
				return;
			}
			this.upgradeNode.status.selectedPage = "notEnough";
		}

		/// <summary>
		/// Any talent upgrade redraws the whole row, including the level and gain texts.
		/// </summary>
		private void talentUpgradeEvent(TalentData data)
		{
			this.reloadView();
		}

		/// <summary>
		/// The guide notification is posted on every click, whether the upgrade happened, gold was
		/// short or the level was maxed.
		/// </summary>
		private void btnEvent()
		{
			if (!this.educationData.talentDataRoot.isMaxLevel)
			{
				if (this.educationData.checkTalentCostGoldEnough())
				{
					this.educationData.upgradeTalent();
					this.reloadView();
				}
				else
				{
					EducationUI.EducationNode.Instance.goldNotEnough();
				}
			}
			else
			{
				EducationUI.EducationNode.Instance.showNoticeInformationNodeByString(Common.LocalizedStringForKey("已满级不能再升级了！", true), false);
			}
			GuideDataHandler.PostNotification("GuideTouchTalentUpgradeBtnNotification", null, null);
		}

		public static TablentLearnNode CreateInstance()
		{
			return (TablentLearnNode)UIPackage.CreateObject("GameEducationUI", "TablentLearnNode");
		}

		/// <summary>
		/// No controller is bound; unlike TablentCellNode, this row has a single layout.
		/// </summary>
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			this.iconNode = (GLoader)base.GetChildAt(2);
			this.titleLabel = (GTextField)base.GetChildAt(3);
			this.levelLabel = (GTextField)base.GetChildAt(4);
			this.valueLabel = (GRichTextField)base.GetChildAt(5);
			this.upgradeNode = (TablentUpgradeNode)base.GetChildAt(6);
		}

		public GLoader iconNode;

		public GTextField titleLabel;

		public GTextField levelLabel;

		public GRichTextField valueLabel;

		public TablentUpgradeNode upgradeNode;

		/// <summary>
		/// Matches the URL that TalentNode's itemProvider returns for row 0.
		/// </summary>
		public const string URL = "ui://8z69s5wtw4frd5m";
	}
}

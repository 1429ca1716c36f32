/*
 * Drives the weapon recast panel. reload binds a weapon instance and a recast type, fills the
 * labels and cost list from the weapon config, and subscribes to EducationData events so costs and
 * texts refresh while the panel is open. Pressing reset checks each cost in order and stops at the
 * first shortfall with a notice; otherwise it computes a recast result, shows it in a popup and
 * applies it. Dispose removes the handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;
using EducationUI;
using System.Numerics;

namespace GameEducationUI
{
	/// <summary>
	/// Values for recastType: 1 recasts base properties and 2 recasts the skill.
	/// </summary>
	public class WeaponRecastType {
		public const int property = 1;
		public const int skill = 2;
	}

	public class ResetWeaponCellNode : GComponent
	{
		public const string URL = "ui://8z69s5wtwt4qd8x";

		public GImage contentBg;
		public GComponent iconNode;
		public GTextField upgradeLabel;
		public GList list;
		public GButton resetBtn;
		public GTextField label1;
		public GTextField rateLabel;
		public GTextField rangeLabel;
		public EducationData educationData {
			get;
			private set;
		}
		public WeaponInstanceData weaponInstance {
			get;
			private set;
		}
		public WeaponData weaponData {
			get;
			private set;
		}
		public int recastType {
			get;
			private set;
		}

		/// <summary>
		/// Materials for the current recast type, taken from the weapon config in reloadPropery. It
		/// is null until reload runs, and reloadCost does nothing while it is null.
		/// </summary>
		public List<ObjectKeyCount> costList {
			get;
			private set;
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			awake();
		}

		public override void Dispose()
		{
			onDestroy();
			base.Dispose();
		}

		/// <summary>
		/// Runs from ConstructFromResource after the children are bound, so list and resetBtn are
		/// already set.
		/// </summary>
		private void awake() {
			list.itemRenderer = HandleListItemRenderer;
			resetBtn.onClick.Add(resetBtnEvent);
		}

		/// <summary>
		/// Unhooks the three handlers so a disposed cell no longer gets EducationData events. It is
		/// skipped if reload never ran.
		/// </summary>
		private void onDestroy() {
			if(educationData != null) {
				educationData.weaponChipChangedEvent -= EducationData_WeaponChipChangedEvent;
				educationData.changeResourceEvent -= EducationData_ChangeResourceEvent;
				educationData.weaponRecastEvent -= weaponRecastEvent;
				educationData = null;
			}
		}

		public void reload(EducationData educationData, WeaponInstanceData weaponInstance, int recastType) {
			this.educationData = educationData;
			this.weaponInstance = weaponInstance;
			this.recastType = recastType;
			weaponData = DataHandler<WeaponDataHandler>.Instance.getWeaponData(this.weaponInstance.configId);

			// Removing before adding keeps one subscription per event when reload is called again
			// with the same EducationData.
			this.educationData.changeResourceEvent -= EducationData_ChangeResourceEvent;
			this.educationData.changeResourceEvent += EducationData_ChangeResourceEvent;
			this.educationData.weaponChipChangedEvent -= EducationData_WeaponChipChangedEvent;
			this.educationData.weaponChipChangedEvent += EducationData_WeaponChipChangedEvent;
            this.educationData.weaponRecastEvent -= weaponRecastEvent;
            this.educationData.weaponRecastEvent += weaponRecastEvent;

			(iconNode as EducationUI.WeaponIconNode).reload(this.weaponInstance.config);
			// reloadPropery must run first, because it sets the costList that reloadCost renders.
			reloadPropery();
			reloadCost();
		}

        private void reloadPropery()
        {
			if (weaponInstance == null) {
				return;
			}
			// Any recastType other than property takes the skill branch here, though resetBtnEvent
			// acts only on 1 or 2.
			if (recastType == WeaponRecastType.property) {
				label1.text = Common.LocalizedStringForKey("属性重铸");
				costList = weaponInstance.config.recastBaseCost;
				rateLabel.text = weaponInstance.showRateText + Common.LocalizedStringForKey(" -> [color=#FE7B00]???[/color]");
				rangeLabel.text = weaponInstance.showRangeRateText;
			}else {
				label1.text = Common.LocalizedStringForKey("能力重铸");
				costList = weaponInstance.config.recastSkillCost;
				rateLabel.text = weaponInstance.recastSkillData.shortSkillDesc + Common.LocalizedStringForKey(" -> [color=#FE7B00]???[/color]");
				rangeLabel.text = weaponInstance.recastSkillData.rangeSkillDesc;
			}
        }

		/// <summary>
		/// Only resource ids 1, 7 and 10 refresh the cost list; other ids are ignored.
		/// </summary>
		private void EducationData_ChangeResourceEvent(int id) {
			switch(id) {
				case 1:
				case 7:
				case 10:
					reloadCost();
					break;
				default:break;
			}
		}

        private void EducationData_WeaponChipChangedEvent(int id)
        {
			// The chip event is matched against the weapon config id, not the instance id.
			if (id == weaponData.id) {
				reloadCost();
			}
        }

        private void weaponRecastEvent(int id)
        {
            // After a recast of this instance, this refreshes the labels and costList; the
            // material list itself is rebuilt only by reloadCost.
            if(weaponInstance.id == id) {
                reloadPropery();
            }
        }

        /// <summary>
        /// Each cell gets the cost at the same index in costList.
        /// </summary>
        private void HandleListItemRenderer(int index, GObject item)
		{
			var renderer = item as EquipMaterialCellNode;
			var cost = costList[index];
			renderer.reload(cost);
		}

		private void reloadCost() {
			if (costList == null) {
				return;
			}
			// Dropping to zero first makes the list release every cell and render each one again
			// for the current costList.
			list.numItems = 0;
			list.numItems = costList.Count;
		}

        private void resetBtnEvent()
        {
			// Costs are checked in list order, and the first one that falls short returns after
			// its notice, so no recast happens. For example, with gold 100 and chips 5 listed,
			// enough gold but only 3 chips opens the chip window and stops.
			foreach (var cost in costList)
            {
				var configObject = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(cost.Key);
				// Gold, honor and coahuilite each use their own check, and continue moves on to
				// the next cost once one passes.
				if(cost.Key == "resourceGold") {
					if(!educationData.checkGoldEnough(cost.Count)) {
						EducationUI.EducationNode.Instance.goldNotEnough();
						return;
					}
					continue;
				}
				else if (cost.Key == "honor") {
					if(!educationData.checkHonorEnough(cost.Count)) {
						EducationUI.EducationNode.Instance.honorNotEnough();
						return;
					}
					continue;
				}
				else if (cost.Key == "coahuilite") {
					if(!educationData.checkCoahuiliteEnough(cost.Count)) {
						EducationUI.EducationNode.Instance.coahuiliteNotEnough();
						return;
					}
					continue;
				}
				else if (configObject.Type == "weaponChip") {
					if (!educationData.checkWeaponChipEnough(weaponData.id, cost.Count))
                    {
						var window = new WeaponChipNotEnoughWindow(weaponData.config, cost);
						SingletonData<PopupManager>.Instance.ShowWindow(window);
						return;
					}
				}else {
					continue;
				}
            }
			// Reached only when every cost passes: the try call computes the result, the popup
			// shows it, then the recast call applies that same array.
			if (recastType == WeaponRecastType.property) {
				var array = educationData.tryRecastWeaponBase(weaponInstance);
				// The result window takes the base array and null for skills; the skill branch
				// passes the reverse.
				var window = new WeaponResetResultWindow(weaponInstance, array, null);
				SingletonData<PopupManager>.Instance.ShowWindow(window);
				educationData.recastWeaponBase(weaponInstance, array);
			}else if (recastType == WeaponRecastType.skill) {
				var array = educationData.tryRecastWeaponSkill(weaponInstance);
				var window = new WeaponResetResultWindow(weaponInstance, null, array);
				SingletonData<PopupManager>.Instance.ShowWindow(window);
				educationData.recastWeaponSkill(weaponInstance, array);
			}
        }

		public static ResetWeaponCellNode CreateInstance()
		{
			return (ResetWeaponCellNode)UIPackage.CreateObject("GameEducationUI", "ResetWeaponCellNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			contentBg = (GImage)GetChildAt(0);
			iconNode = (GComponent)GetChildAt(1);
			upgradeLabel = (GTextField)GetChildAt(2);
			list = (GList)GetChildAt(3);
			resetBtn = (GButton)GetChildAt(4);
			label1 = (GTextField)GetChildAt(5);
			rateLabel = (GTextField)GetChildAt(6);
			rangeLabel = (GTextField)GetChildAt(7);
		}

    }
}

/*
 * Shows one equipment slot holding a weapon, an accessory or nothing. Reload(EducationData)
 * subscribes to chip, level, resource and accessory-upgrade events. Then reloadNoEquip,
 * reloadAccData or reloadWeaponData picks the content, clearing the other kind so at most one of
 * weaponInstanceData and accInstanceData is set. Events then refresh the level label and upgrade
 * indicator for whichever kind is shown, and Dispose unsubscribes.
 */
using UnityEngine;
using EducationUI;
using FairyGUI;

namespace GameEducationUI
{
    public class WeaponEquipSlotNode : GButton
    {
		public const string URL = "ui://8z69s5wtxagad3i";

		/// <summary>
		/// status switches between pages "YES" and "NO" for filled and empty, and upgradeStatus
		/// uses the same page names for the upgrade indicator.
		/// </summary>
		public Controller status;
		public Controller upgradeStatus;
		public Controller iconStatus;
		public GImage bg;
		public GComponent iconNode;
		public GLoader emptyIcon;
		public GImage upgradeIcon;
		public GTextField levelLabel;
		public GImage bg1;
		public EducationData educationData {
			get;
			private set;
		}

		public WeaponInstanceData weaponInstanceData
		{
			get;
			private set;
		}
		public WeaponData weaponData
		{
			get;
			private set;
		}
		public AccInstanceData accInstanceData
		{
			get;
			private set;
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
		}
		private void OnDestroy()
		{
            // Skipped when Reload was never called.
            if (educationData != null)
            {
                educationData.weaponChipChangedEvent -= onWeaponChipChanged;
                educationData.weaponLevelChangedEvent -= onWeaponLevelChanged;
				educationData.changeResourceEvent -= changeResourceEvent;
                educationData.accUpgradeEvent -= accUpgradeEvent;
                educationData = null;
            }
        }

        public void Reload(EducationData educationData) {
            this.educationData = educationData;
            // Removing before adding keeps one handler per event when Reload is called again with
            // the same EducationData.
            this.educationData.weaponChipChangedEvent -= onWeaponChipChanged;
            this.educationData.weaponChipChangedEvent += onWeaponChipChanged;
            this.educationData.weaponLevelChangedEvent -= onWeaponLevelChanged;
            this.educationData.weaponLevelChangedEvent += onWeaponLevelChanged;
			this.educationData.changeResourceEvent -= changeResourceEvent;
            this.educationData.changeResourceEvent += changeResourceEvent;
            this.educationData.accUpgradeEvent -= accUpgradeEvent;
            this.educationData.accUpgradeEvent += accUpgradeEvent;
        }

        public void reloadNoEquip()
        {
			accInstanceData = null;
            weaponInstanceData = null;
            weaponData = null;
            this.status.selectedPage = "NO";
            upgradeStatus.selectedPage = "NO";
        }

		/// <summary>
		/// Call Reload first, because reloadAcc asks educationData whether the accessory can be
		/// upgraded.
		/// </summary>
		public void reloadAccData(AccInstanceData instanceData)
        {
            weaponInstanceData = null;
            weaponData = null;
			this.accInstanceData = instanceData;
            this.status.selectedPage = "YES";
			(iconNode as EducationUI.WeaponIconNode).reloadAcc(accInstanceData);
            upgradeStatus.selectedPage = "NO";
            reloadAcc();
        }

        /// <summary>
        /// Calling with no arguments leaves the slot empty, and weaponData is stored even then.
        /// </summary>
        public void reloadWeaponData(WeaponInstanceData instanceData = null, WeaponData weaponData = null)
        {
			accInstanceData = null;
			weaponInstanceData = instanceData;
			this.weaponData = weaponData;
			if (weaponInstanceData == null) {
				status.selectedPage = "NO";
			} else {
				status.selectedPage = "YES";
			}
			upgradeStatus.selectedPage = "NO";
			if (weaponInstanceData != null) {
				ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig("weapon", weaponInstanceData.config.id);
				(iconNode as EducationUI.WeaponIconNode).reload(weaponInstanceData.config);
				reloadWeapon();
			}
		}

		private void onWeaponChipChanged(int id)
		{
            // Slots showing an accessory or nothing ignore chip changes.
            if (weaponInstanceData == null)
            {
                return;
            }
            // The event id is compared with the weapon's config id, so every instance of that
            // weapon refreshes.
            if (weaponInstanceData.configId == id)
            {
                reloadWeapon();
            }
		}

        /// <summary>
        /// Refreshes on any weapon's level change without checking the id; reloadWeapon returns at
        /// once when no weapon is shown.
        /// </summary>
        private void onWeaponLevelChanged(int id)
        {
            reloadWeapon();
        }

		/// <summary>
		/// Resource id 1 refreshes a shown weapon and id 4 a shown accessory; other ids are
		/// ignored. Each reload returns early if its kind is not shown.
		/// </summary>
		private void changeResourceEvent(int id) {
			switch(id) {
				case 1:
					reloadWeapon();
					break;
				case 4:
					reloadAcc();
					break;
				default:
					break;
			}
		}

		private void accUpgradeEvent(AccInstanceData instanceData)
		{
			// This is a reference comparison, so only the same AccInstanceData object refreshes
			// this slot.
			if(instanceData == accInstanceData)
				reloadAcc();
		}

		private void reloadWeapon()
		{
			if(weaponInstanceData == null)
				return;
			levelLabel.text = string.Format(Common.LocalizedStringForKey("LV.{0}"), weaponInstanceData.level);
			// A max-level weapon never shows the indicator, even if canUpgrade is true.
			if(weaponInstanceData.isMaxLevel) {
				upgradeStatus.selectedPage = "NO";
				return;	
			}
			upgradeStatus.selectedPage = weaponInstanceData.canUpgrade == true ? "YES" : "NO";
        }

		private void reloadAcc()
		{
			if(accInstanceData == null)
				return;
			levelLabel.text = string.Format(Common.LocalizedStringForKey("LV.{0}"), accInstanceData.level);
			// The same rule applies to accessories, except that upgradeability comes from
			// EducationData instead of the instance.
			if(accInstanceData.isMaxLevel) {
				upgradeStatus.selectedPage = "NO";
				return;	
			}
			upgradeStatus.selectedPage = this.educationData.canUpgradeAcc(accInstanceData) == true ? "YES" : "NO";
		}

		public static WeaponEquipSlotNode CreateInstance()
		{
			return (WeaponEquipSlotNode)UIPackage.CreateObject("GameEducationUI", "WeaponEquipSlotNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			status = GetControllerAt(0);
			upgradeStatus = GetControllerAt(1);
			iconStatus = GetControllerAt(2);
			bg = (GImage)GetChildAt(0);
			iconNode = (GComponent)GetChildAt(1);
			emptyIcon = (GLoader)GetChildAt(2);
			upgradeIcon = (GImage)GetChildAt(3);
			levelLabel = (GTextField)GetChildAt(4);
			bg1 = (GImage)GetChildAt(5);
		}
	}
}

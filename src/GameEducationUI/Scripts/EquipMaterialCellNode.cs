/*
 * Shows one material as a list cell. reload takes a key and a required count, looks up the object
 * config, picks a chip icon or a plain icon through the status controller, and writes the title
 * and an owned/required count. Awake runs right after resource construction and OnDestroy just
 * before disposal.
 */
using FairyGUI;
using UnityEngine;
using EducationUI;

namespace GameEducationUI
{
	public class EquipMaterialCellNode : GComponent
	{
		public const string URL = "ui://8z69s5wtxagad3m";

		public Controller status;
		public GTextField titleLabel;
		public GLoader iconNode;
		public GComponent chipNode;
		public GRichTextField countLabel;
		/// <summary>
		/// Holds the cost last passed to reload, and stays null until the first call.
		/// </summary>
		public ObjectKeyCount objectKeyCount {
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
		}

        public void reload(ObjectKeyCount objectKeyCount)
        {
            this.objectKeyCount = objectKeyCount;
			var info = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(objectKeyCount.Key);
			// Weapon chip objects use page 1 and render through the chip node with the weapon
			// config for the object's Fid. Other types use page 0 and the loader.
			if (info.Type == "weaponChip") {
				this.status.selectedIndex = 1;
				var chipNode = this.chipNode as EducationUI.WeaponChipIconNode;
				var configData = EducationUI.EducationNode.Instance.mainData.getWeaponConfig(info.Fid);
				chipNode.Reload(configData);
			}else {
				this.status.selectedIndex = 0;
				iconNode.url = info.FullUrl;
			}
			titleLabel.text =  Common.LocalizedStringForKey(info.Title);
			// Owned at or above required shows plainly; below it the owned number is wrapped in
			// the red color tag. For example, owned 3 and required 5 colors the 3.
			string fm = info.numerableInst.count >= objectKeyCount.Count ? "{0}/{1}" : "[color=#FF3300]{0}[/color]/{1}";
			countLabel.text = string.Format(fm, ObjectConvert.toMPString(info.numerableInst.count), ObjectConvert.toMPString(objectKeyCount.Count));
		}

		public static EquipMaterialCellNode CreateInstance()
		{
			return (EquipMaterialCellNode)UIPackage.CreateObject("GameEducationUI", "EquipMaterialCellNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			status = GetControllerAt(0);
			titleLabel = (GTextField)GetChildAt(0);
			iconNode = (GLoader)GetChildAt(2);
			chipNode = (GComponent)GetChildAt(3);
			countLabel = (GRichTextField)GetChildAt(4);
		}
	}
}

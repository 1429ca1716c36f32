/*
 * A typed view over one reward cell: a page controller, an icon loader, chip and weapon
 * sub-components, and count and title texts, all bound by index on construction.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace CommonUI
{
	/// <summary>
	/// Generated from FairyGUI Editor.
	/// 
	/// Copy this script to your project and configure UIConfig property on startup, e.g.
	/// FairyGUI.UIConfig.packageFileExtension = "fui";
	/// </summary>
	public class GetRewardCellNode:GComponent
	{
		public Controller page;
		public GLoader iconNode;
		public GComponent chipNode;
		public GComponent weaponNode;
		public GTextField countLabel;
		public GTextField titleLabel;
		public const string URL = "ui://qplaitbvonkbtadizr";

		public static GetRewardCellNode CreateInstance()
		{
			return (GetRewardCellNode)UIPackage.CreateObject("CommonUI", "GetRewardCellNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            this.page = this.GetControllerAt(0);
            // Binding starts at child 1 because child 0 has no field. The indices follow the
            // editor's child order, not the field order.
            this.iconNode = (GLoader)this.GetChildAt(1);
            this.chipNode = (GComponent)this.GetChildAt(2);
            this.weaponNode = (GComponent)this.GetChildAt(3);
            this.countLabel = (GTextField)this.GetChildAt(4);
            this.titleLabel = (GTextField)this.GetChildAt(5);
    }
	}
}

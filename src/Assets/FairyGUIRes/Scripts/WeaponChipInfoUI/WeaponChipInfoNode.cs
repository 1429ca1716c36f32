/*
 * Binds five children of the weapon-chip panel, skipping indices 1 and 4. iconNode is kept as a
 * plain GComponent, and getDescLabel is a WeaponChipInfoDescNode, not a text field.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace WeaponChipInfoUI
{
	public class WeaponChipInfoNode : GComponent
	{
		public GImage bg;
		public GTextField titleLabel;
		public GComponent iconNode;
		public GTextField getLabel;
		public WeaponChipInfoDescNode getDescLabel;

		public const string URL = "ui://pug788b8lu1t1";

		public static WeaponChipInfoNode CreateInstance()
		{
			return (WeaponChipInfoNode)UIPackage.CreateObject("WeaponChipInfoUI", "WeaponChipInfoNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Positions must match the editor layout exactly; a reorder there moves these casts
			// onto different children.
			bg = (GImage)this.GetChildAt(0);
			titleLabel = (GTextField)this.GetChildAt(2);
			iconNode = (GComponent)this.GetChildAt(3);
			getLabel = (GTextField)this.GetChildAt(5);
			getDescLabel = (WeaponChipInfoDescNode)this.GetChildAt(6);
		}
	}
}

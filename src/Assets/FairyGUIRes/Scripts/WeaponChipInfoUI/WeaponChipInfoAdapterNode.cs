/*
 * Adapter for the weapon-chip dialog binding children 0, 1 and 2 as a button, a WeaponChipInfoNode
 * and a second button, after the base builds them.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace WeaponChipInfoUI
{
	public class WeaponChipInfoAdapterNode : GComponent
	{
		public GButton fullScreenCloseButton;
		public WeaponChipInfoNode mainNode;
		public GButton closeButton;

		public const string URL = "ui://pug788b8lu1t0";

		public static WeaponChipInfoAdapterNode CreateInstance()
		{
			return (WeaponChipInfoAdapterNode)UIPackage.CreateObject("WeaponChipInfoUI", "WeaponChipInfoAdapterNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			fullScreenCloseButton = (GButton)this.GetChildAt(0);
			// The cast fails unless WeaponChipInfoNode is registered for this child.
			mainNode = (WeaponChipInfoNode)this.GetChildAt(1);
			closeButton = (GButton)this.GetChildAt(2);
		}
	}
}

/*
 * Outer holder for the weapon-chip dialog; child 0 is cast to WeaponChipInfoAdapterNode, so that
 * class must be registered before CreateInstance is called.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace WeaponChipInfoUI
{
	public class WeaponChipInfoMainNode : GComponent
	{
		public WeaponChipInfoAdapterNode adapterNode;

		public const string URL = "ui://pug788b8lu1t3";

		public static WeaponChipInfoMainNode CreateInstance()
		{
			return (WeaponChipInfoMainNode)UIPackage.CreateObject("WeaponChipInfoUI", "WeaponChipInfoMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			adapterNode = (WeaponChipInfoAdapterNode)this.GetChildAt(0);
		}
	}
}

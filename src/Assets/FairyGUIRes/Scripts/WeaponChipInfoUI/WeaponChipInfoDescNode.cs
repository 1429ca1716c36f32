/*
 * Wraps one text field at index 0; WeaponChipInfoNode holds this whole node in its getDescLabel
 * field, so the text is at getDescLabel.getDescLabel there.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace WeaponChipInfoUI
{
	public class WeaponChipInfoDescNode : GComponent
	{
		public GTextField getDescLabel;

		public const string URL = "ui://pug788b8uzdt5";

		public static WeaponChipInfoDescNode CreateInstance()
		{
			return (WeaponChipInfoDescNode)UIPackage.CreateObject("WeaponChipInfoUI", "WeaponChipInfoDescNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			getDescLabel = (GTextField)this.GetChildAt(0);
		}
	}
}

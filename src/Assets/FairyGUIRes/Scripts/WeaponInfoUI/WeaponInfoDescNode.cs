/*
 * Wraps one text field at index 0; WeaponInfoNode stores this node as getDescLabel, so its text
 * sits one level deeper.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace WeaponInfoUI
{
	public class WeaponInfoDescNode : GComponent
	{
		public GTextField getDescLabel;

		public const string URL = "ui://ac8bu8upuzdt5";

		public static WeaponInfoDescNode CreateInstance()
		{
			return (WeaponInfoDescNode)UIPackage.CreateObject("WeaponInfoUI", "WeaponInfoDescNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			getDescLabel = (GTextField)this.GetChildAt(0);
		}
	}
}

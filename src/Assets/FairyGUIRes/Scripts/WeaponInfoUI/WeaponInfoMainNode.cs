/*
 * Outer holder for the weapon dialog; it binds only child 0 as WeaponInfoAdapterNode and reaches
 * the panel through adapterNode.mainNode.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace WeaponInfoUI
{
	public class WeaponInfoMainNode : GComponent
	{
		public WeaponInfoAdapterNode adapterNode;

		public const string URL = "ui://ac8bu8up9ud04";

		public static WeaponInfoMainNode CreateInstance()
		{
			return (WeaponInfoMainNode)UIPackage.CreateObject("WeaponInfoUI", "WeaponInfoMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			adapterNode = (WeaponInfoAdapterNode)this.GetChildAt(0);
		}
	}
}

/*
 * Adapter for the weapon dialog: child 0 is a button, child 1 the WeaponInfoNode and child 2
 * another button, each cast right after the base constructs the children.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace WeaponInfoUI
{
	public class WeaponInfoAdapterNode : GComponent
	{
		public GButton fullScreenCloseButton;
		public WeaponInfoNode mainNode;
		public GButton closeButton;

		public const string URL = "ui://ac8bu8up9ud01";

		public static WeaponInfoAdapterNode CreateInstance()
		{
			return (WeaponInfoAdapterNode)UIPackage.CreateObject("WeaponInfoUI", "WeaponInfoAdapterNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			fullScreenCloseButton = (GButton)this.GetChildAt(0);
			// Requires WeaponInfoNode registered for this child's URL.
			mainNode = (WeaponInfoNode)this.GetChildAt(1);
			closeButton = (GButton)this.GetChildAt(2);
		}
	}
}

/*
 * Binds the parts of the accessory upgrade popup frame once the package layout is built: a
 * full-screen close button, the ACCUpgradeNode body and a close button.
 */
using FairyGUI;
using UnityEngine;

namespace GameEducationUI
{
	public class ACCUpgradeAdapterNode : GComponent
	{
		public const string URL = "ui://8z69s5wtkxu6d7k";

		public GButton fullScreenCloseButton;
		public ACCUpgradeNode mainNode;
		public GButton closeButton;

		public static ACCUpgradeAdapterNode CreateInstance()
		{
			return (ACCUpgradeAdapterNode)UIPackage.CreateObject("GameEducationUI", "ACCUpgradeAdapterNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Children are bound by index, so the layout must keep this order or the casts throw.
			fullScreenCloseButton = (GButton)GetChildAt(0);
			mainNode = (ACCUpgradeNode)GetChildAt(1);
			closeButton = (GButton)GetChildAt(2);
		}
	}
}

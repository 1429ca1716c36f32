/*
 * Top-level accessory upgrade view. Its only bound part is the ACCUpgradeAdapterNode at child 0,
 * which holds the close buttons and the panel body.
 */
using FairyGUI;
using UnityEngine;

namespace GameEducationUI
{
	public class ACCUpgradeMainNode : GComponent
	{
		public const string URL = "ui://8z69s5wtkxu6d7l";

		public ACCUpgradeAdapterNode adapterNode;

		public static ACCUpgradeMainNode CreateInstance()
		{
			return (ACCUpgradeMainNode)UIPackage.CreateObject("GameEducationUI", "ACCUpgradeMainNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			adapterNode = (ACCUpgradeAdapterNode)GetChildAt(0);
		}
	}
}

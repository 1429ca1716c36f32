/*
 * Binds a book entry's icon loader and its name and description text fields once FairyGUI has
 * built the component from XML.
 */
using FairyGUI;
using UnityEngine;

namespace GameEducationUI
{
	public class ACCUpgradeBookNode : GComponent
	{
		public const string URL = "ui://8z69s5wtpbkkd7p";

		public GLoader bookIcon;
		public GTextField nameLabel;
		public GTextField descLabel;

		public static ACCUpgradeBookNode CreateInstance()
		{
			return (ACCUpgradeBookNode)UIPackage.CreateObject("GameEducationUI", "ACCUpgradeBookNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Child indices 0 to 2 must match the order in the layout.
			bookIcon = (GLoader)GetChildAt(0);
			nameLabel = (GTextField)GetChildAt(1);
			descLabel = (GTextField)GetChildAt(2);
		}
	}
}

/*
 * Button that binds a hasNew controller, a background image and a new-marker image from its layout
 * so callers can drive them.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace GameEducationUI
{
	public class ChestBtn : GButton
	{
		public const string URL = "ui://8z69s5wti00fd82";

		public Controller hasNew;
		public GImage bg;
		public GImage newIcon;

		public static ChestBtn CreateInstance()
		{
			return (ChestBtn)UIPackage.CreateObject("GameEducationUI", "ChestBtn");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			hasNew = GetControllerAt(0);
			bg = (GImage)GetChildAt(0);
			newIcon = (GImage)GetChildAt(1);
		}
	}
}

/*
 * Button that binds a status controller and title and count text fields from its package layout
 * after construction.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace GameEducationUI
{
	public class ChapterGoBtn : GButton
	{
		public const string URL = "ui://8z69s5wtfxdkd34";

		public Controller status;
		public GTextField titleLabel;
		public GTextField countLabel;

		public static ChapterGoBtn CreateInstance()
		{
			return (ChapterGoBtn)UIPackage.CreateObject("GameEducationUI", "ChapterGoBtn");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			status = GetControllerAt(0);
			// Children 0 and 2 are not bound, and indices 1 and 3 must stay title then count.
			titleLabel = (GTextField)GetChildAt(1);
			countLabel = (GTextField)GetChildAt(3);
		}
	}
}

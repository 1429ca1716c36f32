/*
 * Tab button that binds a newStatus controller, a background graph, a red-point image and a
 * newType label after FairyGUI builds it.
 */
using FairyGUI;
using UnityEngine;

namespace GameEducationUI
{
	public class EduTabButton : GButton
	{
		public const string URL = "ui://8z69s5wttplsl";

		public Controller newStatus;
		public GGraph backgroundGraph;
		public GImage redPoint;
		public GLabel newType;

		public static EduTabButton CreateInstance()
		{
			return (EduTabButton)UIPackage.CreateObject("GameEducationUI", "EduTabButton");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// In this button's layout, newStatus is the controller at index 1, not 0.
			newStatus = GetControllerAt(1);
			backgroundGraph = (GGraph)GetChildAt(0);
			redPoint = (GImage)GetChildAt(1);
			newType = (GLabel)GetChildAt(2);
		}
	}
}

/*
 * Body of the endless rules popup, binding a background, a title, an EndlessRulesDescNode and an
 * ads button for callers to fill and wire.
 */
using FairyGUI;
using UnityEngine;

namespace GameEducationUI
{
	public class EndlessRulesNode : GComponent
	{
		public const string URL = "ui://8z69s5wtm2hr4";

		public GImage bg;
		public GTextField titleLabel;
		public EndlessRulesDescNode descNode;
		public GButton adsBtn;

		public static EndlessRulesNode CreateInstance()
		{
			return (EndlessRulesNode)UIPackage.CreateObject("GameEducationUI", "EndlessRulesNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			bg = (GImage)GetChildAt(0);
			titleLabel = (GTextField)GetChildAt(1);
			// Child 2 is skipped, so the description node must stay at index 3.
			descNode = (EndlessRulesDescNode)GetChildAt(3);
			adsBtn = (GButton)GetChildAt(4);
		}
	}
}

/*
 * Binds the frame of the endless rules popup: a full-screen close button, the EndlessRulesNode
 * body and a close button, in that child order.
 */
using FairyGUI;
using UnityEngine;

namespace GameEducationUI
{
	public class EndlessRulesAdapterNode : GComponent
	{
		public const string URL = "ui://8z69s5wtm2hr0";

		public GButton fullScreenCloseButton;
		public EndlessRulesNode mainNode;
		public GButton closeButton;

		public static EndlessRulesAdapterNode CreateInstance()
		{
			return (EndlessRulesAdapterNode)UIPackage.CreateObject("GameEducationUI", "EndlessRulesAdapterNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Indices must follow the layout order or the casts throw.
			fullScreenCloseButton = (GButton)GetChildAt(0);
			mainNode = (EndlessRulesNode)GetChildAt(1);
			closeButton = (GButton)GetChildAt(2);
		}
	}
}

/*
 * Holds a single rich text field at child 0, and EndlessRulesNode binds this component as its
 * descNode.
 */
using FairyGUI;
using UnityEngine;

namespace GameEducationUI
{
	public class EndlessRulesDescNode : GComponent
	{
		public const string URL = "ui://8z69s5wtm2hr6";

		public GRichTextField descLabel;

		public static EndlessRulesDescNode CreateInstance()
		{
			return (EndlessRulesDescNode)UIPackage.CreateObject("GameEducationUI", "EndlessRulesDescNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			descLabel = (GRichTextField)GetChildAt(0);
		}
	}
}

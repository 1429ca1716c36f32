/*
 * Top-level endless rules view. Its only bound part is the EndlessRulesAdapterNode at child 0,
 * which carries the close buttons and the rules body.
 */
using FairyGUI;
using UnityEngine;

namespace GameEducationUI
{
	public class EndlessRulesMainNode : GComponent
	{
		public const string URL = "ui://8z69s5wtm2hr3";

		public EndlessRulesAdapterNode adapterNode;

		public static EndlessRulesMainNode CreateInstance()
		{
			return (EndlessRulesMainNode)UIPackage.CreateObject("GameEducationUI", "EndlessRulesMainNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			adapterNode = (EndlessRulesAdapterNode)GetChildAt(0);
		}
	}
}

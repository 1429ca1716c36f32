/*
 * Outer view of the talent rules popup that exposes child 0 as the TalentRulesAdapterNode wrapper.
 */
namespace GameEducationUI
{
	public class TalentRulesMainNode : FairyGUI.GComponent
	{
		public TalentRulesAdapterNode adapterNode;
		public const string URL = "ui://8z69s5wtp4q0d64";

		public static TalentRulesMainNode CreateInstance()
		{
			return (TalentRulesMainNode)FairyGUI.UIPackage.CreateObject("GameEducationUI", "TalentRulesMainNode");
		}

		public TalentRulesMainNode()
		{
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Needs TalentRulesAdapterNode registered in BindAll before this view is created.
			adapterNode = (TalentRulesAdapterNode)GetChildAt(0);
		}
	}
}

/*
 * Holder for one rich-text field at child 0, typed as GRichTextField rather than a plain
 * GTextField.
 */
namespace GameEducationUI
{
	public class TalentRulesDescNode : FairyGUI.GComponent
	{
		public FairyGUI.GRichTextField descLabel;
		public const string URL = "ui://8z69s5wtp4q0d66";

		public static TalentRulesDescNode CreateInstance()
		{
			return (TalentRulesDescNode)FairyGUI.UIPackage.CreateObject("GameEducationUI", "TalentRulesDescNode");
		}

		public TalentRulesDescNode()
		{
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// The cast fails if the package item at index 0 is a plain text field.
			descLabel = (FairyGUI.GRichTextField)GetChildAt(0);
		}
	}
}

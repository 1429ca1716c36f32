/*
 * Rules panel that binds a background image, a title, a typed description node and a button.
 */
namespace GameEducationUI
{
	public class TalentRulesNode : FairyGUI.GComponent
	{
		public FairyGUI.GImage bg;
		public FairyGUI.GTextField titleLabel;
		public TalentRulesDescNode descNode;
		public FairyGUI.GButton adsBtn;
		public const string URL = "ui://8z69s5wtp4q0d65";

		public static TalentRulesNode CreateInstance()
		{
			return (TalentRulesNode)FairyGUI.UIPackage.CreateObject("GameEducationUI", "TalentRulesNode");
		}

		public TalentRulesNode()
		{
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			bg = (FairyGUI.GImage)GetChildAt(0);
			titleLabel = (FairyGUI.GTextField)GetChildAt(1);
			// Child 2 is skipped. This cast requires TalentRulesDescNode to be registered in
			// BindAll.
			descNode = (TalentRulesDescNode)GetChildAt(3);
			adsBtn = (FairyGUI.GButton)GetChildAt(4);
		}
	}
}

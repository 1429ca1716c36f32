/*
 * Popup wrapper binding a full-screen close button, a typed TalentRulesNode and a close button,
 * children 0 to 2.
 */
namespace GameEducationUI
{
	public class TalentRulesAdapterNode : FairyGUI.GComponent
	{
		public FairyGUI.GButton fullScreenCloseButton;
		public TalentRulesNode mainNode;
		public FairyGUI.GButton closeButton;
		public const string URL = "ui://8z69s5wtp4q0d63";

		public static TalentRulesAdapterNode CreateInstance()
		{
			return (TalentRulesAdapterNode)FairyGUI.UIPackage.CreateObject("GameEducationUI", "TalentRulesAdapterNode");
		}

		public TalentRulesAdapterNode()
		{
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			fullScreenCloseButton = (FairyGUI.GButton)GetChildAt(0);
			// Depends on TalentRulesNode being registered in BindAll. Otherwise child 1 is a plain
			// component and the cast fails.
			mainNode = (TalentRulesNode)GetChildAt(1);
			closeButton = (FairyGUI.GButton)GetChildAt(2);
		}
	}
}

/*
 * Adapter for the talent dialog binding three children in order: a button, a TalentInfoNode and
 * another button, all cast after the base builds them.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace TalentUI
{
	public class TalentInfoAdapterNode : GComponent
	{
		public GButton fullScreenCloseButton;
		public TalentInfoNode mainNode;
		public GButton closeButton;

		public const string URL = "ui://3wcndse1jodge";

		public static TalentInfoAdapterNode CreateInstance()
		{
			return (TalentInfoAdapterNode)UIPackage.CreateObject("TalentUI", "TalentInfoAdapterNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			fullScreenCloseButton = (GButton)this.GetChildAt(0);
			// Needs TalentInfoNode registered for this child's URL.
			mainNode = (TalentInfoNode)this.GetChildAt(1);
			closeButton = (GButton)this.GetChildAt(2);
		}
	}
}

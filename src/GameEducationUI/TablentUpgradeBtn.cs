/*
 * Button subclass whose only bound part is its background image at child 0.
 */
namespace GameEducationUI
{
	public class TablentUpgradeBtn : FairyGUI.GButton
	{
		public FairyGUI.GImage bg;
		public const string URL = "ui://8z69s5wtvcv7d51";

		public static TablentUpgradeBtn CreateInstance()
		{
			return (TablentUpgradeBtn)FairyGUI.UIPackage.CreateObject("GameEducationUI", "TablentUpgradeBtn");
		}

		public TablentUpgradeBtn()
		{
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// The cast fails if child 0 is not a GImage.
			bg = (FairyGUI.GImage)GetChildAt(0);
		}
	}
}

/*
 * Upgrade panel that binds two state controllers, a typed upgrade button, an icon loader and three
 * text fields.
 */
namespace GameEducationUI
{
	public class TablentUpgradeNode : FairyGUI.GComponent
	{
		public FairyGUI.Controller status;
		public FairyGUI.Controller iconStatus;
		public TablentUpgradeBtn upgradeBtn;
		public FairyGUI.GLoader iconNode;
		public FairyGUI.GTextField countLabel;
		public FairyGUI.GTextField needLabel;
		public FairyGUI.GTextField maxLabel;
		public const string URL = "ui://8z69s5wtvcv7d50";

		public static TablentUpgradeNode CreateInstance()
		{
			return (TablentUpgradeNode)FairyGUI.UIPackage.CreateObject("GameEducationUI", "TablentUpgradeNode");
		}

		public TablentUpgradeNode()
		{
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Controllers are indexed separately from children, so controller 0 and 1 are
			// unrelated to child 0 and 1.
			status = GetControllerAt(0);
			iconStatus = GetControllerAt(1);
			// TablentUpgradeBtn must be registered in BindAll before this node is built, or this
			// cast fails.
			upgradeBtn = (TablentUpgradeBtn)GetChildAt(0);
			iconNode = (FairyGUI.GLoader)GetChildAt(1);
			countLabel = (FairyGUI.GTextField)GetChildAt(2);
			// Child 3 is skipped, so needLabel and maxLabel sit at indices 4 and 5.
			needLabel = (FairyGUI.GTextField)GetChildAt(4);
			maxLabel = (FairyGUI.GTextField)GetChildAt(5);
		}
	}
}

/*
 * Cell that binds a state controller, a typed SoldChipNode, a loader and a count label.
 */
namespace GameEducationUI
{
	public class SoldCellNode : FairyGUI.GComponent
	{
		public FairyGUI.Controller status;
		public SoldChipNode weaponChipNode;
		public FairyGUI.GLoader iconNode;
		public FairyGUI.GTextField countLabel;
		public const string URL = "ui://8z69s5wtl6tvd8m";

		public static SoldCellNode CreateInstance()
		{
			return (SoldCellNode)FairyGUI.UIPackage.CreateObject("GameEducationUI", "SoldCellNode");
		}

		public SoldCellNode()
		{
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Controller 0 and child 0 come from separate lists, so both use index 0 without
			// conflict.
			status = GetControllerAt(0);
			// Requires the SoldChipNode registration in BindAll, or this cast fails.
			weaponChipNode = (SoldChipNode)GetChildAt(0);
			iconNode = (FairyGUI.GLoader)GetChildAt(1);
			countLabel = (FairyGUI.GTextField)GetChildAt(2);
		}
	}
}

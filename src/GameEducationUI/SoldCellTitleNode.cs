/*
 * Title cell whose single bound part is the text field at child index 0, set after the base builds
 * the component.
 */
namespace GameEducationUI
{
	public class SoldCellTitleNode : FairyGUI.GComponent
	{
		public FairyGUI.GTextField titleLabel;
		public const string URL = "ui://8z69s5wtl6tvd8n";

		public static SoldCellTitleNode CreateInstance()
		{
			return (SoldCellTitleNode)FairyGUI.UIPackage.CreateObject("GameEducationUI", "SoldCellTitleNode");
		}

		public SoldCellTitleNode()
		{
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			titleLabel = (FairyGUI.GTextField)GetChildAt(0);
		}
	}
}

/*
 * Info panel that binds a text field and a list, children 1 and 2, after construction.
 */
namespace GameEducationUI
{
	public class TablentAllInfoNode : FairyGUI.GComponent
	{
		public FairyGUI.GTextField label1;
		public FairyGUI.GList list;
		public const string URL = "ui://8z69s5wtg4pyd5n";

		public static TablentAllInfoNode CreateInstance()
		{
			return (TablentAllInfoNode)FairyGUI.UIPackage.CreateObject("GameEducationUI", "TablentAllInfoNode");
		}

		public TablentAllInfoNode()
		{
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Child 0 is not bound. Indices depend on the package's child order.
			label1 = (FairyGUI.GTextField)GetChildAt(1);
			list = (FairyGUI.GList)GetChildAt(2);
		}
	}
}

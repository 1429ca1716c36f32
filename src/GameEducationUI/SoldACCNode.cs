/*
 * Content panel that binds an image, two text fields, a button, a component and a list by child
 * index.
 */
namespace GameEducationUI
{
	public class SoldACCNode : FairyGUI.GComponent
	{
		public FairyGUI.GImage bg;
		public FairyGUI.GTextField titleLabel;
		public FairyGUI.GButton btn;
		public FairyGUI.GTextField nameLabel;
		public FairyGUI.GComponent iconNode;
		public FairyGUI.GList list;
		public const string URL = "ui://8z69s5wtccurd88";

		public static SoldACCNode CreateInstance()
		{
			return (SoldACCNode)FairyGUI.UIPackage.CreateObject("GameEducationUI", "SoldACCNode");
		}

		public SoldACCNode()
		{
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Child 1 is the only child not bound. iconNode and list use generic FairyGUI types,
			// so unlike the wrapper's cast they need no extra registration.
			bg = (FairyGUI.GImage)GetChildAt(0);
			titleLabel = (FairyGUI.GTextField)GetChildAt(2);
			btn = (FairyGUI.GButton)GetChildAt(3);
			nameLabel = (FairyGUI.GTextField)GetChildAt(4);
			iconNode = (FairyGUI.GComponent)GetChildAt(5);
			list = (FairyGUI.GList)GetChildAt(6);
		}
	}
}

/*
 * Popup wrapper with a full-screen close button, a typed content node and a close button, bound to
 * children 0, 1 and 2.
 */
namespace GameEducationUI
{
	public class SoldACCAdapterNode : FairyGUI.GComponent
	{
		public FairyGUI.GButton fullScreenCloseButton;
		public SoldACCNode mainNode;
		public FairyGUI.GButton closeButton;
		public const string URL = "ui://8z69s5wtccurd87";

		public static SoldACCAdapterNode CreateInstance()
		{
			return (SoldACCAdapterNode)FairyGUI.UIPackage.CreateObject("GameEducationUI", "SoldACCAdapterNode");
		}

		public SoldACCAdapterNode()
		{
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			fullScreenCloseButton = (FairyGUI.GButton)GetChildAt(0);
			// This cast requires SoldACCNode to be registered in BindAll before this wrapper is
			// built.
			mainNode = (SoldACCNode)GetChildAt(1);
			closeButton = (FairyGUI.GButton)GetChildAt(2);
		}
	}
}

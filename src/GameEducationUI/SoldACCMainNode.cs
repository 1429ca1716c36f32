/*
 * Outer view whose child 0 is the SoldACCAdapterNode wrapper. This gives a three-level chain: main
 * node, adapter, content.
 */
namespace GameEducationUI
{
	public class SoldACCMainNode : FairyGUI.GComponent
	{
		public SoldACCAdapterNode adapterNode;
		public const string URL = "ui://8z69s5wtu55qd89";

		public static SoldACCMainNode CreateInstance()
		{
			return (SoldACCMainNode)FairyGUI.UIPackage.CreateObject("GameEducationUI", "SoldACCMainNode");
		}

		public SoldACCMainNode()
		{
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// The cast fails unless BindAll registered SoldACCAdapterNode before creation.
			adapterNode = (SoldACCAdapterNode)GetChildAt(0);
		}
	}
}

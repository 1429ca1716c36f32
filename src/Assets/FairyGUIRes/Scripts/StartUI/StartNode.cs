/*
 * Root of the start screen; it only exposes child 0 as a StartAdapterNode, so the logo and
 * transition are reached through adapterNode.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace StartUI
{
	public class StartNode : GComponent
	{
		public StartAdapterNode adapterNode;

		public const string URL = "ui://czj2cxymldag0";

		public static StartNode CreateInstance()
		{
			return (StartNode)UIPackage.CreateObject("StartUI", "StartNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			adapterNode = (StartAdapterNode)this.GetChildAt(0);
		}
	}
}

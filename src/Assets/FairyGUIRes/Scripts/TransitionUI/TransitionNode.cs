/*
 * Binds a background image at index 0 and a TransitionAdapterNode at index 1, so callers reach the
 * transition through adapterNode.ani.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace TransitionUI
{
	public class TransitionNode : GComponent
	{
		public GImage bg;
		public TransitionAdapterNode adapterNode;

		public const string URL = "ui://bioigd0sqqb02";

		public static TransitionNode CreateInstance()
		{
			return (TransitionNode)UIPackage.CreateObject("TransitionUI", "TransitionNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			bg = (GImage)this.GetChildAt(0);
			adapterNode = (TransitionAdapterNode)this.GetChildAt(1);
		}
	}
}

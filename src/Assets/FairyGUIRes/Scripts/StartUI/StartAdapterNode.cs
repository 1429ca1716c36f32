/*
 * Binds a graph and an image plus the component's first transition; GetTransitionAt indexes
 * transitions separately from children, so ani at 0 does not clash with bg at 0.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace StartUI
{
	public class StartAdapterNode : GComponent
	{
		public GGraph bg;
		public GImage logo;
		public Transition ani;

		public const string URL = "ui://czj2cxymldag1";

		public static StartAdapterNode CreateInstance()
		{
			return (StartAdapterNode)UIPackage.CreateObject("StartUI", "StartAdapterNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			bg = (GGraph)this.GetChildAt(0);
			logo = (GImage)this.GetChildAt(1);
			ani = this.GetTransitionAt(0);
		}
	}
}

/*
 * Binds the guide background mask: a full backdrop graph and a window graph that GuideNodeLayer
 * sizes and moves over the highlighted area.
 */
namespace GuideUI
{
	using FairyGUI;

	public class GuideBgMaskNode : GComponent
	{
		public GGraph bg;
		public GGraph window;

		public const string URL = "ui://8zd6mgzzkp1zq";

		public static GuideBgMaskNode CreateInstance()
		{
			return (GuideBgMaskNode)UIPackage.CreateObject("GuideUI", "GuideBgMaskNode");
		}

		public GuideBgMaskNode()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Child 0 is the backdrop and child 1 the window. GuideNodeLayer changes only the
			// window's size and position.
			this.bg = (FairyGUI.GGraph)this.GetChildAt(0);
			this.window = (FairyGUI.GGraph)this.GetChildAt(1);
		}
	}
}

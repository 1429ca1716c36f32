/*
 * Binds a button-type guide touch component, exposing its window graph.
 */
namespace GuideUI
{
	using FairyGUI;

	public class GuideTouchNode : GButton
	{
		public GGraph window;

		public const string URL = "ui://8zd6mgzzqu4x6";

		public static GuideTouchNode CreateInstance()
		{
			return (GuideTouchNode)UIPackage.CreateObject("GuideUI", "GuideTouchNode");
		}

		public GuideTouchNode()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Only child 4 is bound. The GButton base handles the remaining children and click
			// behaviour.
			this.window = (FairyGUI.GGraph)this.GetChildAt(4);
		}
	}
}

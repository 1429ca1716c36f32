/*
 * Binds a circle-style mask with a backdrop graph at child 0 and a window graph at child 1, the
 * same layout as GuideBgMaskNode.
 */
namespace GuideUI
{
	using FairyGUI;

	public class GuideCircleMaskNode : GComponent
	{
		public GGraph bg;
		public GGraph window;

		public const string URL = "ui://8zd6mgzze8olo";

		public static GuideCircleMaskNode CreateInstance()
		{
			return (GuideCircleMaskNode)UIPackage.CreateObject("GuideUI", "GuideCircleMaskNode");
		}

		public GuideCircleMaskNode()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// The indices must match the package layout, or the casts throw.
			this.bg = (FairyGUI.GGraph)this.GetChildAt(0);
			this.window = (FairyGUI.GGraph)this.GetChildAt(1);
		}
	}
}

/*
 * Binds the blocking mask, which has a single backdrop graph at child 0 and no window.
 */
namespace GuideUI
{
	using FairyGUI;

	public class GuideBlockMaskNode : GComponent
	{
		public GGraph bg;

		public const string URL = "ui://8zd6mgzzkp1zp";

		public static GuideBlockMaskNode CreateInstance()
		{
			return (GuideBlockMaskNode)UIPackage.CreateObject("GuideUI", "GuideBlockMaskNode");
		}

		public GuideBlockMaskNode()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Only one child is bound. No handlers are attached here.
			this.bg = (FairyGUI.GGraph)this.GetChildAt(0);
		}
	}
}

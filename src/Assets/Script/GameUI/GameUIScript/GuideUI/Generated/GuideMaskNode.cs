/*
 * Binds the touch mask whose window graph GuideNodeLayer places over the area the player is meant
 * to tap.
 */
namespace GuideUI
{
	using FairyGUI;

	public class GuideMaskNode : GComponent
	{
		public GGraph window;

		public const string URL = "ui://8zd6mgzzqu4x1";

		public static GuideMaskNode CreateInstance()
		{
			return (GuideMaskNode)UIPackage.CreateObject("GuideUI", "GuideMaskNode");
		}

		public GuideMaskNode()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Only child 4 is bound. Children 0 to 3 stay reachable through GetChildAt.
			this.window = (FairyGUI.GGraph)this.GetChildAt(4);
		}
	}
}

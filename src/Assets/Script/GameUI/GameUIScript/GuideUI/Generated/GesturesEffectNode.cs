/*
 * Binds a gesture effect component: its animation-state controller, its icon image and its first
 * transition.
 */
namespace GuideUI
{
	using FairyGUI;

	public class GesturesEffectNode : GComponent
	{
		public Controller aniStatus;
		public GImage iconNode;
		public Transition ani;

		public const string URL = "ui://8zd6mgzzc30cs";

		public static GesturesEffectNode CreateInstance()
		{
			return (GesturesEffectNode)UIPackage.CreateObject("GuideUI", "GesturesEffectNode");
		}

		public GesturesEffectNode()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Controller 0, child 0 and transition 0 must match the package layout, or the cast or
			// lookup fails.
			this.aniStatus = this.GetControllerAt(0);
			this.iconNode = (FairyGUI.GImage)this.GetChildAt(0);
			this.ani = this.GetTransitionAt(0);
		}
	}
}

/*
 * Speech display whose only bound part is the text field at child index 1. Child 0 is not exposed.
 */
namespace GameEducationUI
{
	public class HeroSpeakNode : FairyGUI.GComponent
	{
		public FairyGUI.GTextField titleLabel;
		public const string URL = "ui://8z69s5wtuzdtd98";

		public static HeroSpeakNode CreateInstance()
		{
			return (HeroSpeakNode)FairyGUI.UIPackage.CreateObject("GameEducationUI", "HeroSpeakNode");
		}

		public HeroSpeakNode()
		{
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// The cast fails if the package places a different kind of object at index 1.
			titleLabel = (FairyGUI.GTextField)GetChildAt(1);
		}
	}
}

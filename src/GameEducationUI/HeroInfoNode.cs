/*
 * Stat panel that binds a background image and three text fields by their child index once
 * FairyGUI builds it.
 */
namespace GameEducationUI
{
	public class HeroInfoNode : FairyGUI.GComponent
	{
		public FairyGUI.GImage bg;
		public FairyGUI.GTextField atkLabel;
		public FairyGUI.GTextField hpLabel;
		public FairyGUI.GTextField deLabel;
		public const string URL = "ui://8z69s5wtxagad3j";

		public static HeroInfoNode CreateInstance()
		{
			return (HeroInfoNode)FairyGUI.UIPackage.CreateObject("GameEducationUI", "HeroInfoNode");
		}

		public HeroInfoNode()
		{
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Children 1, 3, 4, 6 and 7 are left unbound. Indices follow the editor's display-list
			// order, so reordering children there requires updating these numbers.
			bg = (FairyGUI.GImage)GetChildAt(0);
			atkLabel = (FairyGUI.GTextField)GetChildAt(2);
			hpLabel = (FairyGUI.GTextField)GetChildAt(5);
			deLabel = (FairyGUI.GTextField)GetChildAt(8);
		}
	}
}

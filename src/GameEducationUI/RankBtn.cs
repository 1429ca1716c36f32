/*
 * Same shape as OfflineBtn: a controller at index 0 and the image at child index 2. Child 1 is not
 * bound.
 */
namespace GameEducationUI
{
	public class RankBtn : FairyGUI.GButton
	{
		public FairyGUI.Controller hasNew;
		public FairyGUI.GImage newIcon;
		public const string URL = "ui://8z69s5wto6phd72";

		public static RankBtn CreateInstance()
		{
			return (RankBtn)FairyGUI.UIPackage.CreateObject("GameEducationUI", "RankBtn");
		}

		public RankBtn()
		{
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			hasNew = GetControllerAt(0);
			newIcon = (FairyGUI.GImage)GetChildAt(2);
		}
	}
}

/*
 * Button binding a controller at index 0 and the image at child index 2. Child 1 is left unbound.
 */
namespace GameEducationUI
{
	public class OfflineBtn : FairyGUI.GButton
	{
		public FairyGUI.Controller hasNew;
		public FairyGUI.GImage newIcon;
		public const string URL = "ui://8z69s5wt9ud0d3b";

		public static OfflineBtn CreateInstance()
		{
			return (OfflineBtn)FairyGUI.UIPackage.CreateObject("GameEducationUI", "OfflineBtn");
		}

		public OfflineBtn()
		{
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Controller indices count separately from child indices.
			hasNew = GetControllerAt(0);
			newIcon = (FairyGUI.GImage)GetChildAt(2);
		}
	}
}

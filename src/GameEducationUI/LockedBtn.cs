/*
 * Button subclass that binds its background image, child 0, after FairyGUI constructs the button
 * from XML.
 */
namespace GameEducationUI
{
	public class LockedBtn : FairyGUI.GButton
	{
		public FairyGUI.GImage background;
		public const string URL = "ui://8z69s5wtwpayd7z";

		public static LockedBtn CreateInstance()
		{
			return (LockedBtn)FairyGUI.UIPackage.CreateObject("GameEducationUI", "LockedBtn");
		}

		public LockedBtn()
		{
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			background = (FairyGUI.GImage)GetChildAt(0);
		}
	}
}

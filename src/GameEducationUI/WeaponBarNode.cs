/*
 * Progress bar subclass binding a background image and a title text field while keeping the base
 * bar behaviour.
 */
namespace GameEducationUI
{
	public class WeaponBarNode : FairyGUI.GProgressBar
	{
		public FairyGUI.GImage bg;
		public FairyGUI.GTextField titleLabel;
		public const string URL = "ui://8z69s5wtxagad3k";

		public static WeaponBarNode CreateInstance()
		{
			return (WeaponBarNode)FairyGUI.UIPackage.CreateObject("GameEducationUI", "WeaponBarNode");
		}

		public WeaponBarNode()
		{
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Child 1 is skipped. The base call must run first so the children exist.
			bg = (FairyGUI.GImage)GetChildAt(0);
			titleLabel = (FairyGUI.GTextField)GetChildAt(2);
		}
	}
}

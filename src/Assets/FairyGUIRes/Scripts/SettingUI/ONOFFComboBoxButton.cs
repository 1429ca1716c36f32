/*
 * Extends GButton rather than GComponent, so button behaviour comes from the base class while
 * children 0 and 1 are exposed as two images.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace SettingUI
{
	public class ONOFFComboBoxButton : GButton
	{
		public GImage bg1;
		public GImage getIcon;

		public const string URL = "ui://oo5yv8k9otbn1n";

		public static ONOFFComboBoxButton CreateInstance()
		{
			return (ONOFFComboBoxButton)UIPackage.CreateObject("SettingUI", "ONOFFComboBoxButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			bg1 = (GImage)this.GetChildAt(0);
			getIcon = (GImage)this.GetChildAt(1);
		}
	}
}

/*
 * Button item whose first child, a text field, is exposed as qqLabel so callers can set its text
 * directly.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace SettingUI
{
	public class QQNode : GButton
	{
		public GTextField qqLabel;

		public const string URL = "ui://oo5yv8k9l3ze21";

		public static QQNode CreateInstance()
		{
			return (QQNode)UIPackage.CreateObject("SettingUI", "QQNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			qqLabel = (GTextField)this.GetChildAt(0);
		}
	}
}

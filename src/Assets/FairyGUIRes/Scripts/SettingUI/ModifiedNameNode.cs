/*
 * Binds the name panel's children 0 through 3 (a background, a button, a UserNameNode and a text
 * field) into fields after the base class builds them.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace SettingUI
{
	public class ModifiedNameNode : GComponent
	{
		public GImage bg;
		public GButton freeBtn;
		public UserNameNode modifiedUserNameNode;
		public GTextField titleLabel;

		public const string URL = "ui://oo5yv8k9otbns";

		public static ModifiedNameNode CreateInstance()
		{
			return (ModifiedNameNode)UIPackage.CreateObject("SettingUI", "ModifiedNameNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			// The base call creates the children; reading them before it would fail.
			base.ConstructFromXML(xml);

			bg = (GImage)this.GetChildAt(0);
			freeBtn = (GButton)this.GetChildAt(1);
			modifiedUserNameNode = (UserNameNode)this.GetChildAt(2);
			titleLabel = (GTextField)this.GetChildAt(3);
		}
	}
}

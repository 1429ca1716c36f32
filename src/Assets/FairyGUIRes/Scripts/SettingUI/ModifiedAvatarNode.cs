/*
 * Binds four children of the avatar panel by position; index 1 is skipped, so that child is not
 * bound to any field.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace SettingUI
{
	public class ModifiedAvatarNode : GComponent
	{
		public GImage bg;
		public GButton okBtn;
		public GTextField titleLabel;
		public GList list;

		public const string URL = "ui://oo5yv8k9p4hx1v";

		public static ModifiedAvatarNode CreateInstance()
		{
			return (ModifiedAvatarNode)UIPackage.CreateObject("SettingUI", "ModifiedAvatarNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Indices follow the editor's child order, so reordering children there moves these
			// casts onto different children.
			bg = (GImage)this.GetChildAt(0);
			okBtn = (GButton)this.GetChildAt(2);
			titleLabel = (GTextField)this.GetChildAt(3);
			list = (GList)this.GetChildAt(4);
		}
	}
}

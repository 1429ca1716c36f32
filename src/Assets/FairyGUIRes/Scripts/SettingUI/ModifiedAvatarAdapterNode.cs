/*
 * Wraps a package item whose child 0 is a button and child 1 a ModifiedAvatarNode, storing both in
 * public fields once construction finishes.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace SettingUI
{
	public class ModifiedAvatarAdapterNode : GComponent
	{
		public GButton fullScreenCloseButton;
		public ModifiedAvatarNode mainNode;

		public const string URL = "ui://oo5yv8k9p4hx1t";

		public static ModifiedAvatarAdapterNode CreateInstance()
		{
			// The cast holds only if this URL is registered as an extension; otherwise
			// CreateObject yields a plain GComponent and the cast throws.
			return (ModifiedAvatarAdapterNode)UIPackage.CreateObject("SettingUI", "ModifiedAvatarAdapterNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			fullScreenCloseButton = (GButton)this.GetChildAt(0);
			mainNode = (ModifiedAvatarNode)this.GetChildAt(1);
		}
	}
}

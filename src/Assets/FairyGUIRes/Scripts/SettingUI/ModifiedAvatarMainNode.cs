/*
 * Outer shell whose only bound child, index 0, is a ModifiedAvatarAdapterNode, so creating it
 * builds the adapter and the avatar node nested inside it.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace SettingUI
{
	public class ModifiedAvatarMainNode : GComponent
	{
		public ModifiedAvatarAdapterNode adapterNode;

		public const string URL = "ui://oo5yv8k9p4hx1u";

		public static ModifiedAvatarMainNode CreateInstance()
		{
			return (ModifiedAvatarMainNode)UIPackage.CreateObject("SettingUI", "ModifiedAvatarMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			adapterNode = (ModifiedAvatarAdapterNode)this.GetChildAt(0);
		}
	}
}

/*
 * Same adapter shape as the avatar one plus a second button at index 2, giving callers two buttons
 * around a ModifiedNameNode.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace SettingUI
{
	public class ModifiedNameAdapterNode : GComponent
	{
		public GButton fullScreenCloseButton;
		public ModifiedNameNode mainNode;
		public GButton closeButton;

		public const string URL = "ui://oo5yv8k9otbn13";

		public static ModifiedNameAdapterNode CreateInstance()
		{
			return (ModifiedNameAdapterNode)UIPackage.CreateObject("SettingUI", "ModifiedNameAdapterNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			fullScreenCloseButton = (GButton)this.GetChildAt(0);
			// Throws InvalidCastException if the child at index 1 was not built as a
			// ModifiedNameNode.
			mainNode = (ModifiedNameNode)this.GetChildAt(1);
			closeButton = (GButton)this.GetChildAt(2);
		}
	}
}

/*
 * Top-level holder for the name dialog; its child 0 must be built as ModifiedNameAdapterNode, so
 * that extension has to be registered before CreateInstance runs.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace SettingUI
{
	public class ModifiedNameMainNode : GComponent
	{
		public ModifiedNameAdapterNode adapterNode;

		public const string URL = "ui://oo5yv8k9otbn16";

		public static ModifiedNameMainNode CreateInstance()
		{
			return (ModifiedNameMainNode)UIPackage.CreateObject("SettingUI", "ModifiedNameMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			adapterNode = (ModifiedNameAdapterNode)this.GetChildAt(0);
		}
	}
}

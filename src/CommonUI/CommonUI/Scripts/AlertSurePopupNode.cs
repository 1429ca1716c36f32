using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace CommonUI
{
	/// <summary>
	/// Generated from FairyGUI Editor.
	/// 
	/// Copy this script to your project and configure UIConfig property on startup, e.g.
	/// FairyGUI.UIConfig.packageFileExtension = "fui";
	/// </summary>
	public class AlertSurePopupNode:GComponent
	{
		public AlertSureAdapterNode adapterNode;
		public const string URL = "ui://qplaitbvqqb0tadiyk";

		public static AlertSurePopupNode CreateInstance()
		{
			// The cast fails unless BindAll registered this type first.
			return (AlertSurePopupNode)UIPackage.CreateObject("CommonUI", "AlertSurePopupNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // AlertSurePopupWindow reads the title, content and confirm button through this child,
            // so index 0 must stay the adapter node.
            this.adapterNode = (AlertSureAdapterNode)this.GetChildAt(0);
    }
	}
}

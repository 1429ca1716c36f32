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
	public class AlertAdapterNode:GComponent
	{
		public AlertContentNode contentNode;
		public const string URL = "ui://qplaitbvg7oo0";

		/// <summary>
		/// The cast only succeeds if CommonUIBinder.BindAll has registered this type before the
		/// object is created.
		/// </summary>
		public static AlertAdapterNode CreateInstance()
		{
			return (AlertAdapterNode)UIPackage.CreateObject("CommonUI", "AlertAdapterNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // Child 0 in the layout must stay an AlertContentNode, because children are bound by
            // position and not by name.
            this.contentNode = (AlertContentNode)this.GetChildAt(0);
    }
	}
}

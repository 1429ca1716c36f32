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
	public class AlertNode:GComponent
	{
		public AlertAdapterNode adapterNode;
		public const string URL = "ui://qplaitbvqqb0tadiyl";

		public static AlertNode CreateInstance()
		{
			// The cast fails unless BindAll registered this type first.
			return (AlertNode)UIPackage.CreateObject("CommonUI", "AlertNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // SimpleAlertWindow reaches every alert control through this child, so index 0 must
            // stay an AlertAdapterNode.
            this.adapterNode = (AlertAdapterNode)this.GetChildAt(0);
    }
	}
}

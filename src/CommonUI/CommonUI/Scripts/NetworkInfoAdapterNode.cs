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
	public class NetworkInfoAdapterNode:GComponent
	{
		public NetworkInfoNode mainNode;
		public const string URL = "ui://qplaitbv10h1atadj06";

		public static NetworkInfoAdapterNode CreateInstance()
		{
			return (NetworkInfoAdapterNode)UIPackage.CreateObject("CommonUI", "NetworkInfoAdapterNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // Child 0 must stay a NetworkInfoNode, which BindAll must also register.
            this.mainNode = (NetworkInfoNode)this.GetChildAt(0);
    }
	}
}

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
	public class NetworkInfoMainNode:GComponent
	{
		public NetworkInfoAdapterNode adapterNode;
		public const string URL = "ui://qplaitbv10h1atadj08";

		public static NetworkInfoMainNode CreateInstance()
		{
			return (NetworkInfoMainNode)UIPackage.CreateObject("CommonUI", "NetworkInfoMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // Child 0 must stay a NetworkInfoAdapterNode, which BindAll must also register, or
            // this cast fails.
            this.adapterNode = (NetworkInfoAdapterNode)this.GetChildAt(0);
    }
	}
}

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
	public class GetRewardMainNode:GComponent
	{
		public GetRewardAdapterNode adapterNode;
		public const string URL = "ui://qplaitbvonkbtadizp";

		public static GetRewardMainNode CreateInstance()
		{
			return (GetRewardMainNode)UIPackage.CreateObject("CommonUI", "GetRewardMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // Child 0 must stay a GetRewardAdapterNode, which BindAll must also register.
            this.adapterNode = (GetRewardAdapterNode)this.GetChildAt(0);
    }
	}
}

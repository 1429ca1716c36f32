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
	public class GetRewardAdapterNode:GComponent
	{
		public GetRewardNode mainNode;
		public GButton closeButton;
		public const string URL = "ui://qplaitbvonkbtadizo";

		public static GetRewardAdapterNode CreateInstance()
		{
			// The cast fails unless BindAll registered this type first.
			return (GetRewardAdapterNode)UIPackage.CreateObject("CommonUI", "GetRewardAdapterNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // Child 0 must be a GetRewardNode and child 1 the close button, in layout order.
            this.mainNode = (GetRewardNode)this.GetChildAt(0);
            this.closeButton = (GButton)this.GetChildAt(1);
    }
	}
}

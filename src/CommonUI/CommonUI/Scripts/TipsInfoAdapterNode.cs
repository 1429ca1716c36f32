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
	public class TipsInfoAdapterNode:GComponent
	{
		public GButton fullScreenCloseButton;
		public TipsInfoNode mainNode;
		public GButton closeButton;
		public const string URL = "ui://qplaitbvmn2otadizl";

		public static TipsInfoAdapterNode CreateInstance()
		{
			// The cast fails unless BindAll registered this type first.
			return (TipsInfoAdapterNode)UIPackage.CreateObject("CommonUI", "TipsInfoAdapterNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // The full-screen button at index 0 draws beneath the main node. The close button at
            // index 2 draws on top.
            this.fullScreenCloseButton = (GButton)this.GetChildAt(0);
            this.mainNode = (TipsInfoNode)this.GetChildAt(1);
            this.closeButton = (GButton)this.GetChildAt(2);
    }
	}
}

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
	public class IAPTransactionAdapterNode:GComponent
	{
		public GButton fullScreenCloseButton;
		public IAPTransactionGetNode mainNode;
		public const string URL = "ui://qplaitbvs3i4tadiz2";

		public static IAPTransactionAdapterNode CreateInstance()
		{
			// The cast fails unless BindAll registered this type first.
			return (IAPTransactionAdapterNode)UIPackage.CreateObject("CommonUI", "IAPTransactionAdapterNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // A lower index draws beneath, so the full-screen button sits behind the main node.
            // Child 1 must be an IAPTransactionGetNode.
            this.fullScreenCloseButton = (GButton)this.GetChildAt(0);
            this.mainNode = (IAPTransactionGetNode)this.GetChildAt(1);
    }
	}
}

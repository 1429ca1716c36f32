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
	public class IAPTransactionMainNode:GComponent
	{
		public IAPTransactionAdapterNode adapterNode;
		public const string URL = "ui://qplaitbvs3i4tadizb";

		public static IAPTransactionMainNode CreateInstance()
		{
			return (IAPTransactionMainNode)UIPackage.CreateObject("CommonUI", "IAPTransactionMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // Child 0 must stay an IAPTransactionAdapterNode, which BindAll must also register.
            this.adapterNode = (IAPTransactionAdapterNode)this.GetChildAt(0);
    }
	}
}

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
	public class IAPTransactionRewardIconNode:GComponent
	{
		public IAPTransactionRewardIconNode1 cellNode;
		public const string URL = "ui://qplaitbvs3i4tadiz6";

		public static IAPTransactionRewardIconNode CreateInstance()
		{
			return (IAPTransactionRewardIconNode)UIPackage.CreateObject("CommonUI", "IAPTransactionRewardIconNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // Child 0 must be an IAPTransactionRewardIconNode1, and BindAll must register that
            // type too, or this cast fails.
            this.cellNode = (IAPTransactionRewardIconNode1)this.GetChildAt(0);
    }
	}
}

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
	public class IAPTransactionGetNode:GComponent
	{
		public GTextField titleLabel;
		public GList list;
		public GButton getBtn;
		public GRichTextField contentLabel;
		public const string URL = "ui://qplaitbvs3i4tadiz3";

		public static IAPTransactionGetNode CreateInstance()
		{
			return (IAPTransactionGetNode)UIPackage.CreateObject("CommonUI", "IAPTransactionGetNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // Child 0 is left unbound, so the bindings run from index 1 to 4 in layout order.
            this.titleLabel = (GTextField)this.GetChildAt(1);
            this.list = (GList)this.GetChildAt(2);
            this.getBtn = (GButton)this.GetChildAt(3);
            this.contentLabel = (GRichTextField)this.GetChildAt(4);
    }
	}
}

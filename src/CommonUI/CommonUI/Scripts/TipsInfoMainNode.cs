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
	public class TipsInfoMainNode:GComponent
	{
		public TipsInfoAdapterNode adapterNode;
		public const string URL = "ui://qplaitbvmn2otadizm";

		public static TipsInfoMainNode CreateInstance()
		{
			return (TipsInfoMainNode)UIPackage.CreateObject("CommonUI", "TipsInfoMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // Child 0 must stay a TipsInfoAdapterNode, which BindAll must also register.
            this.adapterNode = (TipsInfoAdapterNode)this.GetChildAt(0);
    }
	}
}

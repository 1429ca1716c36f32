/*
 * Holds the shop wrapper as child 0 of a ShopProductUI component, casting it to its typed class
 * once the base XML construction has created the children.
 */
using FairyGUI;
using UnityEngine;

namespace ShopProductUI
{
	public class ShopProductMainNode: FairyGUI.GComponent
	{
		public ShopProductAdapterNode adapterNode;
		public const string URL = "ui://ga8a8pe0qqb013";

		public static ShopProductMainNode CreateInstance()
		{
			return (ShopProductMainNode)UIPackage.CreateObject("ShopProductUI", "ShopProductMainNode");
		}

		public ShopProductMainNode()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			adapterNode = (ShopProductAdapterNode)GetChildAt(0);
		}
	}
}

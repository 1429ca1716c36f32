/*
 * Binds the title label and product list of the shop content component. These are children 2 and
 * 3, taken by position after base XML construction; children 0 and 1 stay unbound.
 */
using FairyGUI;
using UnityEngine;

namespace ShopProductUI
{
	public class ShopProductNode: FairyGUI.GComponent
	{
		public FairyGUI.GTextField titleLabel;
		public FairyGUI.GList list;
		public const string URL = "ui://ga8a8pe0h276w";

		public static ShopProductNode CreateInstance()
		{
			return (ShopProductNode)UIPackage.CreateObject("ShopProductUI", "ShopProductNode");
		}

		public ShopProductNode()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			titleLabel = (FairyGUI.GTextField)GetChildAt(2);
			list = (FairyGUI.GList)GetChildAt(3);
		}
	}
}

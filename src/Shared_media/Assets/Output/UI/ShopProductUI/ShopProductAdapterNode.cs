/*
 * Gives typed access to the shop wrapper in the ShopProductUI package. After base XML
 * construction, child 0 becomes the content node, child 1 the resource label and child 2 the close
 * button.
 */
using FairyGUI;
using UnityEngine;

namespace ShopProductUI
{
	public class ShopProductAdapterNode: FairyGUI.GComponent
	{
		public ShopProductNode mainNode;
		public FairyGUI.GLabel resourceNode;
		public FairyGUI.GButton closeButton;
		public const string URL = "ui://ga8a8pe0h276j";

		public static ShopProductAdapterNode CreateInstance()
		{
			return (ShopProductAdapterNode)UIPackage.CreateObject("ShopProductUI", "ShopProductAdapterNode");
		}

		public ShopProductAdapterNode()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			mainNode = (ShopProductNode)GetChildAt(0);
			resourceNode = (FairyGUI.GLabel)GetChildAt(1);
			closeButton = (FairyGUI.GButton)GetChildAt(2);
		}
	}
}

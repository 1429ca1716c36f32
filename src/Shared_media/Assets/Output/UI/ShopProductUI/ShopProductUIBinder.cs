/*
 * Maps each ShopProductUI package URL to its component class, so UIPackage creates those classes
 * instead of plain components. BindAll must run before any of these nodes is created; otherwise
 * casts such as the one in a CreateInstance would throw.
 */
using FairyGUI;

namespace ShopProductUI
{
	public class ShopProductUIBinder
	{
		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension(ShopProductMainNode.URL, typeof(ShopProductMainNode));
			UIObjectFactory.SetPackageItemExtension(ShopProductAdapterNode.URL, typeof(ShopProductAdapterNode));
			UIObjectFactory.SetPackageItemExtension(ShopProductNode.URL, typeof(ShopProductNode));
			UIObjectFactory.SetPackageItemExtension(ShopExchangeNode.URL, typeof(ShopExchangeNode));
			UIObjectFactory.SetPackageItemExtension(ShopGemNode.URL, typeof(ShopGemNode));
			UIObjectFactory.SetPackageItemExtension(ShopProductCellNode.URL, typeof(ShopProductCellNode));
			UIObjectFactory.SetPackageItemExtension(ShopExchangeChestNode.URL, typeof(ShopExchangeChestNode));
			UIObjectFactory.SetPackageItemExtension(ChestCellNode.URL, typeof(ChestCellNode));
			UIObjectFactory.SetPackageItemExtension(ChestOpenBtn.URL, typeof(ChestOpenBtn));
		}
	}
}

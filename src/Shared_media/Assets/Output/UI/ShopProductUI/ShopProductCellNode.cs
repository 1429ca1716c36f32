/*
 * Shows one shop product as a FairyGUI button. ReloadData stores the config, picks the icon page
 * from the product id and writes the reward amount. It then chooses between an in-game cost view
 * and a store price view.
 */
using FairyGUI;
using UnityEngine;
using UnityEngine.Purchasing;

namespace ShopProductUI
{
	public class ShopProductCellNode: FairyGUI.GButton
	{
		public ShopProductConfig Config;
		public ShopProductConfig shopProductConfig;
		public FairyGUI.Controller status;
		public FairyGUI.Controller iconStatus;
		public GLoader iconNode;
		public GTextField label1;
		public GTextField label2;
		public GTextField label3;
		public const string URL = "ui://ga8a8pe0h2766";

		public override void Dispose ()
		{
			base.Dispose ();
		}
		
		public void ReloadData (ShopProductConfig config)
		{
			Config = config;
			iconStatus.selectedPage = config.ProductId.ToString();
			label1.text = ObjectConvert.toMPString (Config.RewardKeyCount.Count, 999d);
			// A null store identifier means an in-game purchase: label2 shows the cost and status
			// page 0 is selected. Otherwise page 1 shows the price in label3.
			if (Config.ProductIdentifier == null) {
				label2.text = ObjectConvert.toMPString (Config.CostKeyCount.Count, 999d);
				status.selectedIndex = 0;
			} else {
				status.selectedIndex = 1;
				Product mProduct = SingletonData<GamePurchasing.IAPManager>.Instance.GetProduct (Config.ProductIdentifier);
				// When the store returns no product for the identifier, the config's Price is
				// formatted into a localized template instead of using the store's localized price
				// string.
				label3.text = ObjectConvert.isNull (mProduct) ? 
					string.Format (Common.LocalizedStringForKey ("$ {0}", true), Config.Price) : mProduct.metadata.localizedPriceString;
			}
		}
		
		public static ShopProductCellNode CreateInstance ()
		{
			return (ShopProductCellNode)UIPackage.CreateObject ("ShopProductUI", "ShopProductCellNode");
		}

		public ShopProductCellNode ()
		{
		}
		
		public override void ConstructFromXML (FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML (xml);
			
			status = GetControllerAt (0);
			iconStatus = GetControllerAt(1);
			iconNode = (GLoader)GetChildAt (2);
			label1 = (GTextField)GetChildAt (3);
			label2 = (GTextField)GetChildAt (6);
			label3 = (GTextField)GetChildAt (8);
		}
	}
}

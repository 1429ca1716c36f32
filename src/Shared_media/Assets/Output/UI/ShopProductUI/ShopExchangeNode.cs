/*
 * Builds two shop pages on FairyGUI lists. The exchange page shows two fixed products; on click it
 * checks resources, spends gems, grants the reward and shows an alert. The gem page lists gem
 * products and starts a store purchase on click. It also reacts to notification-center messages
 * for purchase results, store initialization and failures. Both classes wire their handlers in
 * Awake, during resource construction, and rely on reload being called with the education data
 * before cells render or clicks are handled.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using CommonUI;

namespace ShopProductUI
{
	public class ShopExchangeNode: FairyGUI.GComponent
	{
		/// <summary>
		/// Set by reload, then compared by reference in clickItemEvent to tell which of the two
		/// cells was clicked.
		/// </summary>
		private ShopProductConfig _goldConfig;
		private ShopProductConfig _energyConfig;
		public FairyGUI.GList list;
		public const string URL = "ui://ga8a8pe08nzp1f";

		
		/// <summary>
		/// Awake runs after the base resource construction has bound list, so the renderer and
		/// click handler attach to a live list.
		/// </summary>
		override public void ConstructFromResource ()
		{
			base.ConstructFromResource ();
			Awake ();
		}
        public override void Dispose ()
		{
			OnDestroy ();
			base.Dispose ();
		}

		#region Custom Code

		private void Awake ()
		{
			list.itemRenderer = itemRenderer;
			list.onClickItem.Add (clickItemEvent);
		}
        	
		private void OnDestroy ()
		{
		}
		
		/// <summary>
		/// Slot 0 shows the gold product and every other slot shows the energy product; reload sets
		/// exactly two slots.
		/// </summary>
		private void itemRenderer (int index, GObject obj)
		{
			var node = obj as ShopProductCellNode;
			if (index == 0) {
				node.ReloadData (_goldConfig);
			} else {
				node.ReloadData (_energyConfig);
			}
		}
		
		public EducationData educationData { get; private set; }
		
		/// <summary>
		/// Both configs are fetched before numItems is assigned, because assigning it renders cells
		/// through itemRenderer, which reads them.
		/// </summary>
		public void reload (EducationData educationData)
		{
			this.educationData = educationData;
			_goldConfig = DataHandler<ShopDataHandler>.Instance.GetShopProductConfig ("resourceGold");
			_energyConfig = DataHandler<ShopDataHandler>.Instance.GetShopProductConfig ("resourceEnergy");
			list.numItems = 2;
		}
		
		private void clickItemEvent (EventContext context)
		{
			var node = context.data as ShopProductCellNode;
			// Clicks on cells that are not product cells, or that have no config yet, are ignored.
			if (node == null || node.Config == null) {
				return;
			}

			// Any config other than the gold one is treated as the energy purchase.
			if (node.Config == _goldConfig) {
				buyGoldEvent ();
			} else {
				buyEnergyEvent ();
			}
		}
		
		private void buyGoldEvent ()
		{
			// A non-OK code from the resource check stops the purchase and shows a notice. Only on
			// OK are gems spent and the reward claimed, in that order, before a localized alert
			// with an empty title opens.
			ServerErrorCode errorCode = _goldConfig.CheckResourceEnough;
			if (errorCode != ServerErrorCode.OK) {
				EducationUI.EducationNode.Instance.showNoticeInformationNodeByErrorCode (errorCode, false);
			} else {
				educationData.costGem (_goldConfig.CostKeyCount.Count);
				educationData.claimShopProductReward(_goldConfig);
				var window = new CommonUI.SimpleAlertWindow (string.Empty, Common.LocalizedStringForKey ("购买成功！", true));
				SingletonData<PopupManager>.Instance.ShowWindow (window);
			}
		}
		
		private void buyEnergyEvent ()
		{
			ServerErrorCode errorCode = _energyConfig.CheckResourceEnough;
			if (errorCode != ServerErrorCode.OK) {
				EducationUI.EducationNode.Instance.showNoticeInformationNodeByErrorCode (errorCode, false);
			} else {
				educationData.costGem (_energyConfig.CostKeyCount.Count);
				educationData.claimShopProductReward(_energyConfig);
				var window = new CommonUI.SimpleAlertWindow (string.Empty, Common.LocalizedStringForKey ("购买成功！", true));
				SingletonData<PopupManager>.Instance.ShowWindow (window);
			}
		}

		#endregion

		public static ShopExchangeNode CreateInstance ()
		{
			return (ShopExchangeNode)UIPackage.CreateObject ("ShopProductUI", "ShopExchangeNode");
		}

		public ShopExchangeNode ()
		{
		}

		public override void ConstructFromXML (FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML (xml);

			list = (FairyGUI.GList)GetChildAt (1);
		}
	}
	
	/// <summary>
	/// Lists the gem products for store purchase and listens for store notifications while alive.
	/// </summary>
	public class ShopGemNode: FairyGUI.GComponent
	{
		/// <summary>
		/// Set to true when a gem purchase result is handled in BuyGemResult.
		/// </summary>
		public bool stopUpdateGem = false;
		private List<ShopProductConfig> _shopList;
		public FairyGUI.GList list;
		public const string URL = "ui://ga8a8pe08nzp1g";
		
		override public void ConstructFromResource ()
		{
			base.ConstructFromResource ();
			Awake ();
		}
        public override void Dispose ()
		{
			OnDestroy ();
			base.Dispose ();
		}

		#region Custom Code

		private void Awake ()
		{
			list.itemRenderer = itemRenderer;
			list.onClickItem.Add (clickItemEvent);
			GameLib.NotificationCenter.NotificationCenter.Default.Register ("BuyProductResult", this, BuyProduct); 
			GameLib.NotificationCenter.NotificationCenter.Default.Register ("PurchaseInitialized", this, PurchaseInitialized); 
			GameLib.NotificationCenter.NotificationCenter.Default.Register ("PurchaseFailed", this, PurchaseFailed); 
		}
        	
		private void OnDestroy ()
		{
			// Removes the three registrations made in Awake, keyed by message name and this node
			// as observer.
			GameLib.NotificationCenter.NotificationCenter.Default.RemoveRegister ("BuyProductResult", this, null); 
			GameLib.NotificationCenter.NotificationCenter.Default.RemoveRegister ("PurchaseInitialized", this, null);
			GameLib.NotificationCenter.NotificationCenter.Default.RemoveRegister ("PurchaseFailed", this, null);
		}
		
		private void itemRenderer (int index, GObject obj)
		{
			var node = obj as ShopProductCellNode;
			node.ReloadData (_shopList [index]);
		}
		
		public EducationData educationData { get; private set; }
		
		public void reload (EducationData educationData)
		{
			this.educationData = educationData;
			// The list length follows the product count, so itemRenderer indexes _shopList
			// directly by slot.
			_shopList = DataHandler<ShopDataHandler>.Instance.GetShopProducts ("resourceGem");
			list.numItems = _shopList.Count;
		}
		
		private void clickItemEvent (EventContext context)
		{
			var node = context.data as ShopProductCellNode;
			// Cells without a store product identifier are ignored here.
			if (node == null || ObjectConvert.isNull (node.Config.ProductIdentifier)) {
				return;
			}

			// On a false return from PurchaseProduct, an alert is shown whose text depends on
			// billingDisabled.
			if (!SingletonData<GamePurchasing.IAPManager>.Instance.PurchaseProduct (node.Config.ProductIdentifier)) {
				string desc = SingletonData<GamePurchasing.IAPManager>.Instance.billingDisabled ? 
					Common.LocalizedStringForKey ("Please login to Google Service to make the purchase", true) : 
						Common.LocalizedStringForKey ("Purchase failed!", true);
				var window = new CommonUI.SimpleAlertWindow (string.Empty, desc);
				SingletonData<PopupManager>.Instance.ShowWindow (window);
			}
		}
		
		private void BuyProduct (GameLib.NotificationCenter.NotificationMessage msg)
		{
			// Only gem-type configs are handled. A missing config is logged, and other types are
			// ignored here.
			ShopProductConfig config = msg.UserInfo as ShopProductConfig;
			if (config == null) {
				Debug.Log ("Product Data is Null!!!");
				return;
			}
			if (config.Type == "resourceGem") {
				BuyGemResult (config);
			}
		}
		
		private void BuyGemResult (ShopProductConfig productConfig)
		{
			// The open shop window is looked up before the transaction window is shown, so its
			// view can be reloaded once the transaction window leaves the stage. If no shop window
			// is open, nothing reloads.
			var window = SingletonData<PopupManager>.Instance.GetWindow ("ShopProductMainNode") as ShopProductWindow;
			stopUpdateGem = true;
			var win = new IAPTransactionWindow ();
			win.addRemovedFromStageEvent (() => {
				if (window != null) {
					window.reloadView ();
				}
			});
			SingletonData<PopupManager>.Instance.ShowWindow (win);
		}
		
		private void PurchaseInitialized (GameLib.NotificationCenter.NotificationMessage msg)
		{
			// Rebuilds the gem list when the store finishes initializing, so cells render again
			// and can read store prices.
			_shopList = DataHandler<ShopDataHandler>.Instance.GetShopProducts ("resourceGem");
			list.numItems = _shopList.Count;
		}
		
		private void PurchaseFailed (GameLib.NotificationCenter.NotificationMessage msg)
		{
			// Notifications whose source is not a store product are logged and dropped; otherwise
			// UserInfo is cast to the failure reason.
			if (!(msg.Source is UnityEngine.Purchasing.Product)) {
				Debug.Log ("Product is Null!!!");
				return;
			}
			UnityEngine.Purchasing.PurchaseFailureReason error = (UnityEngine.Purchasing.PurchaseFailureReason)msg.UserInfo;
			// Unavailable purchasing and user cancellation end silently; every other reason shows
			// a localized connection alert.
			switch (error) {
			case UnityEngine.Purchasing.PurchaseFailureReason.PurchasingUnavailable:
				break;
			case UnityEngine.Purchasing.PurchaseFailureReason.UserCancelled:
				break;
			default:
				var window = new CommonUI.SimpleAlertWindow (string.Empty, Common.LocalizedStringForKey ("Cannot connect to iTunes Store, please try it later.", true));
				SingletonData<PopupManager>.Instance.ShowWindow (window);
				break;
			}
		}

		#endregion

		public static ShopGemNode CreateInstance ()
		{
			return (ShopGemNode)UIPackage.CreateObject ("ShopProductUI", "ShopGemNode");
		}

		public ShopGemNode ()
		{
		}

		public override void ConstructFromXML (FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML (xml);

			list = (FairyGUI.GList)GetChildAt (1);
		}
	}
}

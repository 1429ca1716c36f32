/*
 * Runs in-app purchasing on top of Unity IAP. Initialize registers server-supplied products and
 * starts UnityPurchasing, and the store then calls back OnInitialized or OnInitializeFailed
 * through IStoreListener. PurchaseProduct records an IAPData entry per store product ID in
 * _iapDatas before starting the store purchase, and ProcessPurchase later finds that entry, checks
 * the receipt locally and sends it to the game server over HTTP for iOS or Google Play. The server
 * handlers mark the entry as verified or failed, confirm and drop failed ones through
 * RemoveTransaction, and post NotificationCenter messages such as "NetworkLoading" and
 * "PurchaseResult" for the UI. OnInit must run before any lookup, because it creates the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using GameHTTP;
using GameLib.NotificationCenter;
using GameSDK;
using FairyGUI;

namespace GamePurchasing
{
    /// <summary>
    /// Singleton that Unity IAP calls back through IStoreListener. Because AddTransaction reuses an
    /// existing entry, _iapDatas holds at most one entry per store product ID, and that entry also
    /// blocks a second purchase of the same product.
    /// </summary>
    public class IAPManager : SingletonData<IAPManager>, IStoreListener
    {
        /// <summary>
        /// Module name given as the first argument of every validation HTTPRequest.
        /// </summary>
        private const string WebSocketModulePay = "Pay";

        // Unity IAP objects 
        private IStoreController _controller;
        /// <summary>
        /// Assigned in OnInitialized and null until then, which is why SetApplicationUserName and
        /// RestorePurchasedProducts check it before use.
        /// </summary>
        private IAppleExtensions m_AppleExtensions;
        private IGooglePlayStoreExtensions m_GooglePlayStoreExtensions;
#pragma warning disable 0168// variable declared but not used.
#pragma warning disable 0219// variable assigned but not used.
        /// <summary>
        /// Cached once in OnInit; ProcessPurchase uses it to pick the Google Play validation
        /// branch.
        /// </summary>
        private bool m_IsGooglePlayStoreSelected;
#pragma warning restore 0219// variable assigned but not used.
#pragma warning restore 0168// variable declared but not used.
        /// <summary>
        /// Built in Initialize from the store tangle data and the bundle identifier;
        /// ProcessPurchase uses it, so Initialize must run before any purchase is delivered.
        /// </summary>
        private CrossPlatformValidator validator;
        /// <summary>
        /// Purchases in flight. Entries are added by AddTransaction and removed by RemoveIAPData,
        /// either through RemoveTransaction or through OnPurchaseFailed.
        /// </summary>
        private List<IAPData> _iapDatas;
        /// <summary>
        /// Cleared by Initialize and set only when initialization fails with PurchasingUnavailable.
        /// </summary>
        public bool billingDisabled { get; private set; }

        /// <summary>
        /// True only on an Android player whose standard purchasing module targets Google Play; the
        /// editor and all other platforms give false.
        /// </summary>
        public static bool IsGooglePlayStoreSelected()
        {
            var currentAppStore = StandardPurchasingModule.Instance().appStore;
            return Application.platform == RuntimePlatform.Android && currentAppStore == AppStore.GooglePlay;
        }

        /// <summary>
        /// Returns a new list each call, which is empty when no entry has reached Verified.
        /// </summary>
        public List<IAPData> GetVerifiedIAPData()
        {
            return _iapDatas.FindAll((x) =>
            {
                return x.status == IAPStatus.Verified;
            });
        }

        /// <summary>
        /// Linear scan that returns the first entry whose store product ID matches, or null when
        /// there is none; PurchaseProduct uses the null case to allow a new purchase.
        /// </summary>
        public IAPData GetIAPDataByStoreProductID(string storeProductID)
        {
            IAPData result = null;
            for (int i = 0; i < _iapDatas.Count; i++)
            {
                IAPData item = _iapDatas.objectValue(i);
                if (item.storeProductID.Equals(storeProductID))
                {
                    result = item;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Matches on transactionID, which ProcessPurchase may replace with Apple's original
        /// transaction identifier before the request is sent; the handlers look up the
        /// transactionId they sent, so both sides use the same value.
        /// </summary>
        private IAPData GetIAPDataByTransactionID(string transactionID)
        {
            IAPData result = null;
            for (int i = 0; i < _iapDatas.Count; i++)
            {
                IAPData item = _iapDatas.objectValue(i);
                if (item.transactionID.Equals(transactionID))
                {
                    result = item;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Null until OnInitialized has stored the controller.
        /// </summary>
        public Product[] GetProducts()
        {
            if (_controller == null)
            {
                return null;
            }
            return _controller.products.all;
        }

        /// <summary>
        /// Null before initialization, and also when no registered product has this store-specific
        /// ID.
        /// </summary>
        public Product GetProduct(string storeProductID)
        {
            if (_controller == null)
            {
                return null;
            }
            return _controller.products.WithStoreSpecificID(storeProductID);
        }

        /// <summary>
        /// Creates the empty entry list and caches the store selection, so
        /// IsGooglePlayStoreSelected is evaluated once per singleton.
        /// </summary>
        protected override void OnInit()
        {
            Debug.Log("IAPManager OnInit");
            _iapDatas = new List<IAPData>();
            m_IsGooglePlayStoreSelected = IsGooglePlayStoreSelected();
        }

        /// <summary>
        /// Initialize IAP products.
        /// </summary>
        /// <param name="products">with key productId, productIdentifier, productType</param>
        public void Initialize(List<Dictionary<string, object>> products)
        {
            // Builder for the standard module; every product added below is handed to
            // UnityPurchasing.Initialize at the end.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            var bundleId = Application.identifier;

            // Create a validator for android and apple platform.
            validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), UnityChannelTangle.Data(), bundleId);

            // Add products to the builder
            Debug.Log("Request items:");
            // Each dictionary needs an int "productId", a string "productIdentifier" and an int
            // "productType". For example, productId 3 with identifier "gem_pack" registers product
            // "3", whose store ID is "gem_pack" on both the Apple and Google stores.
            for (int i = 0; i < products.Count; i++)
            {
                Dictionary<string, object> product = products.dictionaryValue(i);
                var productId = product.intValue("productId");
                var productIdentifier = product.stringValue("productIdentifier");
                // The raw int is cast straight to Unity's ProductType enum, where 0 is Consumable,
                // 1 is NonConsumable and 2 is Subscription.
                var productType = (ProductType)product.intValue("productType");
                builder.AddProduct(productId.ToString(), productType, new IDs
                {
                    { productIdentifier, AppleAppStore.Name },
                    { productIdentifier, GooglePlay.Name },
                });
                Debug.Log(string.Format("productId: {0}, productIdentifier: {1} productType: {2}", productId, productIdentifier, productType));
            }
            // Cleared before initializing again, so a PurchasingUnavailable result from an earlier
            // attempt does not persist.
            billingDisabled = false;

            // Start initializing
            UnityPurchasing.Initialize(this, builder);
        }

        /// <summary>
        /// Call OnInitialized when IAPManager is initialized.
        /// </summary>
        /// <param name="controller"></param>
        /// <param name="extensions"></param>
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Stored before InitUI posts "PurchaseInitialized", so listeners of that message can
            // already call GetProduct and PurchaseProduct.
            _controller = controller;
            m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
            m_GooglePlayStoreExtensions = extensions.GetExtension<IGooglePlayStoreExtensions>();
            InitUI(controller.products.all);

            // On Apple platforms we need to handle deferred purchases caused by Apple's Ask to Buy feature.
            // On non-Apple platforms this will have no effect; OnDeferred will never be called.
            m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

            // Fetch the Apple store-specific subscription paymentJSON data. Null if the store is not Apple https://docs.unity3d.com/Manual/UnityIAPAppleIntroductoryOffers.html
            Dictionary<string, string> introductory_info_dict = m_AppleExtensions.GetIntroductoryPriceDictionary();

            Debug.Log("Available items:");
            // Only products available to purchase are logged. Among those, each subscription whose
            // receipt passes getSubscriptionInfoByProduct posts its expiry time.
            foreach (var item in controller.products.all)
            {
                if (item.availableToPurchase)
                {
                    Debug.Log(string.Join(" - ",
                        new[]
                        {
                                item.metadata.localizedTitle,
                                item.metadata.localizedDescription,
                                item.metadata.isoCurrencyCode,
                                item.metadata.localizedPrice.ToString(),
                                item.metadata.localizedPriceString,
                                item.transactionID,
                                item.receipt
                        }));

                    //this is the usage of SubscriptionManager class
                    SubscriptionInfo info = getSubscriptionInfoByProduct(item, introductory_info_dict);
                    // Null whenever the product has no receipt, is not a subscription, or has a
                    // receipt format the checks reject.
                    if (info != null)
                    {
                        NotificationCenter.Default.Post("UpdateSubscriptionExpireTime", null, info.getExpireDate().greenwichTimestamp());
                    }
                }

            }
        }

        //this is the usage of SubscriptionManager class
        public SubscriptionInfo getSubscriptionInfoByProduct(Product item, Dictionary<string, string> introductory_info_dict = null)
        {
            // The checks run in this order: the product must have a receipt, it must be a
            // subscription, and its receipt must pass
            // checkIfProductIsAvailableForSubscriptionManager. Each failure is logged and returns
            // null.
            if (item.receipt == null)
            {
                Debug.Log("the product should have a valid receipt");
                return null;
            }

            //The product is a subscription product
            if (item.definition.type != UnityEngine.Purchasing.ProductType.Subscription)
            {
                Debug.Log("the product is not a subscription product");
                return null;
            }

            if (!checkIfProductIsAvailableForSubscriptionManager(item.receipt))
            {
                Debug.Log("This product is not available for SubscriptionManager class, only products that are purchase by 1.19+ SDK can use this class.");
                return null;
            }

            // When no dictionary is passed in, it is fetched from the Apple extension, so this
            // path needs OnInitialized to have run first.
            if (introductory_info_dict == null)
            {
                introductory_info_dict = m_AppleExtensions.GetIntroductoryPriceDictionary();
            }
            // Null when the dictionary is missing or has no entry for this store ID;
            // SubscriptionManager then works without introductory price data.
            string intro_json = (introductory_info_dict == null || !introductory_info_dict.ContainsKey(item.definition.storeSpecificId)) ? null : introductory_info_dict[item.definition.storeSpecificId];
            SubscriptionManager p = new SubscriptionManager(item, intro_json);
            SubscriptionInfo info = p.getSubscriptionInfo();

            Debug.Log("product id is: " + info.getProductId());
            Debug.Log("purchase date is: " + info.getPurchaseDate());
            Debug.Log("subscription next billing date is: " + info.getExpireDate());
            Debug.Log("is subscribed? " + info.isSubscribed().ToString());
            Debug.Log("is expired? " + info.isExpired().ToString());
            Debug.Log("is cancelled? " + info.isCancelled());
            Debug.Log("product is in free trial peroid? " + info.isFreeTrial());
            Debug.Log("product is auto renewing? " + info.isAutoRenewing());
            Debug.Log("subscription remaining valid time until next billing date is: " + info.getRemainingTime());
            Debug.Log("is this product in introductory price period? " + info.isIntroductoryPricePeriod());
            Debug.Log("the product introductory localized price is: " + info.getIntroductoryPrice());
            Debug.Log("the product introductory price period is: " + info.getIntroductoryPricePeriod());
            Debug.Log("the number of product introductory price period cycles is: " + info.getIntroductoryPricePeriodCycles());
            return info;
        }

        //this is just for demostrate SubscriptionManager wrapper class can only be used for the products that are bought by 1.19+ SDK
        private bool checkIfProductIsAvailableForSubscriptionManager(string receipt)
        {
            // The receipt is a JSON wrapper that needs both "Store" and "Payload". A Google
            // payload must contain a "json" string, which must contain a "developerPayload"
            // string, which in turn must have both "is_free_trial" and
            // "has_introductory_price_trial". Apple, Amazon and Mac stores are accepted with any
            // non-null payload, and any other store gives false.
            Dictionary<string, object> receipt_wrapper = (Dictionary<string, object>)MiniJson.JsonDecode(receipt);
            if (!receipt_wrapper.ContainsKey("Store") || !receipt_wrapper.ContainsKey("Payload"))
            {
                Debug.Log("The product receipt does not contain enough information");
                return false;
            }
            string store = (string)receipt_wrapper["Store"];
            string payload = (string)receipt_wrapper["Payload"];

            if (payload != null)
            {
                switch (store)
                {
                    case GooglePlay.Name:
                        {
                            var payload_wrapper = (Dictionary<string, object>)MiniJson.JsonDecode(payload);
                            if (!payload_wrapper.ContainsKey("json"))
                            {
                                Debug.Log("The product receipt does not contain enough information, the 'json' field is missing");
                                return false;
                            }
                            var original_json_payload_wrapper = (Dictionary<string, object>)MiniJson.JsonDecode((string)payload_wrapper["json"]);
                            if (original_json_payload_wrapper == null || !original_json_payload_wrapper.ContainsKey("developerPayload"))
                            {
                                Debug.Log("The product receipt does not contain enough information, the 'developerPayload' field is missing");
                                return false;
                            }

                            //The developerPayload json object is available since 1.19+, so if this object doesn't exist, or if there is no product info in this object, we know this product is not purchased by 1.19+ or introductory info is missing.
                            var developerPayloadJSON = (Dictionary<string, object>)MiniJson.JsonDecode((string)original_json_payload_wrapper["developerPayload"]);
                            if (developerPayloadJSON == null || !developerPayloadJSON.ContainsKey("is_free_trial") ||
                                !developerPayloadJSON.ContainsKey("has_introductory_price_trial"))
                            {
                                Debug.Log("The product receipt does not contain enough information, the product is not purchased using 1.19 or later");
                                return false;
                            }
                            return true;
                        }
                    case AppleAppStore.Name:
                    case AmazonApps.Name:
                    case MacAppStore.Name:
                        return true;
                    default:
                        return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Dispath PurchaseInitialized message when IAPManager is initialized.
        /// </summary>
        /// <param name="items"></param>
        private void InitUI(IEnumerable<Product> items)
        {
            // The product list is not used here; the method only posts the message.
            NotificationCenter.Default.Post("PurchaseInitialized");
        }

        /// <summary>
        /// Set iOS store application username.
        /// </summary>
        /// <param name="userId"></param>
        public void SetApplicationUserName(string userId)
        {
            // Does nothing before initialization, because the Apple extension is still null then.
            if (m_AppleExtensions != null)
            {
                m_AppleExtensions.SetApplicationUsername(userId);
            }
        }

        /// <summary>
        /// check if restore button needed
        /// </summary>
        /// <returns></returns>
        public bool NeedRestoreButton()
        {
            // True on macOS, iOS, tvOS and UWP players; false on Android, in the editor and on
            // every other platform.
            return Application.platform == RuntimePlatform.OSXPlayer ||
                       Application.platform == RuntimePlatform.IPhonePlayer ||
                       Application.platform == RuntimePlatform.tvOS ||
                       Application.platform == RuntimePlatform.WSAPlayerX86 ||
                       Application.platform == RuntimePlatform.WSAPlayerX64 ||
                       Application.platform == RuntimePlatform.WSAPlayerARM;
        }

        /// <summary>
        /// Purchase a product according to store product id
        /// </summary>
        /// <param name="storeProductID">the store product id of product going to purchase</param>
        public bool PurchaseProduct(string storeProductID)
        {
            // Returns false while an entry for this product already exists, so a purchase that is
            // in flight or not yet confirmed cannot be started twice.
            if (GetIAPDataByStoreProductID(storeProductID) != null)
            {
                return false;
            }
            Debug.LogFormat("GetIAPDataByStoreProductID {0}", storeProductID);
            var product = GetProduct(storeProductID);
            // Returns false when the product is unknown or the store is not initialized, and no
            // entry is created in that case.
            if (product == null || _controller == null)
            {
                return false;
            }
            // The entry is created before InitiatePurchase, so the ProcessPurchase callback reuses
            // it instead of creating a second one.
            AddTransaction(product);
            _controller.InitiatePurchase(product);
            // Shows the loading indicator; the validation handlers, OnPurchaseFailed and the
            // invalid-receipt branch hide it again.
            NotificationCenter.Default.Post("NetworkLoading", null, true);
            return true;
        }

        /// <summary>
        /// Call ProcessPurchase when a in-app purchase is complete and needs to be verified and confirmed.
        /// </summary>
        /// <param name="e">The arguments containing the purchase information.</param>
        /// <returns>An enumeration indicating whether IAPManager recognized a product purchase.</returns>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            Debug.Log("Purchase OK: " + e.purchasedProduct.definition.storeSpecificId);
            Debug.Log("Receipt: " + e.purchasedProduct.receipt);
            // Reuses the entry made by PurchaseProduct, or creates one for a purchase the store
            // delivers without a PurchaseProduct call in this session.
            var iapData = AddTransaction(e.purchasedProduct);
            if (iapData == null)
            {
                return PurchaseProcessingResult.Pending;
            }
            // An entry that is already Verifying returns Pending without sending another server
            // request, so a repeated delivery of the same purchase is not validated twice.
            if (iapData.status == IAPStatus.Verifying)
            {
                return PurchaseProcessingResult.Pending;
            }
            iapData.CompleteTransaction(e.purchasedProduct);
            iapData.VerifyTransaction(e.purchasedProduct);

            // verify is need login first, if the server is disabled, need relogin.
            if (DataHandler<UserBaseDataHandler>.Instance.IsNullData)
            {
                return PurchaseProcessingResult.Pending;
            }
            // On iOS, every Apple receipt that carries an original transaction identifier
            // overwrites transactionID. That is the ID then sent to the server and matched in
            // AppleIAPValidatingHandler. The method then falls through and returns Pending.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                var result = validator.Validate(e.purchasedProduct.receipt);
                foreach (IPurchaseReceipt productReceipt in result)
                {
                    AppleInAppPurchaseReceipt receipt = productReceipt as AppleInAppPurchaseReceipt;
                    if (receipt != null)
                    {
                        Debug.Log("set originalTransactionIdentifier " + receipt.originalTransactionIdentifier);
                        if (receipt.originalTransactionIdentifier != null)
                        {
                            iapData.transactionID = receipt.originalTransactionIdentifier;
                        }
                    }
                }
                AppleIAPValidating(iapData);
            }
            else if (m_IsGooglePlayStoreSelected)
            {
                // Google branch: a receipt that passes local validation goes to the server, and
                // the result stays Pending until RemoveTransaction confirms it.
                try
                {
                    //note that validate include ios and android platform
                    IPurchaseReceipt[] result = validator.Validate(e.purchasedProduct.receipt);

                    Debug.Log("Receipt is valid. Contents:");
                    foreach (IPurchaseReceipt productReceipt in result)
                    {
                        Debug.Log(productReceipt.productID);
                        Debug.Log(productReceipt.purchaseDate);
                        Debug.Log(productReceipt.transactionID);

                        GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
                        if (null != google)
                        {
                            Debug.Log(google.purchaseState);
                            Debug.Log(google.purchaseToken);
                        }

                        UnityChannelReceipt unityChannel = productReceipt as UnityChannelReceipt;
                        if (null != unityChannel)
                        {
                            Debug.Log(unityChannel.productID);
                            Debug.Log(unityChannel.purchaseDate);
                            Debug.Log(unityChannel.transactionID);
                        }

                        AppleInAppPurchaseReceipt apple = productReceipt as AppleInAppPurchaseReceipt;
                        if (null != apple)
                        {
                            Debug.Log(apple.originalTransactionIdentifier);
                            Debug.Log(apple.subscriptionExpirationDate);
                            Debug.Log(apple.cancellationDate);
                            Debug.Log(apple.quantity);
                        }
                    }
                    GoogleIAPValidating(iapData);
                    return PurchaseProcessingResult.Pending;
                }
                catch (IAPSecurityException ex)
                {
                    Debug.Log("Invalid receipt, not unlocking content. " + ex);
                    RemoveTransaction(iapData, false);
                    //CloseLoading
                    NotificationCenter.Default.Post("NetworkLoading", null, false);
                    return PurchaseProcessingResult.Complete;
                }
            }
            // Reached after the iOS branch, and on any store that is neither iOS nor Google Play,
            // leaving the purchase pending.
            return PurchaseProcessingResult.Pending;
        }

        /// <summary>
        /// Restore purchased products for Apple Store only.
        /// </summary>
        /// <param name="callback">A callback invoked when restore completed with bool param indicating the result</param>
        public void RestorePurchasedProducts(Action<bool> callback)
        {
            // Only Apple extensions can restore. Before initialization the callback is never
            // invoked.
            if (m_AppleExtensions != null)
            {
                m_AppleExtensions.RestoreTransactions(callback);
            }
        }

        /// <summary>
        /// Send validate request to our server
        /// </summary>
        /// <param name="data"></param>
        private void AppleIAPValidating(IAPData data)
        {
            // PopupType None leaves error handling to the handler. The transactionId parameter is
            // what the handler later reads back to find the entry, and userData carries the
            // product ID.
            HTTPRequest req = new HTTPRequest(WebSocketModulePay, "iosIapValidating", AppleIAPValidatingHandler);
            req.SetParams("device", CommonConfig.Device);
            req.SetParams("bundleId", "com.example.game");
            req.SetParams("transactionId", data.transactionID);
            req.SetParams("storeProductId", data.storeProductID);
            req.SetParams("price", data.price);
            req.SetParams("currency", data.currency);
            req.SetParams("receiptData", data.receipt);
            req.PopupType = ErrorPopupType.None;
            req.SetUserIdAsParam = true;
            req.userData = data.productId;
            req.RequestStart();
        }

        /// <summary>
        /// handle validate result
        /// </summary>
        /// <param name="request"></param>
        /// <param name="response"></param>
        private void AppleIAPValidatingHandler(HTTPRequest request, HTTPMessage response)
        {
            // A response with ErrorCode 0 is read for "status". Status 0 marks the entry verified
            // and tracks non-subscription purchases; any other status marks it failed and removes
            // it with confirmation. Subscriptions post their expiry time in both cases.
            string transactionId = request.Params.stringValue("transactionId");
            IAPData data = GetIAPDataByTransactionID(transactionId);
            if (response.ErrorCode == 0)
            {
                Dictionary<string, object> data_obj = response.Data.toDictionary();
                int status = data_obj.intValue("status");
                if (status == 0)
                {
                    data.VerifySuccess();
                    if (data.productType != ProductType.Subscription)
                    {
                        ChannelManager.Instance.TrackingPurchaseEvent(data);
                    }
                }
                else
                {
                    data.VerifyFailed();
                    RemoveTransaction(data);
                }
                if (data.productType == ProductType.Subscription)
                {
                    NotificationCenter.Default.Post("UpdateSubscriptionExpireTime", null, data.expireTime);
                }
            }
            else
            {
                data.VerifyUnkown();
                SendErrorMsg(response.ErrorCode.toInt());
            }
            // Both messages are posted on every outcome, which closes the indicator opened by
            // PurchaseProduct.
            NotificationCenter.Default.Post("NetworkLoading", null, false);
            NotificationCenter.Default.Post("PurchaseResult", request, response);
        }

        /// <summary>
        /// Send validate request to our server
        /// </summary>
        /// <param name="data"></param>
        private void GoogleIAPValidating(IAPData data)
        {
            // Same parameters as the Apple request, but with "packageName" and the
            // "googleIapValidating" action.
            HTTPRequest req = new HTTPRequest(WebSocketModulePay, "googleIapValidating", GoogleIAPValidatingHandler);
            req.SetParams("device", CommonConfig.Device);
            req.SetParams("packageName", "com.example.game");
            req.SetParams("transactionId", data.transactionID);
            req.SetParams("storeProductId", data.storeProductID);
            req.SetParams("price", data.price);
            req.SetParams("currency", data.currency);
            req.SetParams("receiptData", data.receipt);
            req.PopupType = ErrorPopupType.None;
            req.SetUserIdAsParam = true;
            req.userData = data.productId;
            req.RequestStart();
        }

        /// <summary>
        /// handle validate result
        /// </summary>
        /// <param name="request"></param>
        /// <param name="response"></param>
        private void GoogleIAPValidatingHandler(HTTPRequest request, HTTPMessage response)
        {
            // Unlike the Apple handler, no status field is read: ErrorCode 0 alone counts as
            // success, and any error marks the entry failed, shows feedback and removes it with
            // confirmation.
            string transactionId = request.Params.stringValue("transactionId");
            IAPData data = GetIAPDataByTransactionID(transactionId);
            if (response.ErrorCode == 0)
            {
                data.VerifySuccess();
                if (data.productType == ProductType.Subscription)
                {
                    NotificationCenter.Default.Post("UpdateSubscriptionExpireTime", null, data.expireTime);
                }
                else
                {
                    ChannelManager.Instance.TrackingPurchaseEvent(data);
                }
            }
            else
            {
                data.VerifyFailed();
                SendErrorMsg(response.ErrorCode.toInt());
                RemoveTransaction(data);
            }
            NotificationCenter.Default.Post("NetworkLoading", null, false);
            NotificationCenter.Default.Post("PurchaseResult", request, response);
        }

        /// <summary>
        /// Purchase Product
        /// </summary>
        /// <param name="product"></param>
        private IAPData AddTransaction(Product product)
        {
            // Keyed on the store-specific ID, so all transactions for the same store product share
            // one entry.
            var iapData = GetIAPDataByStoreProductID(product.definition.storeSpecificId);
            // if transaction exists, return exist one.
            // if not, create a new one.
            if (iapData == null)
            {
                iapData = AddIAPData(product);
            }

            return iapData;
        }

        /// <summary>
        /// Remove the transaction associated with the UnityIAP Product.
        /// </summary>
        /// <param name="iapData"></param>
        public void RemoveTransaction(IAPData iapData, bool confirmPurchase = true)
        {
            // Acts only on Verified or VerifyFailed entries. Any other status leaves the entry in
            // the list and the store purchase unconfirmed.
            Debug.Log("RemoveTransaction iapData " + iapData.productId);

            if (iapData.status == IAPStatus.Verified || iapData.status == IAPStatus.VerifyFailed)
            {
                Product product = GetProduct(iapData.storeProductID);
                // Confirm with IAP to indicate you have delivered content in response to event.
                // This ensures IAP will not deliver the same transaction to this device again.
                if (confirmPurchase)
                {
                    // After confirmation the store stops redelivering this transaction to
                    // ProcessPurchase.
                    _controller.ConfirmPendingPurchase(product);
                }
                // Remove iapData from list after removing transaction.
                RemoveIAPData(iapData);
            }
        }

        private IAPData AddIAPData(Product product)
        {
            // Adds without checking for duplicates; AddTransaction looks up the store product ID
            // first.
            IAPData iapData = new IAPData(product);
            _iapDatas.Add(iapData);
            return iapData;
        }

        private void RemoveIAPData(IAPData iapData)
        {
            // Does nothing when the entry, including null, is not in the list.
            if (_iapDatas.Contains(iapData))
            {
                _iapDatas.Remove(iapData);
            }
        }

        #region Failure Event

        /// <summary>
        /// Only PurchasingUnavailable changes state, by setting billingDisabled; the other reasons
        /// are only logged, and initialization is not retried here.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.LogWarning("Billing failed to initialize!");
            switch (error)
            {
                case InitializationFailureReason.AppNotKnown:
                    Debug.LogWarning("Is your App correctly uploaded on the relevant publisher console?");
                    break;
                case InitializationFailureReason.PurchasingUnavailable:
                    billingDisabled = true;
                    Debug.LogWarning("Billing disabled!");
                    break;
                case InitializationFailureReason.NoProductsAvailable:
                    Debug.LogWarning("No products available for purchase!");
                    break;
            }
        }

        /// <summary>
        /// A user cancellation fails silently, while any other reason opens the feedback prompt
        /// with the enum value as the error code. The entry is removed directly, without checking
        /// its status and without confirmation, so the product can be bought again.
        /// </summary>
        public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
        {
            if (r != PurchaseFailureReason.UserCancelled)
            {
                Debug.LogWarning("Purchase failed: " + item.definition.storeSpecificId + ", Purchase Failure Reason: " +
                               r);
                SendErrorMsg((int)r);
            }
            IAPData data = GetIAPDataByStoreProductID(item.definition.storeSpecificId);
            RemoveIAPData(data);
            NotificationCenter.Default.Post("NetworkLoading", null, false);
            NotificationCenter.Default.Post("PurchaseFailed", item, r);
        }

        /// <summary>
        /// A deferred purchase is only logged. Its entry stays, so PurchaseProduct returns false
        /// for that product until the store processes or fails the purchase.
        /// </summary>
        private void OnDeferred(Product item)
        {
            Debug.Log("Purchase deferred: " + item.definition.storeSpecificId);
        }

        /// <summary>
        /// Builds a localized feedback message whose body carries the user ID, app version, error
        /// message (empty by default), error code, device model and OS, using "unknown" when a
        /// system value is null.
        /// </summary>
        private void SendErrorMsg(int errorCode, string errorMsg = "")
        {
            string subject = string.Format(Common.LocalizedStringForKey("{0} purchase feedback"), Common.LocalizedStringForKey("AppName"));
            string desc = Common.LocalizedStringForKey("sorry, purchase met some problem, try it later or contact support@peakxgames.com");
            string emails = string.Format(Common.LocalizedStringForKey("userId:{0}, version:{1}, errorMsg:{2}, errorCode:{3}, device:{4}, system:{5}"),
                DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, Application.version, errorMsg, errorCode, SystemInfo.deviceModel ?? "unknown", SystemInfo.operatingSystem ?? "unknown");
            Feedback.sendFeedback(subject, desc, emails, Common.LocalizedStringForKey("OkTitle"), Common.LocalizedStringForKey("CancelTitle"), Common.LocalizedStringForKey("OkTitle"));
        }
        #endregion
    }
}

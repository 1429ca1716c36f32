// Stand-in for Unity IAP (namespace UnityEngine.Purchasing), the in-app store: UnityPurchasing.Initialize with a
// ConfigurationBuilder of products, the store controller (products, InitiatePurchase, ConfirmPendingPurchase), the
// store extensions, SubscriptionManager and MiniJson.
// The store answers unpaid: initialization succeeds with the configured products (it fails with NoProductsAvailable
// when none are configured), and every purchase fails with PurchaseFailureReason.UserCancelled: nothing is paid.
// Only a test may set StandInStore.paid; then a purchase goes through: the product gets a transaction ID and a
// receipt signed with the stand-in's Google Play key, and the listener's ProcessPurchase receives it.
// The store stands as the Google Play store (the game reports os "android"): a product's store-specific ID is the ID
// its IDs give for GooglePlay.Name. It has no price list: product metadata is empty.
// As the real store does, it answers on a later frame: its callbacks run from StandInStore's Update on the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable = 0,
        NonConsumable = 1,
        Subscription = 2,
    }

    public enum AppStore
    {
        /// <summary>
        /// Only GooglePlay is defined in this stub. Unity IAP's AppStore also names other stores,
        /// such as the Apple App Store and Amazon, and reports whichever store the platform
        /// actually uses.
        /// </summary>
        GooglePlay,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending,
    }

    /// <summary>
    /// Unity IAP has more failure reasons than these four, among them PaymentDeclined,
    /// SignatureInvalid, DuplicateTransaction and Unknown. This stub only ever raises
    /// ProductUnavailable, ExistingPurchasePending and UserCancelled.
    /// </summary>
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        UserCancelled,
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown,
    }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }
    public static class AmazonApps { public const string Name = "AmazonAppStore"; }
    public static class MacAppStore { public const string Name = "MacAppStore"; }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
        void RegisterPurchaseDeferredListener(Action<Product> callback);
        Dictionary<string, string> GetIntroductoryPriceDictionary();
        void SetApplicationUsername(string applicationUsername);
    }

    public interface IGooglePlayStoreExtensions : IStoreExtension { }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; } = string.Empty;
        public string localizedTitle { get; internal set; } = string.Empty;
        public string localizedDescription { get; internal set; } = string.Empty;
        public string isoCurrencyCode { get; internal set; } = string.Empty;
        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata();
            // In this stub every configured product starts as available and stays so. Unity IAP
            // instead sets this from what the store reports for each product.
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; internal set; }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        readonly Product[] _all;

        internal ProductCollection(Product[] all) { _all = all; }

        public Product[] all => _all;

        public Product WithStoreSpecificID(string id) => Array.Find(_all, p => p.definition.storeSpecificId == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; private set; }
    }

    /// <summary>A product's IDs in each store: { storeSpecificId, storeName } entries.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> _byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores) _byStore[store] = id;
        }

        internal string SpecificIDForStore(string store, string defaultValue) =>
            _byStore.TryGetValue(store, out string id) ? id : defaultValue;

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => _byStore.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class StandardPurchasingModule
    {
        static StandardPurchasingModule _instance;

        public static StandardPurchasingModule Instance()
        {
            if (_instance == null) _instance = new StandardPurchasingModule();
            return _instance;
        }

        /// <summary>The store this module talks to: the stand-in stands as Google Play.</summary>
        public AppStore appStore => AppStore.GooglePlay;

        internal string storeName => GooglePlay.Name;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        internal StandardPurchasingModule module;

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder { module = module };
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string specific = storeIDs == null ? id : storeIDs.SpecificIDForStore(module.storeName, id);
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, specific, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandInStore.Run(() =>
            {
                if (builder.products.Count == 0)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                Product[] all = builder.products.ConvertAll(d => new Product(d)).ToArray();
                StandInStoreController controller = new StandInStoreController(listener, new ProductCollection(all));
                listener.OnInitialized(controller, controller);
            });
        }
    }

    /// <summary>The store's controller and its extensions.</summary>
    class StandInStoreController : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayStoreExtensions
    {
        readonly IStoreListener _listener;
        readonly HashSet<Product> _pending = new HashSet<Product>();
        readonly HashSet<Product> _purchasing = new HashSet<Product>();
        Action<Product> _deferredListener;
        string _applicationUsername;

        internal StandInStoreController(IStoreListener listener, ProductCollection products)
        {
            _listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product)
        {
            StandInStore.Run(() =>
            {
                if (product == null || Array.IndexOf(products.all, product) < 0 || !product.availableToPurchase)
                {
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                if (_pending.Contains(product) || _purchasing.Contains(product))
                {
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending);
                    return;
                }
                if (!StandInStore.paid)
                {
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                    return;
                }
                _purchasing.Add(product);
                StandInStore.Charge(product, _applicationUsername);
                PurchaseProcessingResult result = _listener.ProcessPurchase(new PurchaseEventArgs(product));
                _purchasing.Remove(product);
                if (result == PurchaseProcessingResult.Pending) _pending.Add(product);
            });
        }

        public void ConfirmPendingPurchase(Product product)
        {
            if (product != null) _pending.Remove(product);
        }

        public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

        /// <summary>Nothing was ever bought from this store on this machine, so there is nothing to restore.</summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            StandInStore.Run(() => callback?.Invoke(true));
        }

        /// <summary>Remembers the listener; this store never defers a purchase (no Ask to Buy).</summary>
        public void RegisterPurchaseDeferredListener(Action<Product> callback) { _deferredListener = callback; }

        /// <summary>No product of this store has an introductory price.</summary>
        public Dictionary<string, string> GetIntroductoryPriceDictionary() => new Dictionary<string, string>();

        public void SetApplicationUsername(string applicationUsername) { _applicationUsername = applicationUsername; }
    }

    /// <summary>The stand-in store's frame hook, and its only switch.</summary>
    public class StandInStore : MonoBehaviour
    {
        /// <summary>Whether purchases are paid. Only tests set it; the game and the player never do.</summary>
        public static bool paid;

        /// <summary>The Google Play key the stand-in signs its receipts with (GooglePlayTangle.Data() holds it).</summary>
        internal static readonly byte[] googleKey = Encoding.UTF8.GetBytes("stand-in store: Google Play signing key");

        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        static StandInStore _instance;
        static readonly List<Action> _queue = new List<Action>();
        static int _transactions;

        internal static void Run(Action action)
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("[StandInStore]");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<StandInStore>();
            }
            _queue.Add(action);
        }

        void Update()
        {
            Action[] due = _queue.ToArray();
            _queue.Clear();
            foreach (Action a in due) a();
        }

        /// <summary>Gives the product a transaction and a signed receipt, in Unity IAP's receipt form:
        /// {"Store","TransactionID","Payload"}, the payload holding Google's {"json","signature"}.</summary>
        internal static void Charge(Product product, string applicationUsername)
        {
            _transactions++;
            string orderId = string.Format("GPA.0000-0000-0000-{0:00000}", _transactions);
            long purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            var purchase = new Dictionary<string, object>
            {
                { "orderId", orderId },
                { "packageName", Application.identifier },
                { "productId", product.definition.storeSpecificId },
                { "purchaseTime", purchaseTime },
                { "purchaseState", 0 },
                { "purchaseToken", Convert.ToBase64String(Encoding.UTF8.GetBytes(orderId + "|" + applicationUsername)) },
                { "autoRenewing", product.definition.type == ProductType.Subscription },
                { "developerPayload", JsonSerializer.Serialize(new Dictionary<string, object> { { "is_free_trial", false }, { "has_introductory_price_trial", false } }, Json) },
            };
            string json = JsonSerializer.Serialize(purchase, Json);
            string payload = JsonSerializer.Serialize(new Dictionary<string, string> { { "json", json }, { "signature", Sign(googleKey, json) } }, Json);
            product.transactionID = orderId;
            product.receipt = JsonSerializer.Serialize(new Dictionary<string, string>
            {
                { "Store", GooglePlay.Name }, { "TransactionID", orderId }, { "Payload", payload },
            }, Json);
        }

        /// <summary>
        /// Google Play signs purchase data with the developer's RSA private key, and apps check it
        /// against the matching public key. This stub instead signs with HMAC-SHA256 over the
        /// shared key bytes, so only a check that computes the same HMAC accepts the signature.
        /// </summary>
        internal static string Sign(byte[] key, string json)
        {
            using HMACSHA256 h = new HMACSHA256(key);
            return Convert.ToBase64String(h.ComputeHash(Encoding.UTF8.GetBytes(json)));
        }
    }

    /// <summary>A subscription's state, read from the product's receipt.</summary>
    public class SubscriptionManager
    {
        readonly Product _product;
        readonly string _introJson;

        public SubscriptionManager(Product product, string intro_json)
        {
            _product = product;
            _introJson = intro_json;
        }

        public SubscriptionInfo getSubscriptionInfo()
        {
            var receipt = (Dictionary<string, object>)MiniJson.JsonDecode(_product.receipt);
            var payload = (Dictionary<string, object>)MiniJson.JsonDecode((string)receipt["Payload"]);
            var purchase = (Dictionary<string, object>)MiniJson.JsonDecode((string)payload["json"]);
            DateTime purchaseDate = DateTimeOffset.FromUnixTimeMilliseconds(Convert.ToInt64(purchase["purchaseTime"])).UtcDateTime;
            return new SubscriptionInfo((string)purchase["productId"], purchaseDate, (bool)purchase["autoRenewing"], _introJson);
        }
    }

    /// <summary>A subscription bought from the stand-in store: it runs one month from its purchase date and renews
    /// while autoRenewing; it has no free trial and no introductory price.</summary>
    public class SubscriptionInfo
    {
        readonly string _productId;
        readonly DateTime _purchaseDate;
        readonly bool _autoRenewing;
        readonly string _introJson;

        internal SubscriptionInfo(string productId, DateTime purchaseDate, bool autoRenewing, string introJson)
        {
            _productId = productId;
            _purchaseDate = purchaseDate;
            _autoRenewing = autoRenewing;
            _introJson = introJson;
        }

        public string getProductId() => _productId;
        public DateTime getPurchaseDate() => _purchaseDate;

        public DateTime getExpireDate()
        {
            DateTime expire = _purchaseDate.AddMonths(1);
            while (_autoRenewing && expire <= DateTime.UtcNow) expire = expire.AddMonths(1);
            return expire;
        }

        public bool isSubscribed() => getExpireDate() > DateTime.UtcNow;
        public bool isExpired() => !isSubscribed();
        public bool isCancelled() => !_autoRenewing;
        public bool isFreeTrial() => false;
        public bool isAutoRenewing() => _autoRenewing;
        public TimeSpan getRemainingTime() => isSubscribed() ? getExpireDate() - DateTime.UtcNow : TimeSpan.Zero;
        public bool isIntroductoryPricePeriod() => false;
        public string getIntroductoryPrice() => string.IsNullOrEmpty(_introJson) ? "not available" : _introJson;
        public TimeSpan getIntroductoryPricePeriod() => TimeSpan.Zero;
        public long getIntroductoryPricePeriodCycles() => 0;
    }

    /// <summary>JSON text to plain objects: Dictionary&lt;string, object&gt;, List&lt;object&gt;, string, long, double, bool, null.</summary>
    public static class MiniJson
    {
        public static object JsonDecode(string json)
        {
            if (json == null) return null;
            try
            {
                using JsonDocument doc = JsonDocument.Parse(json);
                return Convert(doc.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var d = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Convert(p.Value);
                    return d;
                case JsonValueKind.Array:
                    var l = new List<object>();
                    foreach (JsonElement i in e.EnumerateArray()) l.Add(Convert(i));
                    return l;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long n) ? n : (object)e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}

// Stand-in for Unity IAP's receipt validation (namespace UnityEngine.Purchasing.Security): CrossPlatformValidator,
// the receipt types and the generated "tangle" key classes. The validator checks receipts of the stand-in store
// (it stands as Google Play): the payload's signature must match the Google Play key given to the validator and the
// package name the bundle ID; anything else throws IAPSecurityException, as an invalid receipt does.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public enum GooglePurchaseState
    {
        Purchased = 0,
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string productID { get; internal set; }
        public DateTime purchaseDate { get; internal set; }
        public string transactionID { get; internal set; }
        public string purchaseToken { get; internal set; }
        public GooglePurchaseState purchaseState { get; internal set; }
    }

    /// <summary>A receipt of Apple's store. The stand-in store issues none; its validator never returns one.</summary>
    public class AppleInAppPurchaseReceipt : IPurchaseReceipt
    {
        public string productID { get; internal set; }
        public DateTime purchaseDate { get; internal set; }
        public string transactionID { get; internal set; }
        public string originalTransactionIdentifier { get; internal set; }
        public DateTime subscriptionExpirationDate { get; internal set; }
        public DateTime cancellationDate { get; internal set; }
        public int quantity { get; internal set; }
    }

    /// <summary>A receipt of the Unity Channel store. The stand-in store issues none; its validator never returns one.</summary>
    public class UnityChannelReceipt : IPurchaseReceipt
    {
        public string productID { get; internal set; }
        public DateTime purchaseDate { get; internal set; }
        public string transactionID { get; internal set; }
    }

    /// <summary>The Google Play key receipts are checked with: the stand-in store's signing key.</summary>
    public static class GooglePlayTangle
    {
        public static byte[] Data() => (byte[])StandInStore.googleKey.Clone();
    }

    /// <summary>Apple's root certificate: the stand-in has none (it issues no Apple receipts).</summary>
    public static class AppleTangle
    {
        public static byte[] Data() => new byte[0];
    }

    /// <summary>The Unity Channel key: the stand-in has none (it issues no Unity Channel receipts).</summary>
    public static class UnityChannelTangle
    {
        public static byte[] Data() => new byte[0];
    }

    public class CrossPlatformValidator
    {
        readonly byte[] _googlePublicKey;
        readonly string _appBundleId;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, byte[] unityChannelPublicKey, string appBundleId)
        {
            _googlePublicKey = googlePublicKey;
            _appBundleId = appBundleId;
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            var receipt = MiniJson.JsonDecode(unityIAPReceipt) as Dictionary<string, object>;
            if (receipt == null || !(receipt.GetValueOrDefault("Store") is string store) || !(receipt.GetValueOrDefault("Payload") is string payloadText))
                throw new IAPSecurityException("Invalid receipt: no Store or Payload");
            if (store != GooglePlay.Name)
                throw new IAPSecurityException("Cannot validate receipts of store " + store);
            var payload = MiniJson.JsonDecode(payloadText) as Dictionary<string, object>;
            if (payload == null || !(payload.GetValueOrDefault("json") is string json) || !(payload.GetValueOrDefault("signature") is string signature))
                throw new IAPSecurityException("Invalid Google Play receipt payload");
            if (_googlePublicKey == null || _googlePublicKey.Length == 0 || StandInStore.Sign(_googlePublicKey, json) != signature)
                throw new IAPSecurityException("Invalid signature");
            var purchase = (Dictionary<string, object>)MiniJson.JsonDecode(json);
            if ((string)purchase["packageName"] != _appBundleId)
                throw new IAPSecurityException("Invalid bundle ID: " + purchase["packageName"]);
            return new IPurchaseReceipt[]
            {
                new GooglePlayReceipt
                {
                    productID = (string)purchase["productId"],
                    transactionID = (string)purchase["orderId"],
                    purchaseToken = (string)purchase["purchaseToken"],
                    purchaseDate = DateTimeOffset.FromUnixTimeMilliseconds((long)purchase["purchaseTime"]).UtcDateTime,
                    purchaseState = (GooglePurchaseState)(long)purchase["purchaseState"],
                },
            };
        }
    }
}

/*
 * Records one in-app purchase made through Unity Purchasing. It copies product ids, type,
 * localized price, currency, transaction id and receipt from a Product and moves status through
 * IAPStatus. The expected order is construct (Purchasing), CompleteTransaction (Purchased),
 * VerifyTransaction (Verifying), then VerifySuccess or VerifyFailed. VerifyUnkown puts the status
 * back to Purchased so that the purchase can be verified again. No method checks the current
 * status, so the caller keeps this order.
 */
using System;
using UnityEngine.Purchasing;

namespace GamePurchasing
{
    // 一笔内购交易
    public class IAPData
    {
        public string productId;
        public string storeProductID;
        public string transactionID;
        public ProductType productType;
        public decimal price;
        public string currency;
        public string receipt;
        // 订阅到期时间(时间戳)
        public int expireTime;
        public IAPStatus status;

        public IAPData(Product product)
        {
            productId = product.definition.id;
            storeProductID = product.definition.storeSpecificId;
            productType = product.definition.type;
            price = product.metadata.localizedPrice;
            currency = product.metadata.isoCurrencyCode;
            transactionID = product.transactionID;
            receipt = product.receipt;
            status = IAPStatus.Purchasing;
        }

        // 付款完成, 记录交易凭证
        public void CompleteTransaction(Product product)
        {
            // The transaction id and receipt are read again because the product now carries the
            // completed payment's values.
            transactionID = product.transactionID;
            receipt = product.receipt;
            // The type tested is the one stored at construction, not the product passed in here.
            if (productType == ProductType.Subscription)
            {
                SubscriptionInfo info = new SubscriptionManager(product, null).getSubscriptionInfo();
                // Expiry is stored as whole seconds since the Unix epoch in UTC, with any fraction
                // truncated.
                expireTime = DataTimeConvert.greenwichTimestampInt(info.getExpireDate());
            }
            status = IAPStatus.Purchased;
        }

        // 开始服务器验证
        public void VerifyTransaction(Product product)
        {
            status = IAPStatus.Verifying;
        }

        public void VerifySuccess()
        {
            status = IAPStatus.Verified;
        }

        public void VerifyFailed()
        {
            status = IAPStatus.VerifyFailed;
        }

        // 验证结果未知(网络错误), 等待下次重新验证
        public void VerifyUnkown()
        {
            status = IAPStatus.Purchased;
        }
    }
}

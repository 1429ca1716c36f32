using System.Collections.Generic;
using GameLib.NotificationCenter;
using GamePurchasing;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// In-app purchases. No screen of the game opens the shop (ShopProductWindow has no opener), so these
    /// run the game's IAPManager in this process against the store stand-in, as the boot initialises it with the
    /// shop's products (shop.json: products 1 and 2 are com.game.gem1 and com.game.gem2, consumables).
    /// </summary>
    public class ShopTests
    {
        const string Gem1 = "com.game.gem1";
        const string Gem2 = "com.game.gem2";

        static IAPManager InitializedStore()
        {
            IAPManager iap = SingletonData<IAPManager>.Instance;
            // productType 0 is a consumable, matching shop.json's products 1 and 2.
            iap.Initialize(new List<Dictionary<string, object>>
            {
                new Dictionary<string, object> { { "productId", 1 }, { "productIdentifier", Gem1 }, { "productType", 0 } },
                new Dictionary<string, object> { { "productId", 2 }, { "productIdentifier", Gem2 }, { "productType", 0 } },
            });
            // Runs one engine frame so the store finishes initialising before any purchase.
            EngineLoop.RunFrame(1f / 60f);
            return iap;
        }

        [Fact]
        public void AnUnpaidPurchaseFailsAndNothingIsGranted()
        {
            IAPManager iap = InitializedStore();
            object failure = null;
            // Registered with this test as observer, so the finally block removes only this
            // handler.
            NotificationCenter.Default.Register("PurchaseFailed", this, msg => failure = msg.UserInfo);
            try
            {
                Assert.True(iap.PurchaseProduct(Gem1));
                // The store's answer to the purchase arrives within the next frame.
                EngineLoop.RunFrame(1f / 60f);
                // An unpaid purchase comes back as cancelled by the user.
                Assert.Equal(PurchaseFailureReason.UserCancelled, failure);
                // the transaction is dropped: nothing verified for IAPTransactionWindow to grant, and it may be bought again
                Assert.Null(iap.GetIAPDataByStoreProductID(Gem1));
                Assert.Empty(iap.GetVerifiedIAPData());
            }
            finally
            {
                NotificationCenter.Default.RemoveRegister("PurchaseFailed", this);
            }
        }

        [Fact]
        public void APaidPurchaseWaitsForTheServersCheckBeforeAnyGrant()
        {
            IAPManager iap = InitializedStore();
            // paid is static and shared, so it is reset in finally; the unpaid test depends on the
            // default.
            StandInStore.paid = true;
            try
            {
                Assert.True(iap.PurchaseProduct(Gem2));
                EngineLoop.RunFrame(1f / 60f);
                // paid and receipted, but only a receipt the game's server verified is granted; on this machine
                // (neither iOS nor Android) the receipt goes to no check, so the purchase stays pending
                IAPData data = iap.GetIAPDataByStoreProductID(Gem2);
                Assert.NotNull(data.receipt);
                // The purchase stays in Verifying with its receipt kept; only a verified purchase
                // is ever granted.
                Assert.Equal(IAPStatus.Verifying, data.status);
                Assert.Empty(iap.GetVerifiedIAPData());
            }
            finally
            {
                StandInStore.paid = false;
            }
        }
    }
}

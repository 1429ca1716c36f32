/*
 * Thank-you popup shown after a purchase. OnInit claims rewards for every verified IAP transaction
 * and removes each one whose shop config exists and whose claim succeeds. Closing plays a gem
 * animation into the shop window's resource node when that window is open.
 */
using UnityEngine;
using System.Collections.Generic;
using CommonUI;
using FairyGUI;


public class IAPTransactionWindow : PopupWindow<IAPTransactionMainNode> {

    public IAPTransactionWindow() : base() {
        PackageName = "CommonUI";
        ResourceName = "IAPTransactionMainNode";

        CanAppQuit = false;
    }


    public override void Dispose() {
        
        base.Dispose();
    }
    

    protected override void OnInit() {
        base.OnInit();
        
        // With the full-screen close disabled, the get button is the way out.
        mainNode.adapterNode.fullScreenCloseButton.touchable = false;

        mainNode.adapterNode.mainNode.getBtn.onClick.Add(CloseBtnEvent);
        mainNode.adapterNode.mainNode.titleLabel.text = Common.LocalizedStringForKey("THANK YOU");
        mainNode.adapterNode.mainNode.contentLabel.text = Common.LocalizedStringForKey("BUY SUCCESS! YOU ARE THE REAL TYCOON!");


        List<GamePurchasing.IAPData> verifiedIAPData = SingletonData<GamePurchasing.IAPManager>.Instance.GetVerifiedIAPData();
        if ( verifiedIAPData != null && verifiedIAPData.Count > 0 ) {
            foreach(GamePurchasing.IAPData iapData in verifiedIAPData) {
                // Product ids are converted to int for the shop lookup; an unknown product or a
                // failed claim leaves the transaction in place.
                ShopProductConfig shopProductConfig = DataHandler<ShopDataHandler>.Instance.GetConfigData(ObjectConvert.toInt(iapData.productId));         

                if ( shopProductConfig != null && educationData.claimShopProductReward(shopProductConfig) ) {
                    SingletonData<GamePurchasing.IAPManager>.Instance.RemoveTransaction(iapData, true);
                }
            }
        }
    }


    /// <summary>
    /// The animation is started before the base close.
    /// </summary>
    public override void CloseBtnEvent() {
        ShopProductWindow shopProductWindow = SingletonData<PopupManager>.Instance.GetWindow("ShopProductMainNode") as ShopProductWindow;
        if ( shopProductWindow != null ) {
            TapticEngine.TriggerError();
            educationNode.runGemAnimation(shopProductWindow.mainNode.adapterNode.resourceNode, -30);
        }
        base.CloseBtnEvent();
    }
}

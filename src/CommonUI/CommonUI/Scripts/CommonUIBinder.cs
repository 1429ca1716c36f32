/*
 * Registers each custom component class of the CommonUI package with FairyGUI's object factory.
 * Objects created from the package then come back as these subclasses instead of a plain
 * GComponent or GButton.
 */
using FairyGUI;

namespace CommonUI
{
	/// <summary>
	/// Generated from FairyGUI Editor.
	/// 
	/// Copy this script to your project and configure UIConfig property on startup, e.g.
	/// FairyGUI.UIConfig.packageFileExtension = "fui";
	/// </summary>
	public class CommonUIBinder
	{
		/// <summary>
		/// Call this before any CommonUI object is created. Each CreateInstance casts the result of
		/// UIPackage.CreateObject, and parent classes cast their children (AlertNode casts child 0
		/// to AlertAdapterNode), so an unregistered URL makes those casts fail. Each line pairs a
		/// class's URL constant with that class, so a new component needs its own line here.
		/// </summary>
		public static void BindAll()
		{
			// Each call only maps a URL to a type, so the order of these calls does not matter as
			// long as all of them finish before creation.
			UIObjectFactory.SetPackageItemExtension(NetworkInfoAdapterNode.URL, typeof(NetworkInfoAdapterNode));
			UIObjectFactory.SetPackageItemExtension(NetworkInfoMainNode.URL, typeof(NetworkInfoMainNode));
			UIObjectFactory.SetPackageItemExtension(NetworkInfoNode.URL, typeof(NetworkInfoNode));
			UIObjectFactory.SetPackageItemExtension(TipsInfoBtn.URL, typeof(TipsInfoBtn));
			UIObjectFactory.SetPackageItemExtension(AlertSureAdapterNode.URL, typeof(AlertSureAdapterNode));
			UIObjectFactory.SetPackageItemExtension(AlertAdapterNode.URL, typeof(AlertAdapterNode));
			UIObjectFactory.SetPackageItemExtension(IdNode.URL, typeof(IdNode));
			UIObjectFactory.SetPackageItemExtension(AlertCancelButton.URL, typeof(AlertCancelButton));
			UIObjectFactory.SetPackageItemExtension(AlertContentNode.URL, typeof(AlertContentNode));
			UIObjectFactory.SetPackageItemExtension(CheatMainNode.URL, typeof(CheatMainNode));
			UIObjectFactory.SetPackageItemExtension(TipsInfoAdapterNode.URL, typeof(TipsInfoAdapterNode));
			UIObjectFactory.SetPackageItemExtension(TipsInfoMainNode.URL, typeof(TipsInfoMainNode));
			UIObjectFactory.SetPackageItemExtension(TipsInfoNode.URL, typeof(TipsInfoNode));
			UIObjectFactory.SetPackageItemExtension(IncomeCountNode.URL, typeof(IncomeCountNode));
			UIObjectFactory.SetPackageItemExtension(EffectPoolNode.URL, typeof(EffectPoolNode));
			UIObjectFactory.SetPackageItemExtension(LocusAnimationNode.URL, typeof(LocusAnimationNode));
			UIObjectFactory.SetPackageItemExtension(ObjectLocusNode.URL, typeof(ObjectLocusNode));
			UIObjectFactory.SetPackageItemExtension(ObjectNode.URL, typeof(ObjectNode));
			UIObjectFactory.SetPackageItemExtension(GetRewardAdapterNode.URL, typeof(GetRewardAdapterNode));
			UIObjectFactory.SetPackageItemExtension(GetRewardMainNode.URL, typeof(GetRewardMainNode));
			UIObjectFactory.SetPackageItemExtension(GetRewardNode.URL, typeof(GetRewardNode));
			UIObjectFactory.SetPackageItemExtension(GetRewardCellNode.URL, typeof(GetRewardCellNode));
			UIObjectFactory.SetPackageItemExtension(AvatarNode.URL, typeof(AvatarNode));
			UIObjectFactory.SetPackageItemExtension(AlertConfirmButton.URL, typeof(AlertConfirmButton));
			// AlertSurePopupNode and AlertNode back AlertSurePopupWindow and SimpleAlertWindow.
			// Their adapter, content and button child classes must also be registered, because the
			// parents' ConstructFromXML casts depend on them.
			UIObjectFactory.SetPackageItemExtension(AlertSurePopupNode.URL, typeof(AlertSurePopupNode));
			UIObjectFactory.SetPackageItemExtension(AlertNode.URL, typeof(AlertNode));
			UIObjectFactory.SetPackageItemExtension(IAPTransactionAdapterNode.URL, typeof(IAPTransactionAdapterNode));
			UIObjectFactory.SetPackageItemExtension(IAPTransactionGetNode.URL, typeof(IAPTransactionGetNode));
			UIObjectFactory.SetPackageItemExtension(IAPTransactionRewardIconNode.URL, typeof(IAPTransactionRewardIconNode));
			UIObjectFactory.SetPackageItemExtension(IAPTransactionMainNode.URL, typeof(IAPTransactionMainNode));
			UIObjectFactory.SetPackageItemExtension(IAPTransactionRewardIconNode1.URL, typeof(IAPTransactionRewardIconNode1));
			UIObjectFactory.SetPackageItemExtension(AdTimeAniNode.URL, typeof(AdTimeAniNode));
		}
	}
}

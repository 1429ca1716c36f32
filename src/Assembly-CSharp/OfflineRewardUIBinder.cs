/*
 * Registers the offline-reward package's five custom component classes with UIObjectFactory. It
 * must run before any of those items are created, or UIPackage returns plain components and the
 * casts in CreateInstance and ConstructFromXML fail.
 */
using FairyGUI;

namespace OfflineRewardUI
{
	public class OfflineRewardUIBinder
	{
		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension(RewardMinNode.URL, typeof(RewardMinNode));
			UIObjectFactory.SetPackageItemExtension(OfflineRewardRewardCellNode.URL, typeof(OfflineRewardRewardCellNode));
			UIObjectFactory.SetPackageItemExtension(OfflineRewardMainNode.URL, typeof(OfflineRewardMainNode));
			UIObjectFactory.SetPackageItemExtension(OfflineRewardAdapterNode.URL, typeof(OfflineRewardAdapterNode));
			UIObjectFactory.SetPackageItemExtension(OfflineRewardNode.URL, typeof(OfflineRewardNode));
		}
	}
}

/*
 * Registers eighteen RankUI package items with UIObjectFactory so UIPackage builds the matching
 * custom classes. This must happen before any rank component is created, because the other rank
 * nodes cast their children to these types. Each URL must match its package item exactly, or that
 * item is created as a plain component.
 */
using FairyGUI;

namespace RankUI
{
	public class RankUIBinder
	{
		public static void BindAll()
		{
			// These mappings write the URL inline instead of reading a URL constant, so a changed
			// package item URL must also be updated here by hand.
			UIObjectFactory.SetPackageItemExtension("ui://jm7eqeh8kyv11m", typeof(RankSmallCellNode));
			UIObjectFactory.SetPackageItemExtension("ui://jm7eqeh8kyv120", typeof(RankGetRewardAdapterNode));
			UIObjectFactory.SetPackageItemExtension("ui://jm7eqeh8kyv121", typeof(RankGetRewardCellNode));
			UIObjectFactory.SetPackageItemExtension("ui://jm7eqeh8kyv123", typeof(RankGetRewardMainNode));
			UIObjectFactory.SetPackageItemExtension("ui://jm7eqeh8kyv124", typeof(RankGetRewardNode));
			UIObjectFactory.SetPackageItemExtension(RankRewardInfoAdapterNode.URL, typeof(RankRewardInfoAdapterNode));
			UIObjectFactory.SetPackageItemExtension("ui://jm7eqeh8kyv126", typeof(RankRewardInfoCellNode));
			UIObjectFactory.SetPackageItemExtension(RankRewardInfoMainNode.URL, typeof(RankRewardInfoMainNode));
			UIObjectFactory.SetPackageItemExtension(RankRewardInfoNode.URL, typeof(RankRewardInfoNode));
			UIObjectFactory.SetPackageItemExtension(RankInfoCellNode.URL, typeof(RankInfoCellNode));
			UIObjectFactory.SetPackageItemExtension(RankMainNode.URL, typeof(RankMainNode));
			UIObjectFactory.SetPackageItemExtension("ui://jm7eqeh8odhy1", typeof(RankAdapterNode));
			UIObjectFactory.SetPackageItemExtension("ui://jm7eqeh8odhy2", typeof(RankNode));
			UIObjectFactory.SetPackageItemExtension("ui://jm7eqeh8odhyd", typeof(RankJoinedNode));
			UIObjectFactory.SetPackageItemExtension("ui://jm7eqeh8odhye", typeof(RankCellNode));
			UIObjectFactory.SetPackageItemExtension(RankMedalCellNode.URL, typeof(RankMedalCellNode));
			UIObjectFactory.SetPackageItemExtension("ui://jm7eqeh8odhyn", typeof(RankMySelfNode));
			UIObjectFactory.SetPackageItemExtension(RankRulesDescNode.URL, typeof(RankRulesDescNode));
		}
	}
}

/*
 * Registers the six travel-adventure classes against their package URLs.
 */
using FairyGUI;

namespace TravelUI
{
	public class TravelUIBinder
	{
		public static void BindAll()
		{
			// Registration only records mappings, so the order here does not matter. All six must
			// be set before any travel item is created, since parents cast nested children during
			// construction.
			UIObjectFactory.SetPackageItemExtension(TravelAdventureDescNode.URL, typeof(TravelAdventureDescNode));
			UIObjectFactory.SetPackageItemExtension(TravelAdventureGetNode.URL, typeof(TravelAdventureGetNode));
			UIObjectFactory.SetPackageItemExtension(TravelAdventureRewardNode.URL, typeof(TravelAdventureRewardNode));
			UIObjectFactory.SetPackageItemExtension(TravelAdventureNode.URL, typeof(TravelAdventureNode));
			UIObjectFactory.SetPackageItemExtension(TravelAdventureMainNode.URL, typeof(TravelAdventureMainNode));
			UIObjectFactory.SetPackageItemExtension(TravelAdventureAdapterNode.URL, typeof(TravelAdventureAdapterNode));
		}
	}
}

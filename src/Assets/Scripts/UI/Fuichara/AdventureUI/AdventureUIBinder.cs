/*
 * Maps each of six AdventureUI package item URLs to its class, so FairyGUI builds these subclasses
 * instead of plain components.
 */
using FairyGUI;

namespace AdventureUI
{
    public class AdventureUIBinder
    {
        /// <summary>
        /// Run this before creating AdventureUI objects, because the casts for StageAdventureNode's
        /// descNode and getNode depend on these registrations.
        /// </summary>
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(StageAdventureDescNode.URL, typeof(StageAdventureDescNode));
            UIObjectFactory.SetPackageItemExtension(StageAdventureGetNode.URL, typeof(StageAdventureGetNode));
            UIObjectFactory.SetPackageItemExtension(StageAdventureAdapterNode.URL, typeof(StageAdventureAdapterNode));
            UIObjectFactory.SetPackageItemExtension(StageAdventureNode.URL, typeof(StageAdventureNode));
            UIObjectFactory.SetPackageItemExtension(StageAdventureRewardNode.URL, typeof(StageAdventureRewardNode));
            UIObjectFactory.SetPackageItemExtension(StageAdventureMainNode.URL, typeof(StageAdventureMainNode));
        }
    }
}

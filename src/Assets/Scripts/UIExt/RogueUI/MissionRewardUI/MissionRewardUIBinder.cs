/*
 * Maps package item URLs of the MissionRewardUI package to the C# classes FairyGUI should
 * instantiate for them. This makes CreateObject and nested children come back as these types.
 */
using FairyGUI;

namespace MissionRewardUI
{
    public class MissionRewardUIBinder
    {
        /// <summary>
        /// Call this once before creating any object from this package. Items created earlier are
        /// base FairyGUI objects, and every typed cast on them fails.
        /// </summary>
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(MissionRewardAdapterNode.URL, typeof(MissionRewardAdapterNode));
            UIObjectFactory.SetPackageItemExtension(MissionRewardNode.URL, typeof(MissionRewardNode));
            UIObjectFactory.SetPackageItemExtension(MissionRewardShowCellNode.URL, typeof(MissionRewardShowCellNode));
            UIObjectFactory.SetPackageItemExtension(MissionRewardMainNode.URL, typeof(MissionRewardMainNode));
            UIObjectFactory.SetPackageItemExtension(MissionRewardGetNode.URL, typeof(MissionRewardGetNode));
            // Some items are registered by a literal URL string rather than a URL constant; the
            // mapping works the same way.
            UIObjectFactory.SetPackageItemExtension("ui://lqqlw1equ90u9", typeof(MissionGetRewardAdapterNode));
            UIObjectFactory.SetPackageItemExtension(MissionGetRewardCellNode.URL, typeof(MissionGetRewardCellNode));
            UIObjectFactory.SetPackageItemExtension(MissionGetRewardMainNode.URL, typeof(MissionGetRewardMainNode));
            UIObjectFactory.SetPackageItemExtension(MissionGetRewardNode.URL, typeof(MissionGetRewardNode));
            UIObjectFactory.SetPackageItemExtension("ui://lqqlw1equ90ue", typeof(MissionBattleAdapterNode));
            UIObjectFactory.SetPackageItemExtension("ui://lqqlw1equ90uf", typeof(MissionBattleCellNode));
            UIObjectFactory.SetPackageItemExtension("ui://lqqlw1equ90ug", typeof(MissionBattleMainNode));
            UIObjectFactory.SetPackageItemExtension("ui://lqqlw1equ90uh", typeof(MissionBattleNode));
        }
    }
}

/*
 * Registers each GameResultsUI class with its package item URL, so FairyGUI creates these types,
 * including nested children, instead of base components.
 */
using FairyGUI;

namespace GameResultsUI
{
    public class GameResultsUIBinder
    {
        /// <summary>
        /// This must run before any GameResultsUI object is created. The main, adapter and content
        /// nodes cast their children to these types, so one missing registration breaks the whole
        /// chain at construction.
        /// </summary>
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(GameResultsAdapterNode.URL, typeof(GameResultsAdapterNode));
            UIObjectFactory.SetPackageItemExtension(GameResultsNode.URL, typeof(GameResultsNode));
            UIObjectFactory.SetPackageItemExtension(GameResultsMainNode.URL, typeof(GameResultsMainNode));
            UIObjectFactory.SetPackageItemExtension(GameResultsRewardCellNode.URL, typeof(GameResultsRewardCellNode));
            UIObjectFactory.SetPackageItemExtension(GameResultsCostBtn.URL, typeof(GameResultsCostBtn));
            UIObjectFactory.SetPackageItemExtension(GameEndlessResultsAdapterNode.URL, typeof(GameEndlessResultsAdapterNode));
            UIObjectFactory.SetPackageItemExtension(GameEndlessResultsMainNode.URL, typeof(GameEndlessResultsMainNode));
            UIObjectFactory.SetPackageItemExtension(GameEndlessResultsNode.URL, typeof(GameEndlessResultsNode));
            UIObjectFactory.SetPackageItemExtension(GameEndlessResultsRewardCellNode.URL, typeof(GameEndlessResultsRewardCellNode));
            UIObjectFactory.SetPackageItemExtension(GameEndlessValueNode.URL, typeof(GameEndlessValueNode));
        }
    }
}

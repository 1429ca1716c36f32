/*
 * Registers nine GamePauseUI classes with FairyGUI's factory, so package items are created as
 * these subclasses.
 */
using FairyGUI;

namespace GamePauseUI
{
    public class GamePauseUIBinder
    {
        public static void BindAll()
        {
            // Six of these registrations use literal URL strings instead of class constants, so a
            // changed item URL must be edited here by hand.
            UIObjectFactory.SetPackageItemExtension("ui://2e3p4kveeogg0", typeof(GamePauseAdapterNode));
            UIObjectFactory.SetPackageItemExtension("ui://2e3p4kveeogg1", typeof(GamePauseMainNode));
            UIObjectFactory.SetPackageItemExtension(GamePauseNode.URL, typeof(GamePauseNode));
            UIObjectFactory.SetPackageItemExtension("ui://2e3p4kveeogg5", typeof(BookCellNode));
            UIObjectFactory.SetPackageItemExtension("ui://2e3p4kvegntx9", typeof(BookInfoAdapterNode));
            UIObjectFactory.SetPackageItemExtension("ui://2e3p4kvegntxa", typeof(BookInfoNode));
            UIObjectFactory.SetPackageItemExtension("ui://2e3p4kvegntxc", typeof(BookInfoMainNode));
            // HeroAttributeInfoNode casts its child 0 to PauseTitleCellNode, so both must be
            // registered before either is created.
            UIObjectFactory.SetPackageItemExtension(HeroAttributeInfoNode.URL, typeof(HeroAttributeInfoNode));
            UIObjectFactory.SetPackageItemExtension(PauseTitleCellNode.URL, typeof(PauseTitleCellNode));
        }
    }
}

/*
 * Registers eight WeaponUI classes with FairyGUI's factory, covering both the weapon panel chain
 * and the buff panel chain.
 */
using FairyGUI;

namespace WeaponUI
{
    public class WeaponUIBinder
    {
        public static void BindAll()
        {
            // Must run before any WeaponUI CreateInstance call, since each CreateInstance and each
            // nested child cast depends on these mappings.
            UIObjectFactory.SetPackageItemExtension(WeaponAdapterNode.URL, typeof(WeaponAdapterNode));
            UIObjectFactory.SetPackageItemExtension(WeaponNode.URL, typeof(WeaponNode));
            UIObjectFactory.SetPackageItemExtension(WeaponCellNode.URL, typeof(WeaponCellNode));
            UIObjectFactory.SetPackageItemExtension(WeaponMainNode.URL, typeof(WeaponMainNode));
            UIObjectFactory.SetPackageItemExtension(GetBuffAdapterNode.URL, typeof(GetBuffAdapterNode));
            UIObjectFactory.SetPackageItemExtension(GetBuffMainNode.URL, typeof(GetBuffMainNode));
            UIObjectFactory.SetPackageItemExtension(GetBuffNode.URL, typeof(GetBuffNode));
            UIObjectFactory.SetPackageItemExtension(GetBuffAdsButton.URL, typeof(GetBuffAdsButton));
        }
    }
}

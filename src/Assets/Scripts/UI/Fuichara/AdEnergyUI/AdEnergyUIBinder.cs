/*
 * Registers the three AdEnergyUI classes with FairyGUI's factory. BindAll must run before any of
 * their CreateInstance calls, or those casts fail.
 */
using FairyGUI;

namespace AdEnergyUI
{
    public class AdEnergyUIBinder
    {
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(AdEnergyAdapterNode.URL, typeof(AdEnergyAdapterNode));
            UIObjectFactory.SetPackageItemExtension(AdEnergyMainNode.URL, typeof(AdEnergyMainNode));
            UIObjectFactory.SetPackageItemExtension(AdEnergyNode.URL, typeof(AdEnergyNode));
        }
    }
}

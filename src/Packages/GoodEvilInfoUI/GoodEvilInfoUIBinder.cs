/*
 * Registers the three GoodEvilInfoUI classes with their package URLs. BindAll must run before any
 * of them is created, or their casts fail.
 */
using FairyGUI;

namespace GoodEvilInfoUI
{
    public class GoodEvilInfoUIBinder
    {
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(GoodEvilInfoNode.URL, typeof(GoodEvilInfoNode));
            UIObjectFactory.SetPackageItemExtension(GoodEvilInfoMainNode.URL, typeof(GoodEvilInfoMainNode));
            UIObjectFactory.SetPackageItemExtension(GoodEvilInfoAdapterNode.URL, typeof(GoodEvilInfoAdapterNode));
        }
    }
}

/*
 * Registers both LoadingCommonUI classes with their URLs. BindAll must run before either one is
 * created.
 */
using FairyGUI;

namespace LoadingCommonUI
{
    public class LoadingCommonUIBinder
    {
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(LoadingCommonNode.URL, typeof(LoadingCommonNode));
            UIObjectFactory.SetPackageItemExtension(LoadingBgNode.URL, typeof(LoadingBgNode));
        }
    }
}

using FairyGUI;

namespace LoadingUI
{
    /// <summary>
    /// DO NOT EDIT IN CODE!
    /// </summary>
    public class LoadingUIBinder
    {
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension("ui://qzw832siqqb0x", typeof(LoadingNode));
            UIObjectFactory.SetPackageItemExtension(LoadingAdapterNode.URL, typeof(LoadingAdapterNode));
        }
    }
}

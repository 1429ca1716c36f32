/*
 * Registers CloseButton and AdsButton, so ButtonUI objects are built as these subclasses.
 */
using FairyGUI;

namespace ButtonUI
{
    public class ButtonUIBinder
    {
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(CloseButton.URL, typeof(CloseButton));
            UIObjectFactory.SetPackageItemExtension(AdsButton.URL, typeof(AdsButton));
        }
    }
}

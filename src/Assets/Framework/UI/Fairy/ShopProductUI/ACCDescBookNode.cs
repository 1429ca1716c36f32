/*
 * Binds a package-built component to its icon loader and two text fields so callers can fill them
 * directly. The children are fetched by index, so their order must match the layout in the UI
 * package or the casts fail.
 */
namespace ShopProductUI
{
    using FairyGUI;
    public class ACCDescBookNode : GComponent
    {
        public GLoader bookIcon;
        public GTextField nameLabel;
        public GTextField descLabel;

        public const string URL = "ui://ga8a8pe0qi6j2e";

        public static ACCDescBookNode CreateInstance()
        {
            return (ACCDescBookNode)UIPackage.CreateObject("ShopProductUI", "ACCDescBookNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml) {
            base.ConstructFromXML(xml);

            this.bookIcon = (GLoader)this.GetChildAt(0);
            this.nameLabel = (GTextField)this.GetChildAt(1);
            this.descLabel = (GTextField)this.GetChildAt(2);
        }
    }
}

/*
 * Exposes a graph and a button from a package-built component, taken from child positions 0 and 1;
 * a layout reorder makes these casts fail at construction.
 */
namespace ShopProductUI
{
    using FairyGUI;
    public class ChestOpenNode : GComponent
    {
        public GGraph saNode;
        public GButton openBtn;

        public const string URL = "ui://ga8a8pe0jhzj21";

        public static ChestOpenNode CreateInstance()
        {
            return (ChestOpenNode)UIPackage.CreateObject("ShopProductUI", "ChestOpenNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml) {
            base.ConstructFromXML(xml);

            this.saNode = (GGraph)this.GetChildAt(0);
            this.openBtn = (GButton)this.GetChildAt(1);
        }
    }
}

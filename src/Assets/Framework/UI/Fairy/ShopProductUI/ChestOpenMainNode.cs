/*
 * Outer layer of the chest-open view. Its child 0 is kept as a ChestOpenAdapterNode, which in turn
 * holds the ChestOpenNode, giving three levels of nesting.
 */
namespace ShopProductUI
{
    using FairyGUI;
    public class ChestOpenMainNode : GComponent
    {
        public ChestOpenAdapterNode adapterNode;

        public const string URL = "ui://ga8a8pe0jhzj1z";

        public static ChestOpenMainNode CreateInstance()
        {
            return (ChestOpenMainNode)UIPackage.CreateObject("ShopProductUI", "ChestOpenMainNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml) {
            base.ConstructFromXML(xml);

            this.adapterNode = (ChestOpenAdapterNode)this.GetChildAt(0);
        }
    }
}

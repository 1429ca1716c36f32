/*
 * Wraps a ChestOpenNode: after XML construction, child 0 is cast to that type and kept in
 * mainNode, so a different child there makes the cast throw.
 */
namespace ShopProductUI
{
    using FairyGUI;
    public class ChestOpenAdapterNode : GComponent
    {
        public ChestOpenNode mainNode;

        public const string URL = "ui://ga8a8pe0jhzj20";

        public static ChestOpenAdapterNode CreateInstance()
        {
            return (ChestOpenAdapterNode)UIPackage.CreateObject("ShopProductUI", "ChestOpenAdapterNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml) {
            base.ConstructFromXML(xml);

            this.mainNode = (ChestOpenNode)this.GetChildAt(0);
        }
    }
}

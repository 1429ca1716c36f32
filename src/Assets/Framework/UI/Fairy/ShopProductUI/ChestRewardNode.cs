/*
 * Reward display with a page controller, an icon loader, a nested component, and name and count
 * labels, read from children 2 to 5 after XML construction.
 */
namespace ShopProductUI
{
    using FairyGUI;
    public class ChestRewardNode : GComponent
    {
        public Controller page;
        public GLoader iconNode;
        public GComponent chipNode;
        public GTextField nameLabel;
        public GTextField countLabel;

        public const string URL = "ui://ga8a8pe0ih4r2b";

        public static ChestRewardNode CreateInstance()
        {
            return (ChestRewardNode)UIPackage.CreateObject("ShopProductUI", "ChestRewardNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml) {
            base.ConstructFromXML(xml);

            this.page = this.GetControllerAt(0);
            // Children 0 and 1 get no field, and a change to these indexes breaks the casts.
            this.iconNode = (GLoader)this.GetChildAt(2);
            this.chipNode = (GComponent)this.GetChildAt(3);
            this.nameLabel = (GTextField)this.GetChildAt(4);
            this.countLabel = (GTextField)this.GetChildAt(5);
        }
    }
}

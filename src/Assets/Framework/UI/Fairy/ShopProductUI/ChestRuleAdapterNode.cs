/*
 * Holds the rule view: child 0 is cast to ChestRuleNode and child 1 to a close button, so the
 * package layout must keep that order for construction to succeed.
 */
namespace ShopProductUI
{
    using FairyGUI;
    public class ChestRuleAdapterNode : GComponent
    {
        public ChestRuleNode mainNode;
        public GButton closeButton;

        public const string URL = "ui://ga8a8pe0mbzy2h";

        public static ChestRuleAdapterNode CreateInstance()
        {
            return (ChestRuleAdapterNode)UIPackage.CreateObject("ShopProductUI", "ChestRuleAdapterNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml) {
            base.ConstructFromXML(xml);

            this.mainNode = (ChestRuleNode)this.GetChildAt(0);
            this.closeButton = (GButton)this.GetChildAt(1);
        }
    }
}

namespace ShopProductUI
{
    using FairyGUI;
    public class ChestRuleNode : GComponent
    {
        public GImage bg;
        public GTextField titleLabel;
        public ChestRuleDescNode descNode;

        public const string URL = "ui://ga8a8pe0mbzy2i";

        public static ChestRuleNode CreateInstance()
        {
            return (ChestRuleNode)UIPackage.CreateObject("ShopProductUI", "ChestRuleNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml) {
            base.ConstructFromXML(xml);

            this.bg = (GImage)this.GetChildAt(0);
            this.titleLabel = (GTextField)this.GetChildAt(1);
            this.descNode = (ChestRuleDescNode)this.GetChildAt(3);
        }
    }
}

/*
 * Exposes four rich text fields of the chest rule description, taken from children 2, 3, 6 and 7;
 * the other children get no field.
 */
namespace ShopProductUI
{
    using FairyGUI;
    public class ChestRuleDescNode : GComponent
    {
        public GRichTextField descLabel1;
        public GRichTextField descLabel2;
        public GRichTextField descLabel3;
        public GRichTextField descLabel4;

        public const string URL = "ui://ga8a8pe0mbzy2l";

        public static ChestRuleDescNode CreateInstance()
        {
            return (ChestRuleDescNode)UIPackage.CreateObject("ShopProductUI", "ChestRuleDescNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml) {
            base.ConstructFromXML(xml);

            // Rich text fields accept markup in the text set on them, and a layout change to these
            // indexes breaks the casts.
            this.descLabel1 = (GRichTextField)this.GetChildAt(2);
            this.descLabel2 = (GRichTextField)this.GetChildAt(3);
            this.descLabel3 = (GRichTextField)this.GetChildAt(6);
            this.descLabel4 = (GRichTextField)this.GetChildAt(7);
        }
    }
}

/*
 * Exposes four children of a package-built component as fields after construction from XML: a name
 * label, a nested component, a rate label and a list.
 */
namespace ShopProductUI
{
    using FairyGUI;
    public class ACCNode : GComponent
    {
        public GTextField nameLabel;
        public GComponent weaponNode;
        public GTextField rateLabel;
        public GList descList;

        public const string URL = "ui://ga8a8pe0ih4r2a";

        public static ACCNode CreateInstance()
        {
            return (ACCNode)UIPackage.CreateObject("ShopProductUI", "ACCNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml) {
            base.ConstructFromXML(xml);

            // Indexes 0, 2, 5, 6 and 7 get no field, and any reorder in the package layout breaks
            // these casts.
            this.nameLabel = (GTextField)this.GetChildAt(1);
            this.weaponNode = (GComponent)this.GetChildAt(3);
            this.rateLabel = (GTextField)this.GetChildAt(4);
            this.descList = (GList)this.GetChildAt(8);
        }
    }
}

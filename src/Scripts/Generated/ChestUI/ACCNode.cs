/*
 * Exposes a ChestUI component's name label, nested component, rate label and description list,
 * each bound by child position after the base XML build.
 */
namespace ChestUI {
    using FairyGUI;
    using FairyGUI.Utils;

    public class ACCNode : GComponent {
        public GTextField nameLabel;
        public GComponent weaponNode;
        public GTextField rateLabel;
        public GList descList;
        public const string URL = "ui://9we7njfjo9322";

        public static ACCNode CreateInstance() {
            return (ACCNode)(
 UIPackage.CreateObject("ChestUI", "ACCNode")) ;
        }

        public ACCNode() {

        }
        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);
            
            // The indices skip 0, 2 and 5 to 7, so those children stay unbound; moving children in
            // the package shifts these positions and breaks the casts.
            this.nameLabel = (GTextField)this.GetChildAt(1);
            this.weaponNode = (GComponent)this.GetChildAt(3);
            this.rateLabel = (GTextField)this.GetChildAt(4);
            this.descList = (GList)this.GetChildAt(8);
        }
    }
}

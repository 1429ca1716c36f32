/*
 * Wraps a ChestUI component that holds an icon loader and two text fields, which are bound to
 * fields by child position once the base XML build has run.
 */
namespace ChestUI {
    using FairyGUI;
    using FairyGUI.Utils;

    public class ACCDescBookNode : GComponent {
        public GLoader bookIcon;
        public GTextField nameLabel;
        public GTextField descLabel;
        public const string URL = "ui://9we7njfjo9324";

        public static ACCDescBookNode CreateInstance() {
            return (ACCDescBookNode)(
 UIPackage.CreateObject("ChestUI", "ACCDescBookNode")) ;
        }

        public ACCDescBookNode() {

        }
        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);
            
            // Children 0 to 2 must stay a loader and then two text fields, in that order, or these
            // casts throw.
            this.bookIcon = (GLoader)this.GetChildAt(0);
            this.nameLabel = (GTextField)this.GetChildAt(1);
            this.descLabel = (GTextField)this.GetChildAt(2);
        }
    }
}

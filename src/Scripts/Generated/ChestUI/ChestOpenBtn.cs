/*
 * Binds the open button's two controllers and its count labels, key icon and free label by
 * position. ChestCellNode selects the status pages ad, free and key and the enough pages YES and
 * NO, and it fills these labels.
 */
namespace ChestUI {
    using FairyGUI;
    using FairyGUI.Utils;

    public class ChestOpenBtn : GButton {
        public Controller status;
        public Controller enough;
        public GTextField freeCountlLabel;
        public GTextField gemCountlLabel;
        public GLoader keyIcon;
        public GTextField keyCountlLabel;
        public GTextField freeLabel;
        public const string URL = "ui://9we7njfjo932g";

        public static ChestOpenBtn CreateInstance() {
            return (ChestOpenBtn)(
 UIPackage.CreateObject("ChestUI", "ChestOpenBtn")) ;
        }

        public ChestOpenBtn() {

        }
        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);
            
            // Controller 0 must have pages named ad, free and key, and controller 1 pages named
            // YES and NO, because ChestCellNode selects them by name.
            this.status = this.GetControllerAt(0);
            this.enough = this.GetControllerAt(1);
            this.freeCountlLabel = (GTextField)this.GetChildAt(1);
            this.gemCountlLabel = (GTextField)this.GetChildAt(4);
            this.keyIcon = (GLoader)this.GetChildAt(6);
            this.keyCountlLabel = (GTextField)this.GetChildAt(7);
            this.freeLabel = (GTextField)this.GetChildAt(9);
        }
    }
}

/*
 * Pairs a ChestNode with a close button, taken from children 0 and 1 after the base XML build.
 */
namespace ChestUI {
    using FairyGUI;
    using FairyGUI.Utils;

    public class ChestAdapterNode : GComponent {
        public ChestNode mainNode;
        public GButton closeButton;
        public const string URL = "ui://9we7njfjo932z";

        public static ChestAdapterNode CreateInstance() {
            return (ChestAdapterNode)(
 UIPackage.CreateObject("ChestUI", "ChestAdapterNode")) ;
        }

        public ChestAdapterNode() {

        }
        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);
            
            // Child 0 must be a ChestNode and child 1 a button, or these casts throw.
            this.mainNode = (ChestNode)this.GetChildAt(0);
            this.closeButton = (GButton)this.GetChildAt(1);
        }
    }
}

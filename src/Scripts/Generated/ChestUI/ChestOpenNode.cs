/*
 * Exposes a graph at child 0 and a button at child 1 of a ChestUI component, bound after the base
 * XML build.
 */
namespace ChestUI {
    using FairyGUI;
    using FairyGUI.Utils;

    public class ChestOpenNode : GComponent {
        public GGraph saNode;
        public GButton openBtn;
        public const string URL = "ui://9we7njfjo932a";

        public static ChestOpenNode CreateInstance() {
            return (ChestOpenNode)(
 UIPackage.CreateObject("ChestUI", "ChestOpenNode")) ;
        }

        public ChestOpenNode() {

        }
        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);
            
            // Both casts throw if those children change type or order.
            this.saNode = (GGraph)this.GetChildAt(0);
            this.openBtn = (GButton)this.GetChildAt(1);
        }
    }
}

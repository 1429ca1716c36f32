/*
 * Exposes the list at child 1 of a ChestUI component, assigned after the base XML build.
 */
namespace ChestUI {
    using FairyGUI;
    using FairyGUI.Utils;

    public class ChestNode : GComponent {
        public GList list;
        public const string URL = "ui://9we7njfjo93210";

        public static ChestNode CreateInstance() {
            return (ChestNode)(
 UIPackage.CreateObject("ChestUI", "ChestNode")) ;
        }

        public ChestNode() {

        }
        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);
            
            // Child 0 is left unbound, and the list must stay at index 1.
            this.list = (GList)this.GetChildAt(1);
        }
    }
}

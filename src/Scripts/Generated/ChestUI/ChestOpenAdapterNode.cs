/*
 * Wraps a ChestOpenNode as child 0, exposed as mainNode once the base XML build has run.
 */
namespace ChestUI {
    using FairyGUI;
    using FairyGUI.Utils;

    public class ChestOpenAdapterNode : GComponent {
        public ChestOpenNode mainNode;
        public const string URL = "ui://9we7njfjo9329";

        public static ChestOpenAdapterNode CreateInstance() {
            return (ChestOpenAdapterNode)(
 UIPackage.CreateObject("ChestUI", "ChestOpenAdapterNode")) ;
        }

        public ChestOpenAdapterNode() {

        }
        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);
            
            // This throws an invalid cast if child 0 is not a ChestOpenNode.
            this.mainNode = (ChestOpenNode)this.GetChildAt(0);
        }
    }
}

/*
 * Wraps a ChestAdapterNode as child 0, exposed through adapterNode after the base XML build.
 */
namespace ChestUI {
    using FairyGUI;
    using FairyGUI.Utils;

    public class ChestMainNode : GComponent {
        public ChestAdapterNode adapterNode;
        public const string URL = "ui://9we7njfjo93211";

        public static ChestMainNode CreateInstance() {
            return (ChestMainNode)(
 UIPackage.CreateObject("ChestUI", "ChestMainNode")) ;
        }

        public ChestMainNode() {

        }
        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);
            
            // This cast throws if child 0 is not a ChestAdapterNode.
            this.adapterNode = (ChestAdapterNode)this.GetChildAt(0);
        }
    }
}

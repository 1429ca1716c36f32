/*
 * Wraps a ChestOpenAdapterNode as child 0, exposed as adapterNode after the base XML build.
 */
namespace ChestUI {
    using FairyGUI;
    using FairyGUI.Utils;

    public class ChestOpenMainNode : GComponent {
        public ChestOpenAdapterNode adapterNode;
        public const string URL = "ui://9we7njfjo9328";

        public static ChestOpenMainNode CreateInstance() {
            return (ChestOpenMainNode)(
 UIPackage.CreateObject("ChestUI", "ChestOpenMainNode")) ;
        }

        public ChestOpenMainNode() {

        }
        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);
            
            // The cast throws if child 0 is any other type.
            this.adapterNode = (ChestOpenAdapterNode)this.GetChildAt(0);
        }
    }
}

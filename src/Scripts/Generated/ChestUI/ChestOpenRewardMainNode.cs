/*
 * Wraps a ChestOpenRewardAdapterNode as child 0, reached through adapterNode once the base XML
 * build completes.
 */
namespace ChestUI {
    using FairyGUI;
    using FairyGUI.Utils;

    public class ChestOpenRewardMainNode : GComponent {
        public ChestOpenRewardAdapterNode adapterNode;
        public const string URL = "ui://9we7njfjo9327";

        public static ChestOpenRewardMainNode CreateInstance() {
            return (ChestOpenRewardMainNode)(
 UIPackage.CreateObject("ChestUI", "ChestOpenRewardMainNode")) ;
        }

        public ChestOpenRewardMainNode() {

        }
        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);
            
            // Child 0 must be a ChestOpenRewardAdapterNode, or this cast throws.
            this.adapterNode = (ChestOpenRewardAdapterNode)this.GetChildAt(0);
        }
    }
}

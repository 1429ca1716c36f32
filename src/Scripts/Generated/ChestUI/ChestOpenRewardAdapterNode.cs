/*
 * Wraps a ChestOpenRewardNode as child 0, reached through mainNode once the base XML build
 * completes.
 */
namespace ChestUI {
    using FairyGUI;
    using FairyGUI.Utils;

    public class ChestOpenRewardAdapterNode : GComponent {
        public ChestOpenRewardNode mainNode;
        public const string URL = "ui://9we7njfjo9320";

        public static ChestOpenRewardAdapterNode CreateInstance() {
            return (ChestOpenRewardAdapterNode)(
 UIPackage.CreateObject("ChestUI", "ChestOpenRewardAdapterNode")) ;
        }

        public ChestOpenRewardAdapterNode() {

        }
        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);
            
            // Child 0 must be a ChestOpenRewardNode, or this cast throws.
            this.mainNode = (ChestOpenRewardNode)this.GetChildAt(0);
        }
    }
}

/*
 * Wraps a BookGroupInfoAdapterNode as its first child, reached through adapterNode once the base
 * XML build completes.
 */
namespace ChestUI {
    using FairyGUI;
    using FairyGUI.Utils;

    public class BookGroupInfoMainNode : GComponent {
        public BookGroupInfoAdapterNode adapterNode;
        public const string URL = "ui://9we7njfjo93217";

        public static BookGroupInfoMainNode CreateInstance() {
            return (BookGroupInfoMainNode)(
 UIPackage.CreateObject("ChestUI", "BookGroupInfoMainNode")) ;
        }

        public BookGroupInfoMainNode() {

        }
        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);
            
            // Child 0 must be a BookGroupInfoAdapterNode, or this cast throws.
            this.adapterNode = (BookGroupInfoAdapterNode)this.GetChildAt(0);
        }
    }
}

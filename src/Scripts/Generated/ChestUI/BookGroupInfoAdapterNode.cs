/*
 * Holds a full-screen close button, a BookGroupInfoNode and a close button, bound from children 0
 * to 2 after the base XML build.
 */
namespace ChestUI {
    using FairyGUI;
    using FairyGUI.Utils;

    public class BookGroupInfoAdapterNode : GComponent {
        public GButton fullScreenCloseButton;
        public BookGroupInfoNode mainNode;
        public GButton closeButton;
        public const string URL = "ui://9we7njfjo93216";

        public static BookGroupInfoAdapterNode CreateInstance() {
            return (BookGroupInfoAdapterNode)(
 UIPackage.CreateObject("ChestUI", "BookGroupInfoAdapterNode")) ;
        }

        public BookGroupInfoAdapterNode() {

        }
        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);
            
            // Child 1 must be a BookGroupInfoNode, or the cast to that type throws.
            this.fullScreenCloseButton = (GButton)this.GetChildAt(0);
            this.mainNode = (BookGroupInfoNode)this.GetChildAt(1);
            this.closeButton = (GButton)this.GetChildAt(2);
        }
    }
}

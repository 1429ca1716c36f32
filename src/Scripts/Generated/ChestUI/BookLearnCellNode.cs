/*
 * A button with a status controller, a background image and an icon loader, all bound by position;
 * bookConfig is a public field that this class never assigns.
 */
namespace ChestUI {
    using FairyGUI;
    using FairyGUI.Utils;

    public class BookLearnCellNode : GButton {
        public BookConfig bookConfig;
        public Controller status;
        public GImage bg;
        public GLoader iconNode;
        public const string URL = "ui://9we7njfjo9321a";

        public static BookLearnCellNode CreateInstance() {
            return (BookLearnCellNode)(
 UIPackage.CreateObject("ChestUI", "BookLearnCellNode")) ;
        }

        public BookLearnCellNode() {

        }
        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);
            
            // Children 0 and 1 must stay an image and a loader, in that order.
            this.status = this.GetControllerAt(0);
            this.bg = (GImage)this.GetChildAt(0);
            this.iconNode = (GLoader)this.GetChildAt(1);
        }
    }
}

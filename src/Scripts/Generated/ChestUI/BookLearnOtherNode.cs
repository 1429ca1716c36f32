/*
 * Exposes the first child of a ChestUI component as an image, assigned after the base XML build.
 */
namespace ChestUI {
    using FairyGUI;
    using FairyGUI.Utils;

    public class BookLearnOtherNode : GComponent {
        public GImage iconNode;
        public const string URL = "ui://9we7njfjo9321c";

        public static BookLearnOtherNode CreateInstance() {
            return (BookLearnOtherNode)(
 UIPackage.CreateObject("ChestUI", "BookLearnOtherNode")) ;
        }

        public BookLearnOtherNode() {

        }
        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);
            
            // Child 0 must be a GImage, not a loader, or the cast throws.
            this.iconNode = (GImage)this.GetChildAt(0);
        }
    }
}

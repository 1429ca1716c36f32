/*
 * Binds a status controller and six children of a ChestUI component by position: a background
 * image, a title, an icon loader, tips, a list and a description.
 */
namespace ChestUI {
    using FairyGUI;
    using FairyGUI.Utils;

    public class BookGroupInfoNode : GComponent {
        public Controller status;
        public GImage bg;
        public GTextField titleLabel;
        public GLoader iconNode;
        public GTextField tipsLabel;
        public GList list;
        public GTextField descLabel;
        public const string URL = "ui://9we7njfjo93218";

        public static BookGroupInfoNode CreateInstance() {
            return (BookGroupInfoNode)(
 UIPackage.CreateObject("ChestUI", "BookGroupInfoNode")) ;
        }

        public BookGroupInfoNode() {

        }
        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);
            
            // Only children 0, 2, 5, 8, 10 and 11 are bound; reordering children in the package
            // changes which object each index returns and can make these casts throw.
            this.status = this.GetControllerAt(0);
            this.bg = (GImage)this.GetChildAt(0);
            this.titleLabel = (GTextField)this.GetChildAt(2);
            this.iconNode = (GLoader)this.GetChildAt(5);
            this.tipsLabel = (GTextField)this.GetChildAt(8);
            this.list = (GList)this.GetChildAt(10);
            this.descLabel = (GTextField)this.GetChildAt(11);
        }
    }
}

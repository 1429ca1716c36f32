/*
 * Renders one combo as a button. reload stores the combo, selects the status page from the combo's
 * status value, and sets the title and icon from its object config. It then refreshes the new
 * badge, and BookChapterNode calls that refresh again after a click.
 */
namespace ChestUI {
    using FairyGUI;
    using FairyGUI.Utils;
    using EducationUI;

    public class BookExCellNode : GButton {
        public ComboData comboData;
        public Controller status;
        public Controller newStatus;
        public GImage bg;
        public GLoader iconNode;
        public const string URL = "ui://9we7njfjo93214";

        public void reload(ComboData comboData) {
            this.comboData = comboData;

            // comboData.status is used directly as a page index, so it must lie within the
            // controller's page range.
            this.status.selectedIndex = comboData.status;
            this.title = Common.LocalizedStringForKey(comboData.config.objectConfig.Title);
            this.iconNode.url = comboData.config.objectConfig.Url;

            this.reloadNew();
        }

        public void reloadNew() {
            // The badge shows page 1 only when the combo is new and its status is 2; a new combo
            // with status 1 shows page 0.
            this.newStatus.selectedIndex = comboData.isNew && comboData.status == 2 ? 1 : 0;
        }

        public static BookExCellNode CreateInstance() {
            return (BookExCellNode)(
 UIPackage.CreateObject("ChestUI", "BookExCellNode")) ;
        }

        public BookExCellNode() {

        }
        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);
            
            this.status = this.GetControllerAt(0);
            this.newStatus = this.GetControllerAt(1);
            this.bg = (GImage)this.GetChildAt(0);
            this.iconNode = (GLoader)this.GetChildAt(1);
        }
    }
}

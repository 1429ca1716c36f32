/*
 * Shows one chapter's combos as a list of BookExCellNode cells under a localized title line. Awake
 * wires the renderer and the click handler once the base build has bound the list. reload then
 * stores the education data, chapter id and combos, and setting numItems makes the list call
 * listItemRenderer for each row. Clicking a cell opens a combo window and clears that combo's new
 * mark through the shared education data.
 */
namespace ChestUI {
    using EducationUI;
    using FairyGUI;
    using FairyGUI.Utils;
    using System.Collections.Generic;

    public class BookChapterNode : GComponent {
        public EducationData educationData { get; private set; }
        public int chapterId { get; private set; }
        public List<ComboData> comboDatas { get; private set; }
        public Controller status;
        public GTextField titleLabel;
        public GList list;
        public const string URL = "ui://9we7njfjei7h1d";

        public override void ConstructFromResource() {
            // Awake must follow the base call, because the base build runs ConstructFromXML, which
            // assigns list.
            base.ConstructFromResource();
            Awake();
        }

        public override void Dispose() {
            this.OnDestroy();
            base.Dispose();
        }

        private void Awake() {
            this.list.itemRenderer = this.listItemRenderer;
            this.list.onClickItem.Add(this.cellNodeEvent);
            this.list.scrollPane.touchEffect = false;
        }

        private void OnDestroy() {

        }

        public void reload(EducationData educationData, int chapterId, List<ComboData> comboDatas) {
            this.educationData = educationData;

            // The chapter config is looked up at chapterId - 1, so chapter 3 reads config entry 2.
            string chapterTitle = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig("chapter", chapterId - 1).Title;
            this.titleLabel.text = string.Format(Common.LocalizedStringForKey("通过{0}可发现"), Common.LocalizedStringForKey(chapterTitle));

            this.chapterId = chapterId;
            this.comboDatas = comboDatas;
            // comboDatas is stored before numItems is set, because the renderer indexes it for
            // each row; ResizeToFit then sizes the list to hold every row, so 6 combos give a
            // 6-row height.
            this.list.numItems = this.comboDatas.Count;
            this.list.ResizeToFit(this.list.numItems);
        }

        private void listItemRenderer(int index, GObject item) {
            BookExCellNode node = item as BookExCellNode;
            ComboData comboData = this.comboDatas[index];
            node.reload(comboData);
        }

        private void cellNodeEvent(EventContext context) {
            BookExCellNode node = context.data as BookExCellNode;
            ComboWindow win = new ComboWindow(node.comboData);
            SingletonData<PopupManager>.Instance.ShowWindow(win);
            // The combo is marked as seen before reloadNew recomputes the badge, so the badge
            // reflects the combo's state after this call.
            this.educationData.setComboUnNew(node.comboData);
            node.reloadNew();
        }
        public static BookChapterNode CreateInstance() {
            return (BookChapterNode)(
 UIPackage.CreateObject("ChestUI", "BookChapterNode")) ;
        }

        public BookChapterNode() {

        }
        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);
            
            this.status = this.GetControllerAt(0);
            this.titleLabel = (GTextField)this.GetChildAt(0);
            this.list = (GList)this.GetChildAt(1);
        }
    }
}

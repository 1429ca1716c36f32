/*
 * Shows the combo book across chapters. reload stores the education data, then reloadView builds
 * the unlock tip, picks the locked or unlocked layout, sets the progress title and fills the list
 * with one BookChapterNode per chapter id. Each row takes its chapter's combos from the
 * comboDataRoot lookup, so chapterIds and chapterComboDatas must agree. Awake wires the renderer
 * and turns off drag scrolling within the list after the base build has bound it; the click
 * handler takes no action.
 */
namespace ChestUI {
    using EducationUI;
    using FairyGUI;
    using FairyGUI.Utils;
    using System.Collections.Generic;

    public class BookExchangeNode : GComponent {
        public EducationData educationData { get; private set; }
        public List<int> chapterIds { get; private set; }
        public Controller status;
        public GTextField titleLabel;
        public GList list;
        public GTextField tipsLabel;
        public GTextField titleLabel1;
        public const string URL = "ui://9we7njfjo93212";

        public override void ConstructFromResource() {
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

        public void reload(EducationData educationData) {

            this.educationData = educationData;

            this.reloadView();
        }

        private void reloadView() {
            // The tip text is built from the unlock config whether or not the system is already
            // unlocked.
            bool unlock = DataHandler<UnlockSystemDataHandler>.Instance.isSystemUnlocked("comboBook", null, false);

            UnlockSystemConfig config = DataHandler<UnlockSystemDataHandler>.Instance.GetUnlockSystemConfig("comboBook");
            string chapterTitle = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig("chapter", config.UnlockConditionConfig.ChapterId).Title;

            string chapter = Common.LocalizedStringForKey(chapterTitle);
            chapter = string.Format(Common.LocalizedStringForKey("通过{0}节解锁"), chapter);

            // The level clause is appended only when the unlock condition includes a level type,
            // so the tip names either the chapter alone or the chapter plus a user level.
            if (config.UnlockConditionConfig.hasType(UnlockConditionType.Level)) {
                chapter += string.Format(Common.LocalizedStringForKey("或者用户等级升到{0}级"), config.UnlockConditionConfig.Level);
            }

            string tips = string.Format("{0}{1}", Common.LocalizedStringForKey("隐藏着数十本神秘秘籍换行"), chapter);

            this.tipsLabel.text = tips;

            // Unlocked selects page 0 and locked selects page 1.
            this.status.selectedIndex = unlock ? 0 : 1;
            this.titleLabel.text = this.educationData.comboDataRoot.progress;

            // chapterIds is assigned before numItems so the renderer can index it; ResizeToFit
            // then grows the list to show every chapter row.
            this.chapterIds = this.educationData.comboDataRoot.chapterIds;
            this.list.numItems = this.chapterIds.Count;
            this.list.ResizeToFit(this.list.numItems);
        }

        private void listItemRenderer(int index, GObject item) {
            BookChapterNode node = item as BookChapterNode;
            int chapterId = this.chapterIds[index];
            // Each chapter id must have an entry in chapterComboDatas, or this lookup fails for
            // that row.
            List<ComboData> comboDatas = this.educationData.comboDataRoot.chapterComboDatas[chapterId];
            node.reload(this.educationData, chapterId, comboDatas);
        }


        private void cellNodeEvent(EventContext context) {

        }

        public static BookExchangeNode CreateInstance() {
            return (BookExchangeNode)(
 UIPackage.CreateObject("ChestUI", "BookExchangeNode")) ;
        }

        public BookExchangeNode() {

        }
        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);
            
            this.status = this.GetControllerAt(0);
            this.titleLabel = (GTextField)this.GetChildAt(1);
            this.list = (GList)this.GetChildAt(3);
            this.tipsLabel = (GTextField)this.GetChildAt(5);
            this.titleLabel1 = (GTextField)this.GetChildAt(7);
        }
    }
}

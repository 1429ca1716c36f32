/*
 * Lists every chest in the education data's chest root and hands each ChestCellNode its ChestData
 * and the shared education data when it renders. reload must run before rows render, because the
 * renderer reads chestDataList and educationData; setting numItems in reloadView triggers that
 * rendering. The info button opens the chest rule window through the popup manager.
 */
namespace ChestUI {
    using EducationUI;
    using FairyGUI;
    using FairyGUI.Utils;
    using System.Collections.Generic;

    public class ChestExchangeNode : GComponent {
        public EducationData educationData { get; private set; }
        public List<ChestData> chestDataList { get; private set; }
        public GList list;
        public GButton infoBtn;
        public GTextField titleLabel;
        public const string URL = "ui://9we7njfjo932m";

        public override void ConstructFromResource() {
            base.ConstructFromResource();
            Awake();
        }

        public override void Dispose() {
            this.OnDestroy();
            base.Dispose();
        }

        private void Awake() {
            // The renderer is wired after the base build, so list is already bound by
            // ConstructFromXML.
            this.list.itemRenderer = this.listItemRenderer;

            this.infoBtn.onClick.Add(() => {
                SingletonData<PopupManager>.Instance.ShowWindow<ChestRuleWindow>();
            });
        }

        private void OnDestroy() {

        }

        public void reload(EducationData educationData) {

            this.educationData = educationData;

            this.chestDataList = this.educationData.chestDataRoot.chestDataList;

            this.reloadView();
        }


        private void reloadView() {
            // Each render calls ChestCellNode.reload, which subscribes that cell to the chest and
            // education events again.
            this.list.numItems = this.chestDataList.Count;
        }

        private void listItemRenderer(int index, GObject item) {
            ChestCellNode node = item as ChestCellNode;
            node.reload(this.chestDataList[index], this.educationData);
        }


        public static ChestExchangeNode CreateInstance() {
            return (ChestExchangeNode)(
 UIPackage.CreateObject("ChestUI", "ChestExchangeNode")) ;
        }

        public ChestExchangeNode() {

        }
        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);
            
            // Children 0 and 3 are left unbound; the list, info button and title come from
            // children 1, 2 and 4.
            this.list = (GList)this.GetChildAt(1);
            this.infoBtn = (GButton)this.GetChildAt(2);
            this.titleLabel = (GTextField)this.GetChildAt(4);
        }
    }
}

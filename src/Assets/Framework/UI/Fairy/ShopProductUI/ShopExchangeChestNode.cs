/*
 * Shows the list of chests. reload stores the player data, takes its chest list and sets the
 * list's item count; the list then calls listItemRenderer for each row, which reloads that row's
 * ChestCellNode with the matching chest. The info button opens the chest rule window. Awake wires
 * the renderer and the button handler after the base construction has filled the child fields.
 */
using System.Collections.Generic;

namespace ShopProductUI
{
    using FairyGUI;
    public class ShopExchangeChestNode : GComponent
    {
        public GList list;
        public GButton infoBtn;

        public const string URL = "ui://ga8a8pe08nzp1h";

        public EducationData educationData {
            get;
            private set;
        }
        public List<ChestData> chestDataList {
            get;
            private set;
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            this.Awake();
        }
        public override void Dispose()
        {
            this.OnDestroy();
            base.Dispose();
        }
        private void Awake()
        {
            this.list.itemRenderer = this.listItemRenderer;
            this.infoBtn.onClick.Add(this.infoEvent);
        }

        private void infoEvent()
        {
            SingletonData<PopupManager>.Instance.ShowWindow<ChestRuleWindow>();
        }

        private void OnDestroy()
        {
        }
        public void reload(EducationData educationData)
        {
            this.educationData = educationData;

            // numItems is set only during reload, so chests added to this list afterwards appear
            // only after another reload.
            this.chestDataList = this.educationData.chestDataRoot.chestDataList;

            this.reloadView();
        }

        private void reloadView()
        {
            this.list.numItems = this.chestDataList.Count;
        }

        /// <summary>
        /// With three chests, numItems is 3, and rows 0, 1 and 2 receive the first, second and
        /// third chest.
        /// </summary>
        private void listItemRenderer(int index, GObject item)
        {
            (item as ChestCellNode).reload(this.chestDataList[index], this.educationData);
        }

        public static ShopExchangeChestNode CreateInstance()
        {
            return (ShopExchangeChestNode)UIPackage.CreateObject("ShopProductUI", "ShopExchangeChestNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml) {
            base.ConstructFromXML(xml);

            this.list = (GList)this.GetChildAt(1);
            this.infoBtn = (GButton)this.GetChildAt(2);
        }
    }
}

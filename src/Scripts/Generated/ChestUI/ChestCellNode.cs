/*
 * Renders one chest and handles opening it. reload stores the chest and education data, subscribes
 * to their change events and picks the chest's look by id. reloadCost then chooses the free or the
 * key display in a fixed order: free count, then keys, then free ad, then keys as the fallback.
 * btnEvent first checks canOpenChest and then follows the same order to decide what a tap does.
 * The one-second countdown timer runs only while the key display is shown, and OnDestroy removes
 * it along with both event subscriptions.
 */
namespace ChestUI {
    using EducationUI;
    using FairyGUI;
    using FairyGUI.Utils;
    using UnityEngine;

    public class ChestCellNode : GButton {
        public ChestData chestData { get; private set; }
        public EducationData educationData { get; private set; }
        public Controller status;
        public Controller timeStatus;
        public GImage bg;
        public ChestOpenBtn openBtn;
        public GTextField nameLabel;
        public GLoader iconNode;
        public GTextField tipsLabel;
        public const string URL = "ui://9we7njfjo932f";

        public override void ConstructFromResource() {
            base.ConstructFromResource();
            Awake();
        }

        public override void Dispose() {
            this.OnDestroy();
            base.Dispose();
        }

        private void Awake() {
            this.onClick.Add(this.btnEvent);
            // The free label text is set once here, not on each reload.
            this.openBtn.freeLabel.text = Common.LocalizedStringForKey("免费");
        }

        private void OnDestroy() {
            Timers.inst.Remove(this.updateTime);

            // The null checks let OnDestroy run for a cell that was never reloaded.
            if (this.chestData != null) {
                this.chestData.freeData.onChangeCountEvent -= this.changeFreeCountEvent;
            }
            this.chestData = null;

            if (this.educationData != null) {
                this.educationData.changeResourceEvent -= this.changeResourceEvent;
                this.educationData = null;
            }
        }

        public void reload(ChestData chestData, EducationData educationData) {

            this.educationData = educationData;

            this.chestData = chestData;

            // Removing before adding keeps a single subscription on this object when reload is
            // called again with the same data.
            this.educationData.changeResourceEvent -= this.changeResourceEvent;
            this.educationData.changeResourceEvent += this.changeResourceEvent;

            this.chestData.freeData.onChangeCountEvent -= this.changeFreeCountEvent;
            this.chestData.freeData.onChangeCountEvent += this.changeFreeCountEvent;
            // Chest id 1 selects page 0 and id 2 selects page 1, so ids must start at 1 and fit
            // the controller's pages.
            this.status.selectedIndex = this.chestData.id - 1;
            this.nameLabel.text = Common.LocalizedStringForKey(this.chestData.config.title);

            this.reloadView();
            this.reloadCost();
        }

        private void reloadView() {
            foreach (ObjectKeyCount objectKeyCount in this.chestData.config.cost) {
                // Only the resourceGem cost entry writes the gem label; a chest without one leaves
                // the label as it was.
                if (objectKeyCount.Key == "resourceGem") {
                    this.openBtn.gemCountlLabel.text = string.Format(Common.LocalizedStringForKey("X{0}"), objectKeyCount.Count);
                }
            }
        }

        private void reloadCost() {
            // The countdown timer is removed first so at most one stays registered;
            // reloadResourceCost adds it back only when the key display is chosen.
            Timers.inst.Remove(this.updateTime);

            this.timeStatus.selectedIndex = 1;
            // The order matters: a chest with free count left shows the free display even when
            // keys are also enough, and the ad branch also reports that the ad button was shown.
            if (this.educationData.canOpenChestByFreeCount(this.chestData)) {
                this.reloadFreeCost();
            } else if (this.educationData.canOpenChestByKey(this.chestData)) {
                this.reloadResourceCost();
            } else if (this.educationData.canOpenChestByFreeAds(this.chestData)) {
                this.reloadFreeCost();
                TransferManager.gt_ad_button_show("抽奖", "opensmallchest");
            } else {
                this.reloadResourceCost();
            }
        }

        private void reloadFreeCost() {
            // viewAds picks the ad page over the plain free page, and the tip is cleared because
            // no countdown timer runs in this mode.
            this.openBtn.status.selectedPage = this.chestData.config.free.viewAds ? "ad" : "free";
            this.openBtn.freeCountlLabel.text = string.Format("免费({0})", this.chestData.freeData.process);
            this.openBtn.enough.selectedPage = "YES";
            this.tipsLabel.text = string.Empty;
        }

        private void reloadResourceCost() {
            // The interval is 1 second and the repeat count is 0, which in FairyGUI Timers means
            // the timer repeats until it is removed.
            Timers.inst.Add(1f, 0, this.updateTime);

            ObjectKeyCount keyNeed = this.educationData.canOpenChestByResource(this.chestData);
            this.openBtn.status.selectedPage = "key";

            // A null result is treated as not enough keys, which switches enough to NO and uses
            // the red format, so with an untranslated format, holding 3 of 5 required shows the 3
            // in red before /5.
            bool enoughKey = keyNeed != null;
            this.openBtn.enough.selectedPage = enoughKey ? "YES" : "NO";
            string formatKey = enoughKey ? Common.LocalizedStringForKey("{0}/{1}") : Common.LocalizedStringForKey("[color=#FF0000]{0}[/color]/{1}");
            // If the cost lists both key kinds, the later entry overwrites the label and the icon.
            foreach (ObjectKeyCount objectKeyCount in this.chestData.config.cost) {
                if (objectKeyCount.Key == "resourceKey1") {
                    this.openBtn.keyCountlLabel.text = string.Format(formatKey, this.educationData.getTotalKey1, objectKeyCount.Count);
                    ObjectConfig config = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(objectKeyCount.Key);
                    this.openBtn.keyIcon.url = config.Url;
                } else if (objectKeyCount.Key == "resourceKey2") {
                    this.openBtn.keyCountlLabel.text = string.Format(formatKey, this.educationData.getTotalKey2, objectKeyCount.Count);
                    ObjectConfig config = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(objectKeyCount.Key);
                    this.openBtn.keyIcon.url = config.Url;
                }
            }
        }

        private void changeResourceEvent(int id) {
            // Only resource ids 8, 9 and 2 refresh the cost display; any other id is ignored.
            if (id == 8
                || id == 9
                || id == 2) {
                this.reloadCost();
            }
        }

        private void changeFreeCountEvent() {
            // Guards against events that arrive after OnDestroy has cleared educationData.
            if (this.educationData == null) return;
            this.reloadCost();
        }

        private void btnEvent() {

            // The guide notification is posted on every tap, before any opening check.
            GuideDataHandler.PostNotification("GuideTouchOpenChestBtnNotification", null, null);

            

            // When the chest cannot be opened, the notice depends on the page shown: on the key
            // page, chest id 1 gets one key notice and any other id gets the other, and the gem
            // page has its own notice.
            if (!this.educationData.canOpenChest(this.chestData)) {
                if (this.openBtn.status.selectedPage == "key") {
                    if (this.chestData.id == 1) {
                        EducationNode.Instance.showNoticeInformationNodeByString(Common.LocalizedStringForKey("钥匙不足，钥匙可在达叔那兑换"));
                    } else {
                        EducationNode.Instance.showNoticeInformationNodeByString(Common.LocalizedStringForKey("黄金钥匙不足，钥匙可在达叔那兑换"));
                    }
                } else if (this.openBtn.status.selectedPage == "gem") {
                    EducationNode.Instance.showNoticeInformationNodeByString(Common.LocalizedStringForKey("宝石不足"));
                    //没有足够的宝石
                }
            } else if (this.educationData.canOpenChestByFreeCount(this.chestData)) {
                // The free, ad and fallback openings wait until NTP time is effective; the key
                // branch opens without that check.
                if (!NTPManger.Instance.isEffective) {
                    EducationNode.Instance.showNoticeInformationNodeByString(Common.LocalizedStringForKey("正在同步时间，请稍等"));
                } else {
                    this.openChest();
                }
            } else if (this.educationData.canOpenChestByKey(this.chestData)) {

                this.openChest();

            } else if (this.educationData.canOpenChestByFreeAds(this.chestData)) {
                if (!NTPManger.Instance.isEffective) {
                    EducationNode.Instance.showNoticeInformationNodeByString(Common.LocalizedStringForKey("正在同步时间，请稍等"));
                } else {
                    TransferManager.gt_ad_button_click("抽奖", "opensmallchest");
                    // The chest opens only from playAdsResult, once the ad reports success.
                    var result = this.educationData.mainNode.playRewardedVideoAd("opensmallchest", "ad_opensmallchest_click_button", this.playAdsResult);
                    TransferManager.gt_ad_show("抽奖", "opensmallchest", result);
                }
            } else {
                if (!NTPManger.Instance.isEffective) {
                    EducationNode.Instance.showNoticeInformationNodeByString(Common.LocalizedStringForKey("正在同步时间，请稍等"));
                } else {
                    this.openChest();
                }
            }
        }

        private void openChest() {
            // The education data is updated before the open window is created with the same chest.
            this.educationData.openChest(this.chestData);
            ChestOpenWindow window = new ChestOpenWindow(this.chestData);
            SingletonData<PopupManager>.Instance.ShowWindow(window);
        }

        private void playAdsResult(bool result) {
            TransferManager.gt_ad_show_end("抽奖", "opensmallchest", result);
            if (result) {
                this.openChest();
            }
        }

        private void updateTime(object param = null) {
            int seconds = this.chestData.freeData.remainTime;

            // Negative remaining time is clamped to 0, so an overdue countdown shows zero instead
            // of a negative value.
            this.tipsLabel.text = string.Format("{0}后免费", DateTimeFormatter.Default2Unit.GetFormatString(Mathf.Max(0, seconds)));
        }

        public static ChestCellNode CreateInstance() {
            return (ChestCellNode)(
 UIPackage.CreateObject("ChestUI", "ChestCellNode")) ;
        }

        public ChestCellNode() {

        }
        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);
            
            this.status = this.GetControllerAt(0);
            this.timeStatus = this.GetControllerAt(1);
            this.bg = (GImage)this.GetChildAt(0);
            this.openBtn = (ChestOpenBtn)this.GetChildAt(2);
            this.nameLabel = (GTextField)this.GetChildAt(3);
            this.iconNode = (GLoader)this.GetChildAt(4);
            this.tipsLabel = (GTextField)this.GetChildAt(5);
        }
    }
}

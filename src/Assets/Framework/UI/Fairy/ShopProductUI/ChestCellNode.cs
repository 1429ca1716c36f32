/*
 * Drives one chest cell in a list. reload binds a chest and the player data, subscribes to their
 * change events, and fills in the name, gem price and open-button state. reloadCost picks either
 * the free path, which shows the ad or free page, or the resource-key path, which also starts a
 * per-second countdown to the next free open. A click checks the network and then whether the
 * chest can be opened. It then either plays a rewarded ad, whose success callback opens the chest,
 * or opens the chest at once and shows the result window. Dispose stops the timer and unsubscribes
 * both handlers.
 */
namespace ShopProductUI
{
    using FairyGUI;
    using UnityEngine;
    public class ChestCellNode : GButton
    {
        /// <summary>
        /// Page picked from the chest id in reload; id 2, for example, selects page 1.
        /// </summary>
        public Controller status;
        /// <summary>
        /// reloadCost sets this to page 1 on every refresh.
        /// </summary>
        public Controller timeStatus;
        public GImage bg;
        public ChestOpenBtn openBtn;
        public GTextField nameLabel;
        public GLoader iconNode;
        public GTextField tipsLabel;

        public const string URL = "ui://ga8a8pe08nzp1i";

        /// <summary>
        /// Chest shown in this cell; null before the first reload and again after disposal.
        /// </summary>
        public ChestData chestData {
            get;
            private set;
        }
        /// <summary>
        /// Source of resource counts and chest-opening rules; its change event stays subscribed
        /// while this is non-null.
        /// </summary>
        public EducationData educationData {
            get;
            private set;
        }

        /// <summary>
        /// Awake runs after the base construction has assigned the child fields, so openBtn is
        /// already set when Awake reads it.
        /// </summary>
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            this.Awake();
        }
        /// <summary>
        /// Unsubscribes and stops the timer before the base dispose tears the component down.
        /// </summary>
        public override void Dispose()
        {
            this.OnDestroy();
            base.Dispose();
        }
        private void Awake()
        {
            // The cell itself is the button, so a tap anywhere on it, not only on openBtn, reaches
            // btnEvent.
            this.onClick.Add(new EventCallback0(this.btnEvent));

            (this.openBtn.freeLabel as GTextField).text = Common.LocalizedStringForKey("免费");
        }
        private void OnDestroy()
        {
            // Stops the countdown that reloadCost may have started, so updateTime no longer fires
            // for this cell.
            Timers.inst.Remove(this.updateTime);

            // The null checks let Dispose run on a cell that was never reloaded.
            if (this.chestData != null)
            {
                this.chestData.freeData.onChangeCountEvent -= this.changeFreeCountEvent;
                this.chestData = null;
            }

            if (this.educationData != null)
            {
                this.educationData.changeResourceEvent -= this.changeResourceEvent;
                this.educationData = null;
            }
        }
        /// <summary>
        /// May run many times on one cell, and each call rebinds it to the given chest and data.
        /// </summary>
        public void reload(ChestData chestData, EducationData educationData)
        {
            this.educationData = educationData;

            this.chestData = chestData;
            // Removing before adding keeps a single subscription when reload runs again on the
            // same objects, so one change does not refresh the cell twice.
            this.educationData.changeResourceEvent -= this.changeResourceEvent;
            this.educationData.changeResourceEvent += this.changeResourceEvent;

            this.chestData.freeData.onChangeCountEvent -= this.changeFreeCountEvent;
            this.chestData.freeData.onChangeCountEvent += this.changeFreeCountEvent;

            // Chest ids start at 1 while controller pages start at 0; id 1 shows page 0.
            this.status.selectedIndex = this.chestData.id - 1;

            this.nameLabel.text = Common.LocalizedStringForKey(this.chestData.config.title);

            // reloadView only sets the gem price text, while reloadCost decides the button page,
            // the counts and the countdown.
            this.reloadView();
            this.reloadCost();
        }

        private void reloadView()
        {
            // Only a cost whose key is resourceGem changes the text. With several such entries the
            // last one wins, and with none the label keeps its previous text.
            foreach (var cost in this.chestData.config.cost)
            {
                if (cost.Key == "resourceGem")
                {
                    // With a Count of 50 and the format left unlocalized, the label reads X50.
                    this.openBtn.gemCountlLabel.text = string.Format(Common.LocalizedStringForKey("X{0}"), cost.Count);
                }
            }

        }

        private void reloadCost()
        {
            // Any earlier countdown is cleared first so that repeated refreshes never stack
            // several per-second timers.
            Timers.inst.Remove(this.updateTime);
            this.timeStatus.selectedIndex = 1;

            // Free opening takes priority: when it is allowed, the button shows the ad or free
            // page and no countdown runs, whatever the resources are.
            if (this.educationData.canOpenChestByFree(this.chestData))
            {
                // viewAds in the chest's free config decides whether a free open needs a rewarded
                // ad first; btnEvent reads the same flag.
                this.openBtn.status.selectedPage = this.chestData.config.free.viewAds ? "ad" : "free";
                // The free data's process value goes inside the parentheses, and this format
                // string is not passed through the localizer.
                this.openBtn.freeCountlLabel.text = string.Format("免费({0})", this.chestData.freeData.process);
                this.openBtn.enough.selectedPage = "YES";
                // No countdown applies while opening is free, so the tip text is cleared.
                this.tipsLabel.text = string.Empty;

                // Logs an ad-button display each time this branch runs, so every refresh on the
                // free path reports it again.
                TransferManager.gt_ad_button_show("抽奖", "opensmallchest");
            }
            else
            {
                // Refreshes the time-to-free tip every second; a repeat count of 0 keeps the timer
                // going until it is removed.
                Timers.inst.Add(1.0f, 0, this.updateTime);

                // A non-null result means the resources cover the cost, and only that null check
                // is used here.
                var result = this.educationData.canOpenChestByResource(this.chestData);
                this.openBtn.status.selectedPage = "key";
                var isEnough = result != null;
                this.openBtn.enough.selectedPage = isEnough ? "YES" : "NO";
                // When resources fall short, the owned count is wrapped in red markup. For
                // example, owning 1 of 3 keys gives [color=#FF0000]1[/color]/3, while owning 4
                // gives 4/3.
                string format = isEnough ? Common.LocalizedStringForKey("{0}/{1}") : Common.LocalizedStringForKey("[color=#FF0000]{0}[/color]/{1}");

                // Only a resourceKey1 or resourceKey2 cost sets the key count and icon; if both
                // appear, the later entry in the cost list wins.
                foreach (var cost in this.chestData.config.cost)
                {
                    if (cost.Key == "resourceKey1")
                    {
                        this.openBtn.keyCountlLabel.text = string.Format(format, this.educationData.getTotalKey1, cost.Count);

                        // The key icon URL comes from the object config looked up with the same
                        // resource key.
                        var objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(cost.Key);
                        this.openBtn.keyIcon.url = objectConfig.Url;
                    }
                    else if (cost.Key == "resourceKey2")
                    {
                        this.openBtn.keyCountlLabel.text = string.Format(format, this.educationData.getTotalKey2, cost.Count);

                        var objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(cost.Key);
                        this.openBtn.keyIcon.url = objectConfig.Url;
                    }
                }
            }
        }

        /// <summary>
        /// Only key and gem changes trigger a refresh; any other resource id is ignored.
        /// </summary>
        private void changeResourceEvent(int id)
        {
            if (id == (int)EducationDataHandler.OBJECT_TYPE.resourceKey1 || id == (int)EducationDataHandler.OBJECT_TYPE.resourceKey2 || id == (int)EducationDataHandler.OBJECT_TYPE.resourceGem)
            {
                this.reloadCost();
            }
        }
        private void changeFreeCountEvent()
        {
            // Returns early once disposal has cleared educationData, because reloadCost reads it.
            if (this.educationData == null)
            {
                return;
            }

            this.reloadCost();
        }
        private void btnEvent()
        {
            // The guide notification is posted before any check, so it fires even when the open is
            // then refused.
            GuideDataHandler.PostNotification("GuideTouchOpenChestBtnNotification", null, null);

            // Without a network time connection, nothing is opened and only a notice is shown.
            if (!NtpDateTime.ConnectionEnabled())
            {
                EducationUI.EducationNode.Instance.showNoticeInformationNodeByString(Common.LocalizedStringForKey("网络链接失败，请检查网络设置"), false);
                return;
            }

            // When the chest cannot be opened, the notice depends on the button's current page. On
            // the key page, id 1 gets the plain key message and other ids the gold key message;
            // the gem page gets the gem message, and any other page shows nothing.
            if (!this.educationData.canOpenChest(this.chestData))
            {
                if (this.openBtn.status.selectedPage == "key")
                {
                    if (this.chestData.id == 1)
                    {
                        EducationUI.EducationNode.Instance.showNoticeInformationNodeByString(Common.LocalizedStringForKey("钥匙不足，钥匙可在达叔那兑换"), false);
                    }
                    else
                    {
                        EducationUI.EducationNode.Instance.showNoticeInformationNodeByString(Common.LocalizedStringForKey("黄金钥匙不足，钥匙可在达叔那兑换"), false);
                    }
                }
                else if (this.openBtn.status.selectedPage == "gem")
                {
                    EducationUI.EducationNode.Instance.showNoticeInformationNodeByString(Common.LocalizedStringForKey("宝石不足"), false);
                }
                return;
            }

            // An ad is needed only when a free open is allowed and the config asks for ads; in
            // every other case the chest opens directly.
            var isFree = this.educationData.canOpenChestByFree(this.chestData);
            var isViewAds = this.chestData.config.free.viewAds;

            if (isFree && isViewAds)
            {
                TransferManager.gt_ad_button_click("抽奖", "opensmallchest");

                // The returned flag says whether the ad was shown and is logged at once, but the
                // actual open waits for playAdsResult.
                var show = this.educationData.mainNode.playRewardedVideoAd("opensmallchest", "ad_opensmallchest_click_button", this.playAdsResult);
                TransferManager.gt_ad_show("抽奖", "opensmallchest", show);
            }
            else
            {
                this.openChest();
            }
        }

        /// <summary>
        /// Updates the data first, then shows the result window for the same chest.
        /// </summary>
        private void openChest()
        {
            this.educationData.openChest(this.chestData);

            var window = new ChestOpenWindow(this.chestData);
            SingletonData<PopupManager>.Instance.ShowWindow(window);
        }

        /// <summary>
        /// Only a true result opens the chest; a false result is logged and the chest stays closed.
        /// </summary>
        private void playAdsResult(bool result)
        {
            TransferManager.gt_ad_show_end("抽奖", "opensmallchest", result);

            if (result)
            {
                this.openChest();
            }
        }

        /// <summary>
        /// Negative remaining time is clamped to 0 before formatting, so the tip never shows a
        /// negative duration.
        /// </summary>
        private void updateTime(object param = null)
        {
            var remainTime = this.chestData.freeData.remainTime;

            this.tipsLabel.text = string.Format("{0}后免费", DateTimeFormatter.Default2Unit.GetFormatString(Mathf.Max(0, remainTime)));
        }

        public static ChestCellNode CreateInstance()
        {
            return (ChestCellNode)UIPackage.CreateObject("ShopProductUI", "ChestCellNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml) {
            base.ConstructFromXML(xml);

            // Controllers and children are read by index, so they must follow the package layout
            // order; child 1 gets no field.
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

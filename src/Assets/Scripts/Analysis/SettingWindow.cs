/*
 * Three SettingUI popups: the settings screen and the avatar and name editors it opens. The
 * settings screen toggles music, sound effects and vibration and shows their stored states. It
 * copies id and device text, sends feedback mail and subscribes to educationData events, so its
 * name and avatar refresh when the editors save. The avatar editor saves the selected one of five
 * avatars. The name editor checks text against a bad-word list and a length limit before storing
 * it. Each window adds its package in the constructor and removes it in Dispose.
 */
using CommonUI;
using FairyGUI;
using GamePurchasing;
using UnityEngine;
using SettingUI;
using Spine.Unity;

public class ModifiedAvatarWindow : PopupWindow<ModifiedAvatarMainNode>
{

    /// <summary>
    /// Count of avatar list items; listItemRenderer shows them as ids 1 to AvatarMax.
    /// </summary>
    public const int AvatarMax = 5;

    private BaseUISource _uiSource;

    public ModifiedAvatarWindow() : base()
    {
        _uiSource = new BaseUISource(true, "SettingUI");
        this.AddUISource(_uiSource);

        this.PackageName = "SettingUI";
        this.ResourceName = "ModifiedAvatarMainNode";
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        this.mainNode.adapterNode.mainNode.titleLabel.text = Common.LocalizedStringForKey("换头像");
        this.mainNode.adapterNode.mainNode.list.itemRenderer = this.listItemRenderer;
        mainNode.adapterNode.mainNode.list.numItems = ModifiedAvatarWindow.AvatarMax;
        this.mainNode.adapterNode.mainNode.okBtn.onClick.Add(this.okBtnEvent);

        mainNode.adapterNode.mainNode.okBtn.title = Common.LocalizedStringForKey("确认");
    }

    /// <summary>
    /// Item index 0 loads avatar 1, so the list covers ids 1 through AvatarMax.
    /// </summary>
    void listItemRenderer(int index, FairyGUI.GObject item)
    {
        (item as AvatarNode).reload(index + 1);
    }

    void okBtnEvent()
    {
        var list = mainNode.adapterNode.mainNode.list;
        // selectedIndex is negative when nothing is picked; then nothing is saved, but the window
        // still closes.
        if (list.selectedIndex >= 0)
        {
            // Reads the id from the rendered node, saves it, and asks EducationNode to refresh the
            // avatar and show a success notice.
            var node = list.GetChildAt(list.selectedIndex) as AvatarNode;
            DataHandler<UserBaseDataHandler>.Instance.UpdateAvatar(node.avatarId);
            EducationUI.EducationNode.Instance.updateUserAvatarUI();
            EducationUI.EducationNode.Instance.showNoticeInformationNodeByString(
                Common.LocalizedStringForKey("modified successful!")
            );
        }
        this.CloseBtnEvent();
    }
}

/// <summary>
/// Tapping modifiedUserNameNode focuses the text field; submit, focus-out and freeBtn all run
/// ModifiedName on the current text, and only freeBtn stores it.
/// </summary>
public class ModifiedNameWindow : PopupWindow<ModifiedNameMainNode>
{
    private BaseUISource _uiSource;

    public ModifiedNameWindow() : base()
    {
        _uiSource = new BaseUISource(true, "SettingUI");
        this.AddUISource(_uiSource);

        this.PackageName = "SettingUI";
        this.ResourceName = "ModifiedNameMainNode";
    }
    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        // Fills the field with the stored showName before the handlers are attached.
        this.ReloadNameView();
        this.mainNode.adapterNode.mainNode.titleLabel.text = Common.LocalizedStringForKey("修改名字");
        this.mainNode.adapterNode.mainNode.modifiedUserNameNode.onClick.Add(this.UpdateNameEvent);
        this.mainNode.adapterNode.mainNode.modifiedUserNameNode.userNameLabel.inputTextField.onSubmit.Add(this.onSubmitEvent);
        this.mainNode.adapterNode.mainNode.modifiedUserNameNode.userNameLabel.onFocusOut.Add(this.onFocusOutEvent);
        this.mainNode.adapterNode.mainNode.modifiedUserNameNode.visible = true;

        this.mainNode.adapterNode.mainNode.freeBtn.text = Common.LocalizedStringForKey("确定");
        this.mainNode.adapterNode.mainNode.freeBtn.onClick.Add(this.submitEvent);
    }

    void ReloadNameView()
    {
        var userName = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.showName;
        this.mainNode.adapterNode.mainNode.modifiedUserNameNode.userNameLabel.text = userName;
    }

    void onSubmitEvent(EventContext context)
    {
        this.ModifiedName(mainNode.adapterNode.mainNode.modifiedUserNameNode.userNameLabel.text);
    }

    /// <summary>
    /// Returns true only for non-empty text that passes the bad-word check and whose length from
    /// StringConvert.GetUTF8Length is at most 20. Empty or null text returns false with no notice.
    /// Each later failure restores the stored name, shows a notice and refocuses the field.
    /// </summary>
    bool ModifiedName(string name)
    {
        if (name == null || name == string.Empty)
        {
            return false;
        }
        if (Crosstales.BWF.Manager.BadWordManager.Contains(name))
        {
            this.ReloadNameView();
            EducationUI.EducationNode.Instance.showNoticeInformationNodeByErrorCode(ServerErrorCode.ILLEGAL_NAME);
            this.mainNode.adapterNode.mainNode.modifiedUserNameNode.userNameLabel.RequestFocus();
            return false;
        }
        int max = 20;
        // Example: a name measured at 21 fails here and the field is reset to the stored name.
        if (StringConvert.GetUTF8Length(name) > max || StringConvert.GetUTF8Length(name) <= 0)
        {
            this.ReloadNameView();
            EducationUI.EducationNode.Instance.showNoticeInformationNodeByString(Common.LocalizedStringForKey("名称过长,不能超过5个字符"));
            this.mainNode.adapterNode.mainNode.modifiedUserNameNode.userNameLabel.RequestFocus();
            return false;
        }
        return true;
    }

    void onFocusOutEvent(EventContext context)
    {
        // Allows app quit again and re-enables the close button that UpdateNameEvent turned off
        // while editing.
        this.CanAppQuit = true;
        this.mainNode.adapterNode.closeButton.touchable = true;
        this.ModifiedName(mainNode.adapterNode.mainNode.modifiedUserNameNode.userNameLabel.text);
    }

    void UpdateNameEvent()
    {
        // Blocks quitting and closing while the field is being edited; onFocusOutEvent undoes
        // both.
        this.CanAppQuit = false;
        this.mainNode.adapterNode.closeButton.touchable = false;
        this.mainNode.adapterNode.mainNode.modifiedUserNameNode.userNameLabel.touchable = true;
        // Puts the caret after the last character, so typing appends to the current name.
        this.mainNode.adapterNode.mainNode.modifiedUserNameNode.userNameLabel.caretPosition = this.mainNode.adapterNode.mainNode.modifiedUserNameNode.userNameLabel.text.Length;
        this.mainNode.adapterNode.mainNode.modifiedUserNameNode.userNameLabel.RequestFocus();
    }

    /// <summary>
    /// Stores the field text as showName, reloads the field from the stored value, refreshes the
    /// name on EducationNode and shows a success notice.
    /// </summary>
    void updateDta()
    {
        var userName = this.mainNode.adapterNode.mainNode.modifiedUserNameNode.userNameLabel.text;
        DataHandler<UserBaseDataHandler>.Instance.UpdateShowName(userName);
        this.ReloadNameView();
        EducationUI.EducationNode.Instance.updateUserNameUI();
        EducationUI.EducationNode.Instance.showNoticeInformationNodeByString(
           Common.LocalizedStringForKey("modified successful!")
       );
    }

    /// <summary>
    /// The name must pass ModifiedName and differ from the stored showName; otherwise a notice is
    /// shown and the window stays open with nothing stored.
    /// </summary>
    void submitEvent()
    {
        var userName = this.mainNode.adapterNode.mainNode.modifiedUserNameNode.userNameLabel.text;
        if (!ModifiedName(userName))
        {
            return;
        }
        if (DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.showName == userName)
        {
            EducationUI.EducationNode.Instance.showNoticeInformationNodeByString(Common.LocalizedStringForKey("请先修改名称"));
            return;
        }
        // Both branches store the name and close; when modifiedShowName is set, the path goes
        // through playAdResult with a reward of true.
        if (DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.modifiedShowName)
        {
            playAdResult(true);
        }
        else
        {
            this.updateDta();
            this.CloseBtnEvent();
        }
    }

    /// <summary>
    /// Stores and closes only when rewarded is true; false leaves the window open and the name
    /// unchanged.
    /// </summary>
    void playAdResult(bool rewarded)
    {
        if (rewarded)
        {
            this.updateDta();
            this.CloseBtnEvent();
        }
    }
}

public class SettingWindow : PopupWindow<SettingMainNode>
{
    private BaseUISource _uiSource;

    public SettingWindow() : base()
    {
        _uiSource = new BaseUISource(true, "SettingUI");
        this.AddUISource(_uiSource);

        this.PackageName = "SettingUI";
        this.ResourceName = "SettingMainNode";
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        // Removes the handlers added in OnInit, so name and avatar changes no longer call into
        // this disposed window.
        educationData.modifiedUserName -= reloadNameView;
        educationData.modifiedUserAvatar -= modifiedUserAvatar;
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();

        this.mainNode.adapterNode.mainNode.musicBtn.onClick.Add(this.MusicBtnEvent);
        this.mainNode.adapterNode.mainNode.vibrationBtn.onClick.Add(this.
        VibrationEvent);
        this.mainNode.adapterNode.mainNode.soundBtn.onClick.Add(this.SoundEffectBtnEvent);
        this.mainNode.adapterNode.mainNode.idNode.onClick.Add(this.copyBtnEvent);
        this.mainNode.adapterNode.mainNode.qqLabel.onClick.Add(this.qqCopyBtnEvent);
        // Sets the three toggle buttons from the stored settings before any tap.
        this.ReloadGameVoiceView();

		this.mainNode.adapterNode.mainNode.supportBtn.onClick.Add(this.GotoFeedback);   //客服支持

        mainNode.adapterNode.mainNode.supportBtn.title = Common.LocalizedStringForKey("联系客服");

        // Fills the name and avatar once now; the subscriptions below refresh them when the
        // editors change the data.
        reloadNameView();
        modifiedUserAvatar();

        this.mainNode.adapterNode.mainNode.avatarBtn.onClick.Add(this.avatarBtnEvent);
        this.mainNode.adapterNode.mainNode.userNameBtn.onClick.Add(this.updateNameEvent);
        educationData.modifiedUserName += reloadNameView;
        educationData.modifiedUserAvatar += modifiedUserAvatar;

        this.mainNode.adapterNode.mainNode.qqLabel.qqLabel.text = "欢迎加入官方QQ群: 100000000";

		(this.mainNode.adapterNode.mainNode.idNode as IdNode).userIdLabel.text = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId;
	}

    /// <summary>
    /// 复制QQ群
    /// </summary>
    void qqCopyBtnEvent()
    {
        //拷贝到剪贴板
        Common.CopyCodeToString("100000000");
        educationNode.showNoticeInformationNodeByString(Common.LocalizedStringForKey("复制成功"));
    }

    /// <summary>
    /// 复制ID
    /// </summary>
    void copyBtnEvent()
    {
        //拷贝到剪贴板
        string str = "id:" + DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId + "\n";
        // Adds device model, device type and app version after the id line before copying the
        // whole text.
        str += "设备模型:" + SystemInfo.deviceModel + ",设备类型:" + SystemInfo.deviceType.ToString() + "游戏版本号:" + Application.version;

        Common.CopyCodeToString(str);
        educationNode.showNoticeInformationNodeByString(Common.LocalizedStringForKey("复制成功"));
    }

    void reloadNameView()
    {
        this.mainNode.adapterNode.mainNode.userNameBtn.userNameLabel.text =
            DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.showName;
    }

    /// <summary>
    /// Converts the stored avatar value with ObjectConvert.toInt and loads that avatar into the
    /// icon.
    /// </summary>
    void modifiedUserAvatar()
    {
        (this.mainNode.adapterNode.mainNode.avatarIcon as AvatarNode).reload(
            ObjectConvert.toInt(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.avatar));
    }

    void updateNameEvent()
    {
        // Once modifiedShowName is set, only a notice is shown and the name editor does not open.
        if (DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.modifiedShowName)
        {
            EducationUI.EducationNode.Instance.showNoticeInformationNodeByString(Common.LocalizedStringForKey("暂时无法修改名字"));
        }
        else
        {
            SingletonData<PopupManager>.Instance.ShowWindow<ModifiedNameWindow>();
        }
    }

    void avatarBtnEvent()
    {
        SingletonData<PopupManager>.Instance.ShowWindow<ModifiedAvatarWindow>();
    }

    /// <summary>
    /// Returns early when fileName is already the current language. Otherwise it hides all windows
    /// and removes the common UI and package, then sets the language, reloads localization data,
    /// clears language caches and notifies ModuleManager. It then sets the font, adds the package
    /// and common UI back and reloads the current scene, so the re-adding runs after the
    /// localization reload.
    /// </summary>
    void ChangeLanguage(string fileName)
    {
        if (fileName == Common.GetCurrentLanguage())
        {
            return;
        }
        SingletonData<PopupManager>.Instance.HideAllWindow();
        Global.Instance.RemoveCommonUI();
        SingletonData<SettingManager>.Instance.RemoveCommonPackage();
        Common.SetCurrentLanguage(fileName);
        ConfigHandler<LocalizableDataHandler>.Instance.ReloadCurrentLocalizable();
        ConfigHandler<LocalizableDataHandler>.Instance.ReloadFairyLocalizable();
        SingletonData<CacheManager>.Instance.CleanLanguageCaches();
        ConfigHandler<ModuleManager>.Instance.ChangeLanguage();

        SettingManager.SetDefaultFont(fileName);
        SingletonData<SettingManager>.Instance.AddCommonPackage();
        Global.Instance.AddCommonUI();
        SingletonData<PopupManager>.Instance.ReloadEducationScene(SingletonData<SettingManager>.Instance.currentSceneName);
    }

    void MusicBtnEvent()
    {
        // Flips the stored music switch, applies it, refreshes the toggles, then replays the
        // education BGM under the new setting.
        SoundManager.setMusicSwitchSetting(!SoundManager.getMusicSwitchSetting());
        SoundManager.configMusic();
        ReloadGameVoiceView();
        SoundManager.replayMusicAfterSetting(CommonDefine.EducationBGM);
    }

    void VibrationEvent()
    {
        Common.ONOFFTapticEngineSwitch (!Common.GetTapticEngineSwitch ());
    }


    void SoundEffectBtnEvent()
    {
        // record is the state before the flip: if sound effects were on, FairyGUI sound is
        // disabled, otherwise it is enabled, matching the new setting.
        var record = SoundManager.getSFXSwitchSetting();
        SoundManager.setSFXSwitchSetting(!record);
        SoundManager.configSFX();
        if (record)
        {
            GRoot.inst.DisableSound();
        }
        else
        {
            GRoot.inst.EnableSound();
        }
        ReloadGameVoiceView();
    }

    void ReloadGameVoiceView()
    {
        var musicRet = SoundManager.getMusicSwitchSetting();
        this.mainNode.adapterNode.mainNode.musicBtn.selected = musicRet;

        var soundRet = SoundManager.getSFXSwitchSetting();
        this.mainNode.adapterNode.mainNode.soundBtn.selected = soundRet;

        var tapticRet = Common.GetTapticEngineSwitch();
        this.mainNode.adapterNode.mainNode.vibrationBtn.selected = tapticRet;
    }

    void RestoreBtnEvent()
    {
        // Restores purchases only when IAPManager says a restore button is needed; otherwise an
        // alert with an empty title shows the unsubscribedtips text.
        if (SingletonData<IAPManager>.Instance.NeedRestoreButton())
        {
            SingletonData<IAPManager>.Instance.RestorePurchasedProducts(this.OnRestoredSubscription);
        }
        else
        {
            var window = new SimpleAlertWindow(string.Empty, Common.LocalizedStringForKey("unsubscribedtips"));
            SingletonData<PopupManager>.Instance.ShowWindow(window);
        }
    }

    void OnRestoredSubscription(bool success)
    {
        Debug.Log("OnRestoredSubscription");
    }

    void CancelSubscriptionBtnEvent()
    {
        Application.OpenURL("itms-apps://apps.apple.com/account/subscriptions");
    }

    void GotoFeedback()
    {
        string str = "id:" + DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId + "\n";

        // Resource counts are added only when cheatLevel is positive or the device is flagged as
        // jailbroken.
        if (DataHandler<CheatDataHandler>.Instance.cheatLevel > 0 || Global.Instance.isIosJailbreak)
        {
            var gold = DataHandler<ResourceDataHandler>.Instance.GetCacheData(1).count;
            var energy = DataHandler<ResourceDataHandler>.Instance.GetCacheData(3).count;
            var silverKey = DataHandler<ResourceDataHandler>.Instance.GetCacheData(8).count;
            var goldKey = DataHandler<ResourceDataHandler>.Instance.GetCacheData(8).count;
            var xing = DataHandler<ResourceDataHandler>.Instance.GetCacheData(6).count;
            var mabi = DataHandler<ResourceDataHandler>.Instance.GetCacheData(4).count;
            var honour = DataHandler<ResourceDataHandler>.Instance.GetCacheData(7).count;
            var gold_meteorite = DataHandler<ResourceDataHandler>.Instance.GetCacheData(10).count;

            // Each count is formatted by ObjectConvert.toMPString with 999.
            str += string.Format("资源: 金币:{0}, 能量:{1}, 白银钥匙:{2}, 黄金钥匙:{3}, 悟性:{4}, 玄铁:{5}, 荣誉值:{6}, 陨铁:{7} \n",
                ObjectConvert.toMPString(gold, 999),
                ObjectConvert.toMPString(energy, 999),
                ObjectConvert.toMPString(silverKey, 999),
                ObjectConvert.toMPString(goldKey, 999),
                ObjectConvert.toMPString(xing, 999),
                ObjectConvert.toMPString(mabi, 999),
                ObjectConvert.toMPString(honour, 999),
                ObjectConvert.toMPString(gold_meteorite, 999));
        }

        // Device model, type and app version end every report before it goes to
        // Feedback.mailFeedback.
        str += "设备模型:" + SystemInfo.deviceModel +
            ",设备类型:" + SystemInfo.deviceType.ToString() +
            "游戏版本号:" + Application.version;
        Feedback.mailFeedback(str);
    }
}

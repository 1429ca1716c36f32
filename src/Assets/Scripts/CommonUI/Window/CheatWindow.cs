/*
 * Shows a lock-out popup for accounts flagged by the cheat data handler or running on a jailbroken
 * iOS device. OnInit picks between a permanent layout and a timed-penalty layout. A repeating
 * one-second timer drives updateTime, which counts down to cheatReloadTime on the NTP clock. When
 * the countdown reaches zero, updateTime unlocks the account and closes the window. The user-id
 * button copies a diagnostic report to the clipboard; in dev builds it also reloads the cheat
 * data.
 */
using UnityEngine;
using FairyGUI;
using CommonUI;

public class CheatWindow : PopupWindow<CheatMainNode> {
    public CheatWindow() : base() {
        PackageName = "CommonUI";
        ResourceName = "CheatMainNode";
    }


    /// <summary>
    /// Removing the timer first keeps updateTime from touching mainNode after disposal;
    /// canCheckChaat is cleared only when an education node exists.
    /// </summary>
    public override void Dispose() {
        Timers.inst.Remove(updateTime);
        if (educationNode != null) {
            educationNode.canCheckChaat = false;
        }
        base.Dispose();
    }


    protected override void OnInit() {
        base.OnInit();

        mainNode.idNode.onClick.Add(copyBtnEvent);
        mainNode.idNode.userIdLabel.text = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId;

        // Permanent layout: a positive cheatLevel, a jailbroken device or cheatMidLevel equal to
        // 999 wins over the timed branch below, and the close button is both hidden and made
        // untouchable.
        if ( DataHandler<CheatDataHandler>.Instance.cheatLevel > 0 || Global.Instance.isIosJailbreak || DataHandler<CheatDataHandler>.Instance.cheatMidLevel == 999 ) {
            mainNode.background.title = Common.LocalizedStringForKey("小黑屋");
            mainNode.contentLabel.text = Global.Instance.isIosJailbreak ? Common.LocalizedStringForKey("越狱玩家无法正常游玩，请重新恢复系统后再试") : Common.LocalizedStringForKey("永久封号描述");
            // A recorded resource name replaces the generic text. When registerTime is known and
            // earlier than the NTP time, the elapsed time fills the first placeholder, e.g.
            // registerTime 1000 and time 4600 pass 3600 to the formatter.
            if ( DataHandler<CheatDataHandler>.Instance.cheatResourceName != null && DataHandler<CheatDataHandler>.Instance.cheatResourceName.Length > 0 ) {
                string s = string.Empty;
                int registerTime = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.registerTime;
                int newTime = NTPManger.Instance.time;
                if ( registerTime > 0 && newTime > registerTime ) {
                    s = Common.LocalizedStringForKey("刚注册{0}，你已经拿到了普通人1年都囤不了的资源：\n{1}\n虽然你有超越时间的能力，但我们也有永久封禁的权力^^，有任何疑问请联系support@peakxgames.com");
                    s = string.Format(s, DateTimeFormatter.Default.GetFormatString(newTime - registerTime), DataHandler<CheatDataHandler>.Instance.cheatResourceName);
                } else {
                    s = Common.LocalizedStringForKey("你已经拿到了普通人1年都囤不了的资源：\n{0}\n虽然你有超越时间的能力，但我们也有永久封禁的权力^^，有任何疑问请联系support@peakxgames.com");
                    s = string.Format(s, DataHandler<CheatDataHandler>.Instance.cheatResourceName);
                }
                mainNode.contentLabel.text = s;
            }
            
            mainNode.closeButton.touchable = false;
            mainNode.closeButton.visible = false;
        } else if ( DataHandler<CheatDataHandler>.Instance.cheatMidLevel > 0 ) {
            mainNode.background.title = Common.LocalizedStringForKey("面壁思过");
            mainNode.contentLabel.text = Common.LocalizedStringForKey("修改了本地时间惩罚描述");
            mainNode.closeButton.touchable = false;
        }

        // The direct call fills the time label now instead of waiting one second for the first
        // tick.
        Timers.inst.Add(1.0f, -1, updateTime);
        updateTime();
    }


    /// <summary>
    /// Builds a plain-text report with the user id, optional cached resource counts, device model
    /// and type, and app version, then copies it and shows a notice.
    /// </summary>
    private void copyBtnEvent() {
        string s = "id:" + DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId + "\n";
        // Resource counts are added only for a positive cheatLevel or a jailbreak; the
        // cheatMidLevel 999 case gets no resource line.
        if ( DataHandler<CheatDataHandler>.Instance.cheatLevel > 0 || Global.Instance.isIosJailbreak ) {
            double gold = DataHandler<ResourceDataHandler>.Instance.GetCacheData(1).count;
            double energy = DataHandler<ResourceDataHandler>.Instance.GetCacheData(3).count;
            double key_a = DataHandler<ResourceDataHandler>.Instance.GetCacheData(8).count;
            double key_b = DataHandler<ResourceDataHandler>.Instance.GetCacheData(8).count;
            double honor = DataHandler<ResourceDataHandler>.Instance.GetCacheData(6).count;
            double thurible = DataHandler<ResourceDataHandler>.Instance.GetCacheData(4).count;
            double xuantie = DataHandler<ResourceDataHandler>.Instance.GetCacheData(7).count;
            double yuntie = DataHandler<ResourceDataHandler>.Instance.GetCacheData(10).count;
            s += string.Format( "资源: 金币:{0}, 能量:{1}, 白银钥匙:{2}, 黄金钥匙:{3}, 悟性:{4}, 玄铁:{5}, 荣誉值:{6}, 陨铁:{7} \n",
                                ObjectConvert.toMPString(gold, 999),
                                ObjectConvert.toMPString(energy, 999),
                                ObjectConvert.toMPString(key_a, 999),
                                ObjectConvert.toMPString(key_b, 999),
                                ObjectConvert.toMPString(honor, 999),
                                ObjectConvert.toMPString(thurible, 999),
                                ObjectConvert.toMPString(xuantie, 999),
                                ObjectConvert.toMPString(yuntie, 999) );
        }
        s += "设备模型:" + SystemInfo.deviceModel + ",设备类型:" + SystemInfo.deviceType.ToString() + "游戏版本号:" + Application.version; 
        Common.CopyCodeToString(s);
        educationNode.showNoticeInformationNodeByString(Common.LocalizedStringForKey("复制成功"));

        // In dev builds the copy button also resets the cheat data and makes the close button
        // touchable; its visibility is left unchanged.
        if (CommonConfig.IsDev()) {
            DataHandler<CheatDataHandler>.Instance.reloadInit();
            educationNode.showNoticeInformationNodeByString("清除作弊信息");
            mainNode.closeButton.touchable = true;
        }
    }


    /// <summary>
    /// Does nothing unless a timed penalty is active, meaning cheatMidLevel is positive and not
    /// 999.
    /// </summary>
    private void updateTime(object param = null) {
        if (DataHandler<CheatDataHandler>.Instance.cheatMidLevel <= 0 || DataHandler<CheatDataHandler>.Instance.cheatMidLevel == 999) {
            return;
        }
        if (NTPManger.Instance.isEffective) {
            // Remaining seconds are cheatReloadTime minus NTP time, e.g. 5000 - 4700 = 300; the
            // label clamps negatives to 0, while the raw value decides expiry.
            int time = (int)DataHandler<CheatDataHandler>.Instance.cheatReloadTime - NTPManger.Instance.time;
            string s = string.Format(Common.LocalizedStringForKey("剩余时间:{0}"), DateTimeFormatter.Default.GetFormatString(Mathf.Max(0, time)));
            mainNode.timeLabel.text = s;
            // The timer is removed before unlock and close so it cannot fire again on a closing
            // window.
            if (time <= 0) {
                Timers.inst.Remove(updateTime);
                DataHandler<CheatDataHandler>.Instance.unlock();
                CloseBtnEvent();
            }
        } else {
            // Without an effective NTP time the label shows an error, and the penalty is never
            // lifted from this path.
            mainNode.timeLabel.text = Common.LocalizedStringForKey("系统时间错误，无法正常计时");
        }
    }
}

/*
 * Retry prompt for failed time synchronization. OK restarts the NTP check while retries remain.
 * Closing, or running out of retries, sets the NTP status to Timeing and closes.
 */
using CommonUI;
using FairyGUI;
using GameLib;
using UnityEngine;

public class NetworkWindow : PopupWindow<NetworkInfoMainNode>
{
    private bool _next;
    public NetworkWindow(bool next) : base() {
        this.PackageName = "CommonUI";
        this.ResourceName = "NetworkInfoMainNode";
        _next = next;
    }
    
    public override void Dispose() {
        base.Dispose();
    }
    protected override void OnInit() {
        base.OnInit();
        
        mainNode.adapterNode.mainNode.titleLabel.text = Common.LocalizedStringForKey("时间重试标题");
        if (_next) {
            mainNode.adapterNode.mainNode.contentLabel.text = Common.LocalizedStringForKey("连接时间服务器出错是否要重连");
        }else {
            mainNode.adapterNode.mainNode.contentLabel.text = Common.LocalizedStringForKey("是否要再次请求网络？");
        }
        mainNode.adapterNode.mainNode.okBtn.title = Common.LocalizedStringForKey("重新连接");
        mainNode.adapterNode.mainNode.okBtn.onClick.Add(okBtnEvent);
        mainNode.adapterNode.mainNode.closeButton.onClick.Add(closeEvent);
    }
    
    private void okBtnEvent()
    {
        // While showNTPwindowCount is 3 or less, this re-runs the time check with 3600 and marks
        // the status ReShowWindow. A count of 4 or more behaves like the close button.
        if (educationNode.showNTPwindowCount <= 3) {
            NTPManger.Instance.checkSynchronizeTime(3600);
            educationNode.ntpStatus = EducationUI.NTPNetworkStatus.ReShowWindow;
            
            CloseBtnEvent();
        }else {
            closeEvent();
        }
    }

    private void closeEvent()
    {
        educationNode.ntpStatus = EducationUI.NTPNetworkStatus.Timeing;
        CloseBtnEvent();
    }
}

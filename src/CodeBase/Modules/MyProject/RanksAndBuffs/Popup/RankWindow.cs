/*
 * Main ranking popup showing a countdown to the ranking deadline, the honor total and the joined
 * node. OnInit subscribes to resource changes, NTP sync events and the ranking data request, then
 * starts the request and a one-second repeating timer. A successful response recomputes the
 * countdown through reload, and a failed one queues up to three further requests. Dispose removes
 * the subscriptions and the timer that OnInit added.
 */
using System.Collections.Generic;
using FairyGUI;
using RankUI;
using UnityEngine;

public class RankWindow : PopupWindow<RankMainNode>
{
    BaseUISource _uiSource;
    public RankWindow()
    {
        _uiSource = new BaseUISource(true, "RankUI");
        AddUISource(_uiSource);

        PackageName = "RankUI";
        ResourceName = "RankMainNode";
    }

    public override void Dispose()
    {
        // educationData is null when no EducationNode existed at construction, so its events are
        // only unhooked when it is present.
        if (educationData != null)
        {
            educationData.changeResourceEvent -= changeResourceEvent;
            educationData.requestDataObject.requestSuccEvent -= requestSuccEvent;
            educationData.requestDataObject.requestFailEvent -= requestFailEvent;
        }
        NTPManger.Instance.synchronizeStartEvent -= NTPTimeSynchronizeStartEvent;
        NTPManger.Instance.synchronizeSuccEvent -= NTPTimeSynchronizeSuccEvent;
        NTPManger.Instance.synchronizeFailEvent -= NTPTimeSynchronizeFailEvent;
        Timers.inst.Remove(updateTime);
        _uiSource.RemovePackage();
        base.Dispose();
    }


    protected override void OnShown()
    {
        base.OnShown();
        GuideDataHandler.PostNotficationGuide15();
    }

    protected override void OnInit()
    {
        base.OnInit();
        educationData.changeResourceEvent += changeResourceEvent;
        mainNode.adapterNode.mainNode.timeErrorLabel.text = Common.LocalizedStringForKey($"系统时间错误，无法正常计时");
        mainNode.adapterNode.mainNode.tipsLabel.text = Common.LocalizedStringForKey($"提示：奖励按最佳成绩的关卡数结算，与名次无关。结算时如未领取到奖励，请稍作等待或尝试切换网络。");

        // Unsubscribing first means a repeated OnInit leaves each NTP handler attached only once.
        NTPManger.Instance.synchronizeStartEvent -= NTPTimeSynchronizeStartEvent;
        NTPManger.Instance.synchronizeSuccEvent -= NTPTimeSynchronizeSuccEvent;
        NTPManger.Instance.synchronizeFailEvent -= NTPTimeSynchronizeFailEvent;
        NTPManger.Instance.synchronizeStartEvent += NTPTimeSynchronizeStartEvent;
        NTPManger.Instance.synchronizeSuccEvent += NTPTimeSynchronizeSuccEvent;
        NTPManger.Instance.synchronizeFailEvent += NTPTimeSynchronizeFailEvent;
        mainNode.adapterNode.mainNode.infoBtn.onClick.Add(rewardBtnEvent);
    	mainNode.adapterNode.mainNode.honorNode.onClick.Add(rewardBtnEvent);
        educationData.requestDataObject.request();
        educationData.requestDataObject.requestSuccEvent += requestSuccEvent;
        educationData.requestDataObject.requestFailEvent += requestFailEvent;
        mainNode.adapterNode.mainNode.joinedNode.educationData = educationData;
        reload();
        reloadHonor();
        // Resets the retry counter that requestFailEvent checks.
        _requestCount = 0;
        // Calls updateTime every second with repeat -1, so it keeps running until Dispose removes
        // it.
        Timers.inst.Add(1f, -1, updateTime);
    }

    void changeResourceEvent(int id)
    {
        // Only resource id 7 triggers an honor refresh; all other ids are ignored.
        if (id == 7)
        {
            reloadHonor();
        }
    }

    void reloadHonor()
    {
        (mainNode.adapterNode.mainNode.honorNode as EducationUI.PerceptionNode).countLabel.text = "X" + ObjectConvert.toMPString(educationData.getTotalHonor, 999);
    }

    void NTPTimeSynchronizeStartEvent()
    {
    }

    void NTPTimeSynchronizeSuccEvent()
    {
        mainNode.adapterNode.mainNode.status.selectedPage = "normal";
    }

    void NTPTimeSynchronizeFailEvent()
    {
        mainNode.adapterNode.mainNode.status.selectedPage = "timeError";
    }
    void reload()
    {
        // Remaining time is the server deadline minus the NTP time, and the label clamps negative
        // values to 0. Example: a deadline of 1000 and an NTP time of 940 leave 60.
        _remainTime = educationData.requestDataObject.resultObj.deadline
             - NTPManger.Instance.time;
        mainNode.adapterNode.mainNode.timeLabel.text = DateTimeFormatter.Default2Unit.GetFormatString(Mathf.Max(0, _remainTime));
        mainNode.adapterNode.mainNode.status.selectedPage = NTPManger.Instance.isEffective ? "normal"
            : "timeError";
        mainNode.adapterNode.mainNode.status.selectedPage = "normal";
        mainNode.adapterNode.mainNode.joinedNode.reload();
    }

    private int _remainTime;
    private bool _needRequest;
    private int _requestCount;
    void updateTime(object param = null)
    {
        // Counts down locally between responses instead of reading NTP again. Starting from 60,
        // after 70 ticks the field holds -10 while the label still shows 0.
        _remainTime--;
        mainNode.adapterNode.mainNode.timeLabel.text = DateTimeFormatter.Default2Unit.GetFormatString(Mathf.Max(0, _remainTime));
    }

    void rewardBtnEvent()
    {
        GuideDataHandler.PostNotification("GuideTouchRankRewardBtnNotification", null, null);
        // Both infoBtn and honorNode route here. The guide notification is posted before the rules
        // popup opens.
        SingletonData<PopupManager>.Instance.ShowWindow<RankRewardInfoWindow>();
    }

    void requestSuccEvent(HttpObject<RankRequestDataResultObject> obj)
    {
        reload();
    }

    void requestFailEvent(HttpObject<RankRequestDataResultObject> obj)
    {
        // At most three retries per OnInit: counts 0, 1 and 2 each queue
        // addRankRequestDataRequest, and any later failure does nothing.
        if (_requestCount < 3)
        {
            educationData.addRankRequestDataRequest();
            _requestCount++;
        }
    }
}

/*
 * Holds one guide's configuration, its saved progress and the live trigger and step objects built
 * from that configuration. Saved values arrive through ReloadData. Init prepares empty lists and
 * CreateCondition fills the trigger list. CheckGuideTriggere tests the triggers and, when they
 * pass, makes this guide the current one in GuideDataHandler, switches Global to guide control and
 * calls Start. Start registers popup notifications, rebuilds the step list and starts the first
 * step; NextStep moves through the list, UpdateStatus forwards each tick to the current step, and
 * Stop undoes the registrations and clears triggers and steps.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameLib.NotificationCenter;

public class GuideData
{
    public GuideConfig GuideConfig { get; private set; }

    public Dictionary<string, object> Data { get; private set; }
    /// <summary>
    /// CompleteCount, TriggerCount, Complete and StepId mirror keys of Data and are refreshed on
    /// each ReloadData.
    /// </summary>
    public int CompleteCount;
    public int TriggerCount;
    public bool Complete;
    public int StepId;
    public ExtendList<GuideTrigger> ConditionList { get; private set; }//条件列表

    //由GuideConfig中的GuideStep分解出来的实际游戏中的每一步
    public int StepIndex;
    //过程列表
    public ExtendList<GuideStep> StepList { get; private set; }
    //额外数据
    public Dictionary<string, object> ExtraData { get; private set; }
    //当前指导步骤
    public GuideStep GuideCurrentStep { get; private set; }

    //是否最后一步
    public bool IsLastStep
    {
        // Compares against StepList.Count - 1; for example, with 4 steps only index 3 is last, and
        // with an empty list no index in range is last.
        get
        {
            return StepIndex == StepList.Count - 1;
        }
    }

    public void ReloadData(Dictionary<string, object> data)
    {
        // An empty or missing dictionary leaves Data and the mirrored fields untouched.
        if(DictionaryConvert.isEmpty(data))
        {
            return;
        }
        // The first dictionary becomes Data itself; later ones go through addEntriesFromDictionary
        // into it, and the fields below are read from the combined Data.
        if(Data == null)
        {
            Data = data;
        }
        else
        {
            DictionaryConvert.addEntriesFromDictionary(Data, data);
        }
        // Keys that are absent fall back to 0 or false.
        CompleteCount = DictionaryConvert.intValue(Data, "completeCount", 0);
        TriggerCount = DictionaryConvert.intValue(Data, "triggerCount", 0);
        Complete = DictionaryConvert.boolValue(Data, "complete", false);
        StepId = DictionaryConvert.intValue(Data, "stepId", 0);
    }

    public void UpdateGuideConfig(GuideConfig config)
    {
        GuideConfig = config;
    }

    public void Init()
    {
        // Existing collections are cleared rather than replaced, so anything holding a reference
        // to them sees them emptied.
        ClearExtraData();
        if(ConditionList == null)
        {
            ConditionList = new ExtendList<GuideTrigger>();
        }
        else
        {
            ConditionList.Clear();
        }
        if(StepList == null)
        {
            StepList = new ExtendList<GuideStep>();
        }
        else
        {
            StepList.Clear();
        }
    }

    public void ClearExtraData()
    {
        if (ExtraData == null)
        {
            ExtraData = new Dictionary<string, object>();
        }
        else
        {
            ExtraData.Clear();
        }
    }

    public void ClearTriggerAndStep()
    {
        // Each trigger and step drops its guide data before both lists are emptied.
        foreach (GuideTrigger item in ConditionList.ToArray)
        {
            item.ClearGuideData();
        }
        foreach (GuideStep item in StepList.ToArray)
        {
            item.ClearGuideData();
        }
        ConditionList.Clear();
        StepList.Clear();
    }

    public void ResetTriggerAndStep()
    {
        ResetTrigger();
        ResetStep();
    }

    /// <summary>
    /// 创建触发条件
    /// </summary>
    public void CreateCondition()
    {
        // Clearing first keeps repeated calls from adding duplicate triggers; one trigger is
        // created per configured name, in list order.
        ConditionList.Clear();
        //创建指定类型的TriggerItem用于检测是否触发
        foreach(string trigger in GuideConfig.Trigger.Condition.List)
        {
            GuideTrigger guideTrigger = GuideObjectFactory.NewGuideTrigger(trigger, this);
            ConditionList.Add(guideTrigger);
        }
    }

    /// <summary>
    /// 判断是否触发
    /// </summary>
    public bool GuideTriggered()
    {
        // Every trigger must pass, and the loop stops at the first failure; an empty ConditionList
        // counts as triggered.
        bool cc = true;
        foreach(GuideTrigger gt in ConditionList.ToArray)
        {
            if(!gt.GuideTriggered())
            {
                cc = false;
                break;
            }
        }
        // Only on failure does every trigger get ResetTrigger.
        if (!cc)
        {
            ResetTrigger();
        }
		// Runs whether or not the guide fired.
		ClearUserData();
        return cc;
    }

    //检测是否触发指导  

    public bool CheckGuideTriggere()
    {
        bool triggered = GuideTriggered();
        if (triggered)
        {
            //只有达到条件才显示引导层
            Global.Instance.CreateGuideLayerNode();
            //进入指导标志；
            DataHandler<GuideDataHandler>.Instance.CurrentGuideData = this;
            DataHandler<GuideDataHandler>.Instance.IsGuiding = true;
            //进入指导层操作,屏蔽游戏层操作,除了引导层上的操作
            Global.Instance.controlType = GlobalControlType.Guide;
            // Start must come before StepCompleteGuideData, because GuideCurrentStep is assigned
            // only through Start's call to GetGuideCurrentStep and is null before that.
            Start();
            DataHandler<GuideDataHandler>.Instance.StepCompleteGuideData(this, GuideCurrentStep.Config.Id);
        }
        return triggered;
    }

    //重置条件
    public void ResetTrigger()
    {
        foreach (GuideTrigger gt in ConditionList.ToArray)
        {
            gt.ResetTrigger();
        }
    }

    public void ClearUserData()
    {
		foreach (GuideTrigger gt in ConditionList.ToArray)
		{
            gt.ClearUserData();
		}
    }

    public void ResetStep()
    {
        foreach (GuideStep gs in StepList.ToArray)
        {
            gs.ResetStatus();
        }
    }

    public void ClearStep()
    {
        // Stops every step before the list and GuideCurrentStep are dropped, so a later
        // GetGuideCurrentStep has no old step left to stop.
        foreach (GuideStep item in StepList.ToArray)
        {
            item.Stop();
        }
        StepList.Clear();
        GuideCurrentStep = null;
    }

    public void InitStep()
    {
        // Appends one step per configured entry, in config order, so a StepList index matches the
        // position in GuideConfig.Step, not the step Id.
        foreach (GuideStepConfig item in GuideConfig.Step)
        {
            GuideStep guideStep = GuideObjectFactory.NewGuideStep(item, this);
            StepList.Add(guideStep);
        }
    }

    public void GetGuideCurrentStep()
    {
        // Stops the previous step before starting the one at StepIndex; StepIndex must lie within
        // StepList.
        if (GuideCurrentStep != null)
        {
            GuideCurrentStep.Stop();
        }
        GuideCurrentStep = StepList[StepIndex];
        GuideCurrentStep.Start();
        Debug.Log("guide.GetGuideCurrentStep." + GuideCurrentStep.Config.InstanceName );
    }

    public void NextStep()
    {
        // At the last index StepIndex stays unchanged, yet GetGuideCurrentStep still runs; with 3
        // steps at index 2, stepIndex 3 is not below 3, so step 2 is stopped and started again.
        int stepIndex = StepIndex + 1;
        if (stepIndex < StepList.Count)
        {
            StepIndex = stepIndex;
        }
        GetGuideCurrentStep();
    }

    public GuideStepConfig GetStepConfig(int stepId)
    {
        // Linear search by Id that returns the first match, or null when no step has that Id.
        foreach(GuideStepConfig gsc in GuideConfig.Step)
        {
            if(gsc.Id == stepId)
            {
                return gsc;
            }
        }
        return null;
    }

    /// <summary>
    /// 结束引导
    /// </summary>
    public void EndGuide()
    {
        DataHandler<GuideDataHandler>.Instance.EndGuideData();
    }

    public void Start()
    {
        // Registers with this object as the owner, which lets Stop remove both registrations by
        // name and owner.
        NotificationCenter.Default.Register("PopupWindowOnShowNotification", this, (NotificationMessage msg) =>
        {
            string resourceName = ObjectConvert.toString(msg.UserInfo);
            HandlerPopupWindowOnShowStepComplete(resourceName);
        });
        NotificationCenter.Default.Register("PopupWindowWillHideNotification", this, (NotificationMessage msg) =>
        {
            string resourceName = ObjectConvert.toString(msg.UserInfo);
            HandlerPopupWindowOnHideStepComplete(resourceName);
        });
        // ClearStep before InitStep stops any steps left from an earlier run, so a restart begins
        // from a new list at index 0.
        ClearStep();
        InitStep();
        StepIndex = 0;
        GetGuideCurrentStep();
    }

    public void Stop()
    {
        // Undoes the two registrations made in Start, then clears triggers and steps.
        NotificationCenter.Default.RemoveRegister("PopupWindowOnShowNotification", this);
        NotificationCenter.Default.RemoveRegister("PopupWindowWillHideNotification", this);
        ClearTriggerAndStep();
    }

    bool CommonHandlerGuideStatus()
    {
        if (!DataHandler<GuideDataHandler>.Instance.IsGuiding)
        {
            return false;
        }
        if (GuideConfig == null)
        {
            return false;
        }
        GuideData currentGuideData = DataHandler<GuideDataHandler>.Instance.CurrentGuideData;
        if (currentGuideData == null)
        {
            return false;
        }
        if (currentGuideData.GuideConfig.Id != GuideConfig.Id)
        {
            return false;
        }
        if (currentGuideData.GuideCurrentStep == null)
        {
            return false;
        }
        if (currentGuideData.GuideCurrentStep.Config.NotCheckPopup)
        {
            return false;
        }
        return true;
    }

    void HandlerPopupWindowOnShowStepComplete(string resourceName)
    {
    }

    void HandlerPopupWindowOnHideStepComplete(string resourceName)
    {
    }

    public void UpdateStatus()
    {
        // Does nothing until Start has chosen a current step, or after ClearStep has cleared it.
        if (GuideCurrentStep == null)
        {
            return;
        }
        GuideCurrentStep.UpdateStatus();
    }
}

/*
 * Runs one step of a guide. Init binds the step and guide configs and the guide's runtime data,
 * and Start registers completion listeners, sets up the guide layer background and reports the
 * step. Each UpdateStatus call then moves Status from Start to Prepare to Process, and while
 * processing it calls ProcessUpdateStatus on every pass. Completion comes from a notification, a
 * matching window show or hide, or a subclass; it records progress, and the next UpdateStatus
 * moves on through StepIn. StepEnd stops the step and ends the whole guide, and all listeners are
 * owned by the step so Stop removes them together.
 */
using UnityEngine;
using GameLib.NotificationCenter;
using GameLib;
using FairyGUI;
using DG.Tweening;

/// <summary>
/// Order of the lifecycle driven by UpdateStatus. None is the state before Start and after Stop,
/// and UpdateStatus does nothing in it.
/// </summary>
public enum GuideStepStatus
{
    None = 0,
    Start = 1,
    Prepare = 2,
    Process = 3,
    Complete = 4,
}

public class GuideStep
{
    public const string GuideStepResourceNameAnything = "anything";

    /// <summary>
    /// False for both a null and an empty notification name.
    /// </summary>
    public bool HadStepCompleteNotification
    {
        get
        {
            string notification = this.Config.StepCompleteNotification;
            return notification != null && notification != string.Empty;
        }
    }


    public GuideConfig GuideConfig;
    public GuideStepConfig Config;
    public GuideData GuideData;
    public GuideStepStatus Status;

    /// <summary>
    /// Set by Stop and cleared by Start. While set, list touch toggles do nothing and
    /// NPCDialogueStep skips its prepare.
    /// </summary>
    protected bool _isDestroyed;

    public GuideStep()
    {
        
    }

    /// <summary>
    /// Looks up the runtime data by the guide's id, so every step of one guide shares the same
    /// GuideData. Status is reset to None until Start runs.
    /// </summary>
    public void Init(GuideStepConfig stepConfig,GuideConfig guideConfig)
    {
        this.Config = stepConfig;
        this.GuideConfig = guideConfig;
        this.GuideData = DataHandler<GuideDataHandler>.Instance.GetGuideInstanceData(guideConfig.Id);
        this.ResetStatus();
    }

    /// <summary>
    /// Subclasses that override this must call base.Start, or the step never leaves None and no
    /// listener is registered.
    /// </summary>
    public virtual void Start()
    {
        //初始化监听通知
        if (this.Config.StepCompleteNotification != null)
        {
            // When a completion notification is configured, posting it completes the step, but
            // only if this step is still the current one.
            NotificationCenter.Default.Register(this.Config.StepCompleteNotification, this, (msg) => {
                //完成
                this.HandlerStepComplete();
            });
        }

        if (this.Config.StepCompleteByShowWindow && this.Config.ResourceName != null)
        {
            // A shown popup completes the step only when the message's UserInfo, turned into a
            // string, equals ResourceName.
            NotificationCenter.Default.Register("PopupWindowOnShowNotification", this, (msg) => {
                //完成
                if (ObjectConvert.toString(msg.UserInfo) == this.Config.ResourceName)
                {
                    //显示窗口
                    this.HandlerStepComplete();
                }
            });
        }

        if (this.Config.StepCompleteByHideWindow && this.Config.ResourceName != null)
        {
            // Same matching as above, applied to a popup being hidden.
            NotificationCenter.Default.Register("PopupWindowOnHideNotification", this, (msg) => {
                //完成
                if (ObjectConvert.toString(msg.UserInfo) == this.Config.ResourceName)
                {
                    //关闭窗口
                    this.HandlerStepComplete();
                }
            });
        }

        this._isDestroyed = false;

        // From here the next UpdateStatus call moves the step to Prepare.
        this.Status = GuideStepStatus.Start;

        Global.Instance.GuideLayer.SetBackgroundVisible();

        // With a background, the guide layer's background is faded in through a tween sequence;
        // without one, its alpha is set to 0 at once.
        if (this.Config.HadBackground)
        {
            if (Global.Instance.GuideLayer != null)
            {
                Global.Instance.GuideLayer.bgGuideNode.CreateSequence()
                    .Append(Global.Instance.GuideLayer.bgGuideNode.DoTweenFade(1f, 0.1f));
            }
            
        }
        else 
        {
            if (Global.Instance.GuideLayer != null)
            {
                Global.Instance.GuideLayer.bgGuideNode.alpha = 0f;
            }

        }

        // Example: guide 3, step 4 gives "guideid_3_stepid_4", which is reported with the guide
        // id.
        string guideUuid = string.Format("guideid_{0}_stepid_{1}", this.GuideConfig.Id,this.Config.Id);
        TransferManager.gt_guide(this.GuideConfig.Id, guideUuid);
    }

    /// <summary>
    /// Removes every listener registered with this step as owner. Setting Status to None stops
    /// UpdateStatus from driving the step further.
    /// </summary>
    public void Stop()
    {
        this._isDestroyed = true;

        //移除监听通知
        NotificationCenter.Default.RemoveRegister(this);

        this.Status = GuideStepStatus.None;
    }

    public virtual void ResetStatus()
    {
        this.Status = GuideStepStatus.None;
    }

    /// <summary>
    /// Used by every listener registered in Start, so a stale notification cannot complete a step
    /// that is not current.
    /// </summary>
    public virtual void HandlerStepComplete()
    {
        if (!IsGuidingStep())
        {
            return;
        }
        this.StepComplete();
    }

    public virtual void StepPrepare()
    {
        this.Status = GuideStepStatus.Prepare;
    }

    public virtual void StepProcess()
    {
        this.Status = GuideStepStatus.Process;
    }

    /// <summary>
    /// Runs only once: a second call, or a call when there is no guide data, does nothing. After
    /// it, the next UpdateStatus calls StepIn unless NeedGuideEnd ends the guide here. StepEnd sets
    /// Status to None, so StepIn is skipped in that case.
    /// </summary>
    public virtual void StepComplete()
    {
        if (this.Status == GuideStepStatus.Complete)
        {
            return;
        }

        if (this.GuideData == null)
        {
            return;
        }
      
        this.Status = GuideStepStatus.Complete;

        //更新引导记录
        DataHandler<GuideDataHandler>.Instance.StepCompleteGuideDataById(this.GuideConfig.Id, this.Config.Id);

        if (this.Config.NeedGuideEnd)
        {
            this.StepEnd();
        }
    }

    /// <summary>
    /// Ends the whole guide, not just this step; subclasses use it to abandon the guide when their
    /// target is missing.
    /// </summary>
    public virtual void StepEnd()
    {
        this.Stop();

        if (this.GuideData != null)
        {
            this.GuideData.EndGuide();
        }
    }

    /// <summary>
    /// Moves the shared guide data on to the next step; it is reached from UpdateStatus once Status
    /// is Complete.
    /// </summary>
    public virtual void StepIn()
    {
        if (this.GuideData != null)
        {
            this.GuideData.NextStep();
        }
    }

    /// <summary>
    /// Advances one state per call. A step therefore needs at least two calls after Start before
    /// StepProcess runs and its target is shown.
    /// </summary>
    public virtual void UpdateStatus()
    {
        if (this.Status == GuideStepStatus.Start)
        {
            this.StepPrepare();
        }
        else if (this.Status == GuideStepStatus.Prepare)
        {
            this.StepProcess();
        }
        else if (this.Status == GuideStepStatus.Process)
        {
            this.ProcessUpdateStatus();
        }
        else if (this.Status == GuideStepStatus.Complete)
        {
            this.StepIn();
        }
    }

    protected virtual void ProcessUpdateStatus()
    {

    }

    /// <summary>
    /// True only while a guide is running, it has a current step, and both the step id and the
    /// guide id match this step. After ClearGuideData the null GuideConfig makes it false.
    /// </summary>
    public virtual bool IsGuidingStep()
    {
        if (!(DataHandler<GuideDataHandler>.Instance.IsGuiding))
        {
            return false;
        }

        GuideData guideData = DataHandler<GuideDataHandler>.Instance.CurrentGuideData;
        if (guideData == null)
        {
            return false;
        }

        if (guideData.GuideCurrentStep == null)
        {
            return false;
        }

        if (this.GuideConfig == null)
        {
            return false;
        }

        return guideData.GuideCurrentStep.Config.Id == this.Config.Id && guideData.GuideConfig.Id == this.GuideConfig.Id;
    }

    /// <summary>
    /// Gate for the touch toggles: returns false after Stop, for a null list, or for a list without
    /// a scroll pane.
    /// </summary>
    protected bool CheckListHadScrollPane(GList list)
    {
        if (this._isDestroyed)
        {
            return false;
        }

        if (list == null)
        {
            return false;
        }

        if (list.scrollPane == null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Stops the step and drops its guide config, so IsGuidingStep returns false from then on.
    /// </summary>
    public virtual void ClearGuideData()
    {
        this.Stop();
        this.GuideConfig = null;
    }

    /// <summary>
    /// Turns off touch scrolling so the list cannot move while its content is being pointed at.
    /// </summary>
    protected virtual void ForbiddenTouchEffect(GList list)
    {
        if (this.CheckListHadScrollPane(list))
        {
            list.scrollPane.touchEffect = false;
        }
    }

    /// <summary>
    /// Turns touch scrolling back on; it has no effect once the step is stopped.
    /// </summary>
    protected virtual void RestListTouchEffect(GList list)
    {
        if (this.CheckListHadScrollPane(list))
        {
            list.scrollPane.touchEffect = true;
        }
    }
   
}

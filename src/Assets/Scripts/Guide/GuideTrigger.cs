/// <summary>
/// 引导触发条件：子类在构造时注册通知，收到通知后调用 CheckCanOperation 检测数据，
/// 条件满足时由 GuideData 判断整组条件并开始引导
/// </summary>
public class GuideTrigger
{
    public GuideConfig GuideConfig;
    public GuideData GuideData;

    //本次检测的结果
    public bool Triggered;

    public void Init(GuideConfig guideConfig)
    {
        this.GuideConfig = guideConfig;
        this.GuideData = DataHandler<GuideDataHandler>.Instance.GetGuideInstanceData(guideConfig.Id);
        // Any result left over from an earlier use is discarded when the trigger is bound to a
        // config.
        this.ResetTrigger();
    }

    /// <summary>
    /// 数据检测：不在引导中且引导未完成时检测条件，满足则尝试触发引导
    /// </summary>
    protected void CheckCanOperation()
    {
        // After ClearGuideData both are null, so notifications that arrive late do nothing.
        if (this.GuideConfig == null || this.GuideData == null)
        {
            return;
        }
        // Nothing is checked while another guide is running.
        if (DataHandler<GuideDataHandler>.Instance.IsGuiding)
        {
            return;
        }
        if (this.GuideData.Complete)
        {
            return;
        }
        //触发次数已满
        if (this.GuideConfig.Trigger.Limit > 0 && this.GuideData.TriggerCount >= this.GuideConfig.Trigger.Limit)
        {
            return;
        }

        this.CheckTrigger();
        if (!this.Triggered)
        {
            return;
        }
        // Only the handler decides whether the whole condition group is met and starts the guide.
        DataHandler<GuideDataHandler>.Instance.CheckGuideTrigger(this.GuideData);
    }

    /// <summary>
    /// 检测条件，结果写入 Triggered
    /// </summary>
    protected virtual void CheckTrigger()
    {
        // The base condition never triggers; subclasses override this and set Triggered.
        this.Triggered = false;
    }

    /// <summary>
    /// 移除构造时注册的通知
    /// </summary>
    protected virtual void ClearNotification()
    {

    }

    public bool GuideTriggered()
    {
        return this.Triggered;
    }

    //重置条件
    public void ResetTrigger()
    {
        this.Triggered = false;
    }

    //一次判断结束后清掉本次检测的结果，下次收到通知时重新检测
    public virtual void ClearUserData()
    {
        this.Triggered = false;
    }

    public virtual void ClearGuideData()
    {
        // Notifications are removed first, so no callback can run against the fields nulled below.
        this.ClearNotification();
        this.Triggered = false;
        this.GuideConfig = null;
        this.GuideData = null;
    }
}

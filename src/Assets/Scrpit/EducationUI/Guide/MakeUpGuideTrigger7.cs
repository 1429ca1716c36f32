/*
 * Triggers guide 7 on any Guide7CheckNotification as long as an education node exists and the
 * education scene is active. Nothing else is checked.
 */
using UnityEngine;
using EducationUI;
using GameLib.NotificationCenter;

public class Guide7Trigger : GuideTrigger
{
    private const string Guide7TriggerKey = "Guide7TriggerKey";
    public Guide7Trigger() {
        NotificationCenter.Default.Register("Guide7CheckNotification",
                         Guide7TriggerKey, BackHomeEvent);
    }

    void BackHomeEvent(NotificationMessage msg) {
        CheckCanOperation();//数据检测
    }

    protected override void ClearNotification()
    {
        NotificationCenter.Default.RemoveRegister("Guide7CheckNotification",
                    Guide7TriggerKey, BackHomeEvent);
    }

    protected override void CheckTrigger()
    {
        // Reset first, so either failed check leaves Triggered false rather than its earlier
        // value.
        Triggered = false;
        if (EducationNode.Instance == null)
        {
            return;
        }
        if (!Global.Instance.IsEduScene())
        {
            return;
        }
        Triggered = true;
    }
}

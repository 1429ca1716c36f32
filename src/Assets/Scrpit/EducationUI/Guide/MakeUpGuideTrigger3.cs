/*
 * Sets guide 3 from mainData.getWeaponCanUnlock(). On each Guide3CheckNotification the base
 * CheckCanOperation runs, and CheckTrigger copies that query's result into Triggered once the
 * education node and scene checks pass.
 */
using UnityEngine;
using EducationUI;
using GameLib.NotificationCenter;

public class Guide3Trigger : GuideTrigger
{
    private const string Guide3TriggerKey = "Guide3TriggerKey";

    public Guide3Trigger() {
        NotificationCenter.Default.Register("Guide3CheckNotification",
                         Guide3TriggerKey, BackHomeEvent);
    }

    void BackHomeEvent(NotificationMessage msg) {
        CheckCanOperation();//数据检测
    }

    protected override void ClearNotification()
    {
        NotificationCenter.Default.RemoveRegister("Guide3CheckNotification",
                    Guide3TriggerKey, BackHomeEvent);
    }

    protected override void CheckTrigger()
    {
        // Cleared first, so a failed node or scene check reports false.
        Triggered = false;
        if (EducationNode.Instance == null)
        {
            return;
        }
        if (!Global.Instance.IsEduScene())
        {
            return;
        }

        Triggered = EducationNode.Instance.mainData.getWeaponCanUnlock();
    }
}

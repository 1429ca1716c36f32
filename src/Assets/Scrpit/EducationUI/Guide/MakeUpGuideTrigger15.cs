/*
 * Triggers guide 15 whenever a Guide15CheckNotification arrives while an education node exists and
 * the education scene is active. There is no other condition.
 */
using UnityEngine;
using EducationUI;
using GameLib.NotificationCenter;

public class Guide15Trigger : GuideTrigger
{
    private const string Guide15TriggerKey = "Guide15TriggerKey";
    public Guide15Trigger() {
        NotificationCenter.Default.Register("Guide15CheckNotification",
                         Guide15TriggerKey, BackHomeEvent);
    }

    void BackHomeEvent(NotificationMessage msg) {
        CheckCanOperation();//数据检测
    }

    protected override void ClearNotification()
    {
        NotificationCenter.Default.RemoveRegister("Guide15CheckNotification",
                    Guide15TriggerKey, BackHomeEvent);
    }

    protected override void CheckTrigger()
    {
        // Reset before the two checks, so leaving the education scene turns a previous true back
        // to false.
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

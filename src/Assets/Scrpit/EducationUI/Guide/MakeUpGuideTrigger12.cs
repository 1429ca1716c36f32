/*
 * Gates guide 12 on mainData.endlessUnlocked. Guide12CheckNotification runs the base
 * CheckCanOperation, and CheckTrigger sets Triggered only when the node exists, the scene is the
 * education scene and that flag is true.
 */
using UnityEngine;
using EducationUI;
using GameLib.NotificationCenter;

public class Guide12Trigger : GuideTrigger
{
    private const string Guide12TriggerKey = "Guide12TriggerKey";
    public Guide12Trigger() {
        NotificationCenter.Default.Register("Guide12CheckNotification",
                         Guide12TriggerKey, BackHomeEvent);
    }

    void BackHomeEvent(NotificationMessage msg) {
        CheckCanOperation();//数据检测
    }

    protected override void ClearNotification()
    {
        NotificationCenter.Default.RemoveRegister("Guide12CheckNotification",
                    Guide12TriggerKey, BackHomeEvent);
    }

    protected override void CheckTrigger()
    {
        // Cleared first, so every early return below reports not triggered rather than a stale
        // true.
        Triggered = false;
        if (EducationNode.Instance == null)
        {
            return;
        }
        if (!Global.Instance.IsEduScene())
        {
            return;
        }
        //以下判断条件
        if (!EducationNode.Instance.mainData.endlessUnlocked)
        {
            return;
        }

        Triggered = true;
    }
}

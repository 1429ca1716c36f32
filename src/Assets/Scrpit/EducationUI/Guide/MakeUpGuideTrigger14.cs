/*
 * Gates guide 14 on the shop system being unlocked. A Guide14CheckNotification runs the base
 * CheckCanOperation, and CheckTrigger sets Triggered only after the education node, scene and
 * unlock checks pass.
 */
using UnityEngine;
using EducationUI;
using GameLib.NotificationCenter;

public class Guide14Trigger : GuideTrigger
{
    private const string Guide14TriggerKey = "Guide14TriggerKey";
    public Guide14Trigger() {
        NotificationCenter.Default.Register("Guide14CheckNotification",
                         Guide14TriggerKey, BackHomeEvent);
    }

    void BackHomeEvent(NotificationMessage msg) {
        CheckCanOperation();//数据检测
    }

    protected override void ClearNotification()
    {
        NotificationCenter.Default.RemoveRegister("Guide14CheckNotification",
                    Guide14TriggerKey, BackHomeEvent);
    }

    protected override void CheckTrigger()
    {
        // Cleared up front, so a failed check at any step leaves the guide off rather than keeping
        // an earlier true.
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
        if (!DataHandler<UnlockSystemDataHandler>.Instance.isSystemUnlocked("shop", null, false)) {
            return;
        }

        Triggered = true;
    }
}

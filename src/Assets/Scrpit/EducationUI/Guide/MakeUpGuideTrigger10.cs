/*
 * Gates guide 10 on the travel system being unlocked. Guide10CheckNotification runs the base
 * CheckCanOperation, and CheckTrigger clears Triggered, then sets it only once the education node,
 * scene and unlock checks pass.
 */
using UnityEngine;
using EducationUI;
using GameLib.NotificationCenter;

public class Guide10Trigger : GuideTrigger
{
    private const string Guide10TriggerKey = "Guide10TriggerKey";
    public Guide10Trigger() {
        NotificationCenter.Default.Register("Guide10CheckNotification",
                         Guide10TriggerKey, BackHomeEvent);
    }

    void BackHomeEvent(NotificationMessage msg) {
        CheckCanOperation();//数据检测
    }

    protected override void ClearNotification()
    {
        NotificationCenter.Default.RemoveRegister("Guide10CheckNotification",
                    Guide10TriggerKey, BackHomeEvent);
    }

    protected override void CheckTrigger()
    {
        // Reset first, so each early return below leaves the guide untriggered instead of keeping
        // a value from an earlier check.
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
        if (!DataHandler<UnlockSystemDataHandler>.Instance.isSystemUnlocked("travel", null, false)) {
            return;
        }

        Triggered = true;
    }
}

/*
 * Gates guide 1 on the talent system. A Guide1CheckNotification runs the base CheckCanOperation,
 * and CheckTrigger sets Triggered only in the education scene, when talent is unlocked and the
 * talent data is not at max level.
 */
using UnityEngine;
using EducationUI;
using GameLib.NotificationCenter;

public class Guide1Trigger : GuideTrigger
{
    private const string Guide1TriggerKey = "Guide1TriggerKey";
    public Guide1Trigger() {
        NotificationCenter.Default.Register("Guide1CheckNotification",
                         Guide1TriggerKey, BackHomeEvent);
    }

    void BackHomeEvent(NotificationMessage msg) {
        CheckCanOperation();//数据检测
    }

    protected override void ClearNotification()
    {
        NotificationCenter.Default.RemoveRegister("Guide1CheckNotification",
                    Guide1TriggerKey, BackHomeEvent);
    }

    protected override void CheckTrigger()
    {
        // Reset first so a missing node or another scene reports false.
        Triggered = false;
        if (EducationNode.Instance == null)
        {
            return;
        }
        if (!Global.Instance.IsEduScene())
        {
            return;
        }
        // Both parts must hold, so a maxed talent tree keeps the guide off even after unlock.
        Triggered = DataHandler<UnlockSystemDataHandler>.Instance.isSystemUnlocked("talent", null, false) &&
            !EducationNode.Instance.mainData.talentDataRoot.isMaxLevel;
    }
}

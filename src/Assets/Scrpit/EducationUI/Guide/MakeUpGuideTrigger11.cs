/*
 * Gates guide 11 on mainData.martialCanUnlock(). A Guide11CheckNotification runs the base
 * CheckCanOperation, and CheckTrigger sets Triggered only in the education scene when that query
 * returns true.
 */
using UnityEngine;
using EducationUI;
using GameLib.NotificationCenter;

public class Guide11Trigger : GuideTrigger
{
    private const string Guide11TriggerKey = "Guide11TriggerKey";
    public Guide11Trigger()
    {
        NotificationCenter.Default.Register("Guide11CheckNotification",
                         Guide11TriggerKey, BackHomeEvent);
    }

    void BackHomeEvent(NotificationMessage msg) {
        CheckCanOperation();//数据检测
    }

    protected override void ClearNotification()
    {
        NotificationCenter.Default.RemoveRegister("Guide11CheckNotification",
                    Guide11TriggerKey, BackHomeEvent);
    }

    protected override void CheckTrigger()
    {
        // Cleared first, so a missing education node, another scene or a false unlock query all
        // leave it false.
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
        if (!EducationNode.Instance.mainData.martialCanUnlock()) {
            return;
        }

        Triggered = true;
    }
}

/*
 * Limits guide 4 to chapter 1. After the node and scene checks, Triggered is true only when
 * mainData.chapterDataRoot.chapterId equals 1, rechecked on every Guide4CheckNotification.
 */
using UnityEngine;
using EducationUI;
using GameLib.NotificationCenter;

public class Guide4Trigger : GuideTrigger
{
    private const string Guide4TriggerKey = "Guide4TriggerKey";
    public Guide4Trigger() {
        NotificationCenter.Default.Register("Guide4CheckNotification",
                         Guide4TriggerKey, BackHomeEvent);
    }

    void BackHomeEvent(NotificationMessage msg) {
        CheckCanOperation();//数据检测
    }

    protected override void ClearNotification()
    {
        NotificationCenter.Default.RemoveRegister("Guide4CheckNotification",
                    Guide4TriggerKey, BackHomeEvent);
    }

    protected override void CheckTrigger()
    {
        // Reset so an early return leaves false.
        Triggered = false;
        if (EducationNode.Instance == null)
        {
            return;
        }
        if (!Global.Instance.IsEduScene())
        {
            return;
        }

        // Chapter 1 gives true; chapter 2 or any other id gives false.
        Triggered = EducationNode.Instance.mainData.chapterDataRoot.chapterId == 1;
    }
}

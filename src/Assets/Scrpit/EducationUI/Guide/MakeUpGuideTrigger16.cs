/*
 * Offers guide 16 after repeated failures on the chapter named by the notification's user info.
 * CheckTrigger skips chapters whose backFailChapterCountByIdSave flag is set, and requires a
 * backFailChapterCountById count of at least four.
 */
using UnityEngine;
using EducationUI;
using GameLib.NotificationCenter;

public class Guide16Trigger : GuideTrigger
{
    private const string Guide16TriggerKey = "Guide16TriggerKey";
    private int _chapterId;
    public Guide16Trigger() {
        NotificationCenter.Default.Register("Guide16CheckNotification",
                         Guide16TriggerKey, BackHomeEvent);
    }

    void BackHomeEvent(NotificationMessage msg) {
        // Stored so CheckTrigger can build both per-chapter keys from it.
        _chapterId = ((object)msg.UserInfo).toInt(0);
        CheckCanOperation();//数据检测
    }

    protected override void ClearNotification()
    {
        NotificationCenter.Default.RemoveRegister("Guide16CheckNotification",
                    Guide16TriggerKey, BackHomeEvent);
    }

    protected override void CheckTrigger()
    {
        Triggered = false;
        if (EducationNode.Instance == null)
        {
            return;
        }
        if (!Global.Instance.IsEduScene())
        {
            return;
        }

        // A stored true for this chapter stops the guide whatever the count is.
        if (Common.BoolFromUserDefaults(string.Format("backFailChapterCountByIdSave{0}", _chapterId)))
        {
            return;
        }

        // A count of 3 returns here; 4 or more reaches Triggered = true.
        if (Common.IntegerFromUserDefaults(string.Format("backFailChapterCountById{0}", _chapterId)) < 4)
        {
            return;
        }

        Triggered = true;
    }
}

/*
 * Fires guide 9 when the configured trigger popup is shown during chapter 2. The handler filters
 * popup-show notifications by resource name, and CheckTrigger reads the chapter id from
 * ChapterDataHandler's dataRoot, not from the education main data.
 */
using UnityEngine;
using EducationUI;
using GameLib.NotificationCenter;

public class Guide9Trigger : GuideTrigger
{
    private const string Guide9TriggerKey = "Guide9TriggerKey";
    public Guide9Trigger() {
        NotificationCenter.Default.Register("PopupWindowOnShowNotification",
                         Guide9TriggerKey, BackHomeEvent);
    }

    void BackHomeEvent(NotificationMessage msg) {
        // Only the popup matching the configured resource name gets past this check.
        if (((object)msg.UserInfo).toString() == GuideConfig.Trigger.ResourceName) {
            CheckCanOperation();//数据检测
        }
    }

    protected override void ClearNotification()
    {
        NotificationCenter.Default.RemoveRegister("PopupWindowOnShowNotification",
                    Guide9TriggerKey, BackHomeEvent);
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

        // Chapter 2 gives true; any other chapter id, including 1, gives false.
        Triggered = DataHandler<ChapterDataHandler>.Instance.dataRoot.chapterId == 2;
    }
}

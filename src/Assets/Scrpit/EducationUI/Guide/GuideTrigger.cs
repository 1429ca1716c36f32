/*
 * Decides whether the back-home guide may fire. Each BackHomeGuideCheckNotification runs the base
 * CheckCanOperation, and CheckTrigger sets Triggered only when an education node exists, the
 * education scene is active and no popup window is open.
 */
using UnityEngine;
using EducationUI;
using GameLib.NotificationCenter;

public class BackHomeGuideTrigger : GuideTrigger
{
    private const string BackHomeGuideTriggerKey = "BackHomeGuideTrigger";
    public BackHomeGuideTrigger() {
        NotificationCenter.Default.Register("BackHomeGuideCheckNotification",
                         BackHomeGuideTriggerKey, BackHomeEvent);
    }

    void BackHomeEvent(NotificationMessage msg) {
        CheckCanOperation();//数据检测
    }

    protected override void ClearNotification()
    {
        NotificationCenter.Default.RemoveRegister("BackHomeGuideCheckNotification",
                    BackHomeGuideTriggerKey, BackHomeEvent);
    }

    protected override void CheckTrigger()
    {
        // Triggered is reset first, so every early return below leaves it false rather than
        // keeping an earlier true.
        Triggered = false;
        if (EducationNode.Instance == null)
        {
            return;
        }
        if (!Global.Instance.IsEduScene())
        {
            return;
        }
        // Any open popup blocks the guide.
        if (SingletonData<PopupManager>.Instance.GetTopWindow() != null)
        {
            return;
        }

        Triggered = true;
    }
}

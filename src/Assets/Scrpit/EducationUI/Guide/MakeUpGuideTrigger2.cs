/*
 * Gates guide 2 on guide 1 being complete and the education window being on top. Both are
 * rechecked on its own Guide2CheckNotification and on every popup hide, so closing a window that
 * uncovers the education window can fire it. ClearNotification removes both registrations.
 */
using UnityEngine;
using EducationUI;
using GameLib.NotificationCenter;

public class Guide2Trigger : GuideTrigger
{
    private const string Guide2TriggerKey = "Guide2TriggerKey";
    public Guide2Trigger() {
        NotificationCenter.Default.Register("Guide2CheckNotification",
                         Guide2TriggerKey, BackHomeEvent);

        NotificationCenter.Default.Register("PopupWindowOnHideNotification",
                         Guide2TriggerKey, BackHomeEvent);
    }

    void BackHomeEvent(NotificationMessage msg) {
        CheckCanOperation();//数据检测
    }

    protected override void ClearNotification()
    {
        NotificationCenter.Default.RemoveRegister("PopupWindowOnHideNotification",
                    Guide2TriggerKey, BackHomeEvent);

        NotificationCenter.Default.RemoveRegister("Guide2CheckNotification",
                    Guide2TriggerKey, BackHomeEvent);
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
        //以下判断条件
        var topWindow = SingletonData<PopupManager>.Instance.GetTopWindow();
        // The is test yields false for a null top window, so having no popup open at all also
        // blocks the guide, as does any other window type on top.
        if ((topWindow is GameEducationWindow) == false) {
            return;
        }

        if (!DataHandler<GuideDataHandler>.Instance.GetGuideComplete(1)) {
            return;
        }

        Triggered = true;
    }
}

/*
 * Fires guide 8 when the popup whose resource name matches GuideConfig.Trigger.ResourceName is
 * shown. The handler drops show notifications for other popups, and for the matching one
 * CheckTrigger only requires an education node and the education scene.
 */
using UnityEngine;
using EducationUI;
using GameLib.NotificationCenter;

public class Guide8Trigger : GuideTrigger
{
    private const string Guide8TriggerKey = "Guide8TriggerKey";
    public Guide8Trigger() {
        NotificationCenter.Default.Register("PopupWindowOnShowNotification",
                         Guide8TriggerKey, BackHomeEvent);
    }

    void BackHomeEvent(NotificationMessage msg) {
        //这里要检测出与之匹配的窗口类型  还得验证是否已经引导过
        if (((object)msg.UserInfo).toString() == GuideConfig.Trigger.ResourceName) {
            CheckCanOperation();//数据检测
        }
    }

    protected override void ClearNotification()
    {
        NotificationCenter.Default.RemoveRegister("PopupWindowOnShowNotification",
                    Guide8TriggerKey, BackHomeEvent);
    }

    protected override void CheckTrigger()
    {
        // Reset so an early return below reports not triggered.
        Triggered = false;
        if (EducationNode.Instance == null)
        {
            return;
        }
        if (!Global.Instance.IsEduScene())
        {
            return;
        }
        Triggered = true;
    }
}

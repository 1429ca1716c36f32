/*
 * From Start onward, every popup-shown notification checks the top popup. If its ResourceName
 * equals this step's configured ResourceName, the step completes; for any other window, or no
 * window, the step ends.
 */
using UnityEngine;
using GameLib.NotificationCenter;
using FairyGUI;

public class PopupWindowGuideStep : NPCGuideStep
{
    public override void Start()
    {
        base.Start();
        NotificationCenter.Default.Register("PopupWindowOnShowNotification", this, (NotificationMessage msg) =>
        {
            CheckCanStepEnd();
        });
    }

    void CheckCanStepEnd(EventContext context = null)
    {
        if (GuideConfig == null)
        {
            return;
        }
        IPopupWindow popupWindow = SingletonData<PopupManager>.Instance.GetTopWindow();
        if (popupWindow != null && popupWindow.ResourceName == Config.ResourceName)
        {
            StepComplete();
        }
        else
        {
            StepEnd();
        }
    }
}

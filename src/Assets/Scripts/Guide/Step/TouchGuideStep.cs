/*
 * Ends the step on a touch-begin on EducationNode while the step is processing, and on three
 * notifications: a touch on a block button, a popup hiding and a popup showing. The notification
 * handlers are registered in the constructor. The touch handler is added in StepProcess and
 * removed again in both StepEnd and StepComplete.
 */
using FairyGUI;
using GameLib.NotificationCenter;

public class TouchGuideStep : NPCGuideStep
{
    public TouchGuideStep()
    {
        NotificationCenter.Default.Register("GuideStepInTouchBlockButtonNotification", this, (NotificationMessage msg) =>
        {
            CheckCanStepEnd();
        });
        NotificationCenter.Default.Register("PopupWindowOnHideNotification", this, (NotificationMessage msg) =>
        {
            CheckCanStepEnd();
        });
        NotificationCenter.Default.Register("PopupWindowOnShowNotification", this, (NotificationMessage msg) =>
        {
            CheckCanStepEnd();
        });
    }

    /// <summary>
    /// The optional EventContext parameter lets one method serve both as a FairyGUI touch callback
    /// and as a parameterless notification handler.
    /// </summary>
    void CheckCanStepEnd(EventContext context = null)
    {
        if (GuideConfig == null)
        {
            return;
        }
        StepEnd();
    }

    public override void StepProcess()
    {
        base.StepProcess();
        // AddCapture runs the handler in FairyGUI's capture phase, before the handlers on the
        // touched child.
        EducationUI.EducationNode.Instance.onTouchBegin.AddCapture(CheckCanStepEnd);
    }

    public override void StepEnd()
    {
        EducationUI.EducationNode.Instance.onTouchBegin.RemoveCapture(CheckCanStepEnd);
        base.StepEnd();
    }

    public override void StepComplete()
    {
        EducationUI.EducationNode.Instance.onTouchBegin.RemoveCapture(CheckCanStepEnd);
        base.StepComplete();
    }
}

/*
 * On a GameEducationWindow, completes at once if the travel tab is already selected. Otherwise it
 * centres a square 1.5 times the travel tab button's width on that button and sends gestures to
 * it. Any other top window ends the step.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;
using EducationUI;

public class Guide10GuideStep3 : NPCGuideStep
{
    public override void Start()
    {
        base.Start();
    }

    public override void StepProcess()
    {
        base.StepProcess();
        GameEducationWindow popup = SingletonData<PopupManager>.Instance.GetTopWindow() as GameEducationWindow;
        if (popup == null)
        {
            StepEnd();
            return;
        }
        if (popup.mainNode.adapterNode.mainNode.tabIndex == GameEducationUI.GameEducationNode.TravelTabIndex)
        {
            StepComplete();
            return;
        }
        EducationNode eduNode = EducationNode.Instance;
        GameEducationUI.EduTabButton button = popup.GetEduTabButtonByTravel();
        // Example: an 80-wide button centred at (120,900) gives a 120×120 highlight with its
        // corner at (60,840).
        Vector2 pos = button.parent.TransformPoint(button.xy + button.size * 0.5f, eduNode);
        float len = button.size.x * 1.5f;
        eduNode.guideNode.size = new Vector2(len, len);
        eduNode.guideNode.xy = pos - eduNode.guideNode.size * 0.5f;
        SetGestures(button, button, eduNode.guideNode, null);
    }

}

/*
 * Lowers the pause count raised in Guide4GuideStep2 and completes itself on the same update.
 */
using UnityEngine;

public class Guide4GuideStep5 : NPCGuideStep
{
    public override void StepProcess()
    {
        base.StepProcess();

        Debug.Log("Guide4GuideStep5 StepProcess");

        EducationUI.EducationNode.Instance.decreasePauseCount();

        this.StepComplete();
    }
}// end Guide4GuideStep5

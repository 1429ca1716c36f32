/*
 * Only logs a message when the step reaches processing.
 */
using UnityEngine;

public class Guide4GuideStep3 : NPCGuideStep
{
    public override void StepProcess()
    {
        base.StepProcess();

        Debug.Log("Guide4GuideStep3 StepProcess");
    }
}// end Guide4GuideStep3

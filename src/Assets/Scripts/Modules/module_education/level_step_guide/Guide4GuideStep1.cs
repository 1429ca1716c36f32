/*
 * Only logs a message when the step reaches processing.
 */
using UnityEngine;

public class Guide4GuideStep1 : NPCGuideStep
{
    public override void StepProcess()
    {
        base.StepProcess();

        Debug.Log("Guide4GuideStep1 StepProcess");
    }
}// end Guide4GuideStep1

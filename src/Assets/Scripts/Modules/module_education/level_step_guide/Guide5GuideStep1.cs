/*
 * Only logs a message when the step reaches processing.
 */
using UnityEngine;

public class Guide5GuideStep1 : NPCGuideStep
{
    public override void StepProcess()
    {
        base.StepProcess();

        Debug.Log("Guide5GuideStep1 StepProcess");
    }
}// end Guide5GuideStep1

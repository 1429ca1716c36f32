/*
 * Only logs a message when the step reaches processing.
 */
using UnityEngine;

public class Guide9GuideStep1 : NPCGuideStep
{
    public override void StepProcess()
    {
        base.StepProcess();

        Debug.Log("Guide9GuideStep1 StepProcess");
    }
}// end Guide9GuideStep1

/*
 * Only logs a message when the step reaches processing.
 */
using UnityEngine;

public class Guide6GuideStep1 : NPCGuideStep
{
    public override void StepProcess()
    {
        base.StepProcess();

        Debug.Log("Guide6GuideStep1 StepProcess");
    }
}// end Guide6GuideStep1

/*
 * Only logs a message when the step reaches processing.
 */
using UnityEngine;

public class Guide8GuideStep1 : NPCGuideStep
{
    public override void StepProcess()
    {
        base.StepProcess();

        Debug.Log("Guide8GuideStep1 StepProcess");
    }
}// end Guide8GuideStep1

/*
 * Ends the whole guide as soon as the step reaches processing.
 */
using UnityEngine;

public class Guide3GuideStep9 : NPCGuideStep
{

    public override void StepProcess()
    {
        base.StepProcess();

        StepEnd();
    }

}// end Guide3GuideStep9

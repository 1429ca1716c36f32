/*
 * Calls GuideDataHandler.PostNotficationGuide11 after the base class has ended the step.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;

public class Guide10GuideStep9 : NPCGuideStep
{
    public override void StepEnd()
    {
        base.StepEnd();
        GuideDataHandler.PostNotficationGuide11();
    }
}

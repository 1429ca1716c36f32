/*
 * Only sets the status to Process and highlights no target.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;

public class Guide1GuideStep4 : NPCGuideStep
{
    public override void StepProcess()
    {
        base.StepProcess();



    }

}// end Guide1GuideStep4

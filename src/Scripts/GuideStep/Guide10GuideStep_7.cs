/*
 * Runs the base StepProcess and then ends the step at once.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;

public class Guide10GuideStep7 : NPCGuideStep
{
	public override void Start()
	{
        base.Start();
	}

	public override void StepProcess()
    {
        base.StepProcess();
        StepEnd();
    }
}

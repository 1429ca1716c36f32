/*
 * Logs on prepare and on process. On prepare it also raises the education node's pause count,
 * which Guide4GuideStep5 lowers again.
 */
using UnityEngine;

public class Guide4GuideStep2 : NPCGuideStep
{
    public override void StepPrepare()
    {
        base.StepPrepare();

        Debug.Log("Guide4GuideStep2 StepPrepare");

        // The increase happens once, on the Start to Prepare transition.
        EducationUI.EducationNode.Instance.increasePauseCount();
    }
    public override void StepProcess()
    {
        base.StepProcess();

        Debug.Log("Guide4GuideStep2 StepProcess");
    }
}// end Guide4GuideStep2

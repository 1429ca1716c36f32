/*
 * Spotlights the right punch button of the education node. No window lookup is needed because the
 * button is taken from the node's singleton.
 */
using FairyGUI;
using UnityEngine;

public class Guide4GuideStep4 : NPCGuideStep
{
    public override void StepProcess()
    {
        base.StepProcess();

        EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;

        EducationUI.AttackBtn targetBtn = educationNode.rightPunchBtn;

        Vector2 point = targetBtn.parent.TransformPoint(targetBtn.xy + targetBtn.size * 0.5f, educationNode);
        // The node is as wide as the button and centred on it.
        float size = targetBtn.size.x * 1f;
        educationNode.guideNode.size = new Vector2(size, size);
        educationNode.guideNode.xy = point - educationNode.guideNode.size * 0.5f;
        this.SetGestures(targetBtn, targetBtn, educationNode.guideNode);
    }


}// end Guide4GuideStep4

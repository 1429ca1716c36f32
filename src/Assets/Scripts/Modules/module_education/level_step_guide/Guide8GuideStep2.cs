/*
 * Spotlights the background image of the weapon window's cell node. It ends the whole guide when
 * the weapon window is not on top.
 */
using FairyGUI;
using UnityEngine;

public class Guide8GuideStep2 : NPCGuideStep
{
    public override void StepProcess()
    {
        base.StepProcess();

        Debug.Log("Guide8GuideStep2 StepProcess");

        WeaponWindow window = SingletonData<PopupManager>.Instance.GetTopWindow() as WeaponWindow;
        if (window == null)
        {
            this.StepEnd();
            return;
        }

        EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;

        GImage targetBtn = window.getWeaponCellNode().bg;

        // Centre of the image in education-node space, sized to its width.
        Vector2 point = targetBtn.parent.TransformPoint(targetBtn.xy + targetBtn.size * 0.5f, educationNode);
        float size = targetBtn.size.x * 1f;
        educationNode.guideNode.size = new Vector2(size, size);
        educationNode.guideNode.xy = point - educationNode.guideNode.size * 0.5f;
        this.SetGestures(targetBtn, targetBtn, educationNode.guideNode);
    }
}// end Guide8GuideStep2

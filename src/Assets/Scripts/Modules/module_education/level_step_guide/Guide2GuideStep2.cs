/*
 * Spotlights the chapter tab of the education window with a guide node as wide as the tab. It ends
 * the whole guide when that window is not the top popup.
 */
using FairyGUI;
using UnityEngine;

public class Guide2GuideStep2 : NPCGuideStep
{
    public override void StepProcess()
    {
        base.StepProcess();

        GameEducationWindow window = SingletonData<PopupManager>.Instance.GetTopWindow() as GameEducationWindow;
        if (window == null)
        {
            this.StepEnd();
            return;
        }

        EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;

        GameEducationUI.EduTabButton targetBtn = window.GetEduTabButtonByChapter();

        // Centre of the tab, converted into education-node space so the node can be centred on it.
        Vector2 point = targetBtn.parent.TransformPoint(targetBtn.xy + targetBtn.size * 0.5f, educationNode);
        float size = targetBtn.size.x * 1f;
        educationNode.guideNode.size = new Vector2(size, size);
        educationNode.guideNode.xy = point - educationNode.guideNode.size * 0.5f;
        this.SetGestures(targetBtn, targetBtn, educationNode.guideNode);
    }

}// end Guide2GuideStep2

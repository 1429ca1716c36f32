/*
 * Spotlights the go button of the third chapter cell in the education window, with page-list
 * scrolling turned off. It ends the guide if the window is not on top or that cell is missing.
 */
using FairyGUI;
using UnityEngine;

public class Guide7GuideStep4 : NPCGuideStep
{
    public override void StepProcess()
    {
        base.StepProcess();

        Debug.Log("Guide7GuideStep4 StepProcess");

        GameEducationWindow window = SingletonData<PopupManager>.Instance.GetTopWindow() as GameEducationWindow;
        if (window == null)
        {
            this.StepEnd();
            return;
        }

        this._mainList = window.mainNode.adapterNode.mainNode.pageList;
        this.ForbiddenTouchEffect(this._mainList);

        EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;

        // The index is fixed at 2, the third cell, rather than taken from the current chapter.
        GameEducationUI.ChapterCellNode chapterCellNode = window.GetChapterNode().getChapterCellNode(2);
        // A missing cell leaves nothing to point at, so the guide is ended.
        if (chapterCellNode == null)
        {
            this.StepEnd();
            return;
        }
        GameEducationUI.ChapterGoBtn targetBtn = chapterCellNode.goBtn;

        // Centre of the go button in education-node space.
        Vector2 point = targetBtn.parent.TransformPoint(targetBtn.xy + targetBtn.size * 0.5f, educationNode);
        float size = targetBtn.size.x * 1f;
        educationNode.guideNode.size = new Vector2(size, size);
        educationNode.guideNode.xy = point - educationNode.guideNode.size * 0.5f;
        this.SetGestures(targetBtn, targetBtn, educationNode.guideNode);
    }
}// end Guide7GuideStep4

/*
 * Holds three guide steps. Guide16GuideStep2 spotlights the back button of the results window.
 * Guide16GuideStep3 is a plain dialogue step. Guide16GuideStep4 spotlights the go button of the
 * current chapter's cell in the education window, and it completes only on a mask tap made once a
 * short delay has passed. Each StepProcess ends the whole guide through StepEnd when the expected
 * window is not the top popup, so the guide never waits on a window that is absent.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;
using GameLib.NotificationCenter;
using GameLib;

public class Guide16GuideStep2 : NPCGuideStep
{
    public override void StepProcess()
    {
        base.StepProcess();
        // The cast yields null when the top popup is some other window, and that case ends the
        // guide.
        GameResultsWindow window = SingletonData<PopupManager>.Instance.GetTopWindow() as GameResultsWindow;
        if (window == null)
        {
            this.StepEnd();
            return;
        }

        EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;

        GButton targetBtn = window.mainNode.adapterNode.mainNode.backBtn;

        // The button centre is its local position plus half its size. It is converted from the
        // parent's space into the education node's space, because the guide node is laid out in
        // that space.
        Vector2 point = targetBtn.parent.TransformPoint(targetBtn.xy + targetBtn.size * 0.5f, educationNode);
        // The side length equals the button width, since the multiplier is 1. Example: a 120-wide
        // button centred at (400,300) gives a 120x120 guide node placed at (340,240).
        float size = targetBtn.size.x * 1f;
        educationNode.guideNode.size = new Vector2(size, size);
        educationNode.guideNode.xy = point - educationNode.guideNode.size * 0.5f;
        this.SetGestures(targetBtn, targetBtn, educationNode.guideNode);
    }

}// end Guide16GuideStep2

public class Guide16GuideStep3 : NPCDialogueStep
{
    public Guide16GuideStep3()
    {
    }
}// end Guide16GuideStep3

public class Guide16GuideStep4 : NPCGuideStep
{

    /// <summary>
    /// Seconds that must pass in the Process state before a mask tap may complete the step.
    /// </summary>
    private float _t = 1f;

    /// <summary>
    /// Set once _ct reaches _t; taps on the mask before then are ignored.
    /// </summary>
    private bool _canTouch;
    /// <summary>
    /// Seconds spent in Process, summed frame by frame in ProcessUpdateStatus.
    /// </summary>
    private float _ct;



    public override void TouchGuideLayerMaskEvent()
    {
        // Taps are ignored unless this step is the current step of the running guide.
        if (!IsGuidingStep())
        {
            return;
        }

        if (!_canTouch)
        {
            return;
        }
        StepComplete();
    }

    /// <summary>
    /// UpdateStatus calls this on every pass while Status is Process, so the timer starts only
    /// after StepProcess has run. Example: at 60 fps with _t = 1 it opens after about 60 passes.
    /// </summary>
    protected override void ProcessUpdateStatus()
    {
        base.ProcessUpdateStatus();
        if (!_canTouch)
        {
            _ct += Time.deltaTime;
            if (_ct >= _t)
            {
                _canTouch = true;
            }
        }
    }

    public override void StepProcess()
    {
        base.StepProcess();

        GameEducationWindow window = SingletonData<PopupManager>.Instance.GetTopWindow() as GameEducationWindow;
        if (window == null)
        {
            this.StepEnd();
            return;
        }

        // Scrolling on the page list is turned off so that the highlighted button stays under the
        // guide node.
        this._mainList = window.mainNode.adapterNode.mainNode.pageList;
        this.ForbiddenTouchEffect(this._mainList);

        EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;

        // chapterId is treated as 1-based, so chapter 1 maps to cell index 0.
        int index = educationNode.mainData.chapterDataRoot.chapterId - 1;
        GameEducationUI.ChapterCellNode chapterCellNode = window.GetChapterNode().getChapterCellNode(index);
        // With no cell at that index there is nothing to point at, so the guide is ended.
        if (chapterCellNode == null)
        {
            this.StepEnd();
            return;
        }
        GameEducationUI.ChapterGoBtn targetBtn = chapterCellNode.goBtn;

        Vector2 point = targetBtn.parent.TransformPoint(targetBtn.xy + targetBtn.size * 0.5f, educationNode);
        float size = targetBtn.size.x * 1f;
        educationNode.guideNode.size = new Vector2(size, size);
        educationNode.guideNode.xy = point - educationNode.guideNode.size * 0.5f;
        this.SetGestures(targetBtn, targetBtn, educationNode.guideNode);
    }
}// end Guide16GuideStep4    

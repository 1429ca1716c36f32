/*
 * Highlights the go button of the first chapter list cell, with touch disabled on the window's
 * page list. The step completes when the guide mask is tapped at least one second after
 * StepProcess. It ends at once if the top window isn't a GameEducationWindow, or if the first cell
 * is missing or isn't a ChapterOtherCellNode.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;
using GameEducationUI;
using EducationUI;

public class Guide12GuideStep2 : NPCGuideStep
{
    float _t = 1.0f;
    bool _canTouch;
    float _ct;

    public override void TouchGuideLayerMaskEvent()
    {
        if (!IsGuidingStep() || !_canTouch)
        {
            return;
        }
        StepComplete();
    }

    protected override void ProcessUpdateStatus()
    {
        base.ProcessUpdateStatus();
        if (!_canTouch)
        {
            // _ct adds frame time up to _t; with frames of 0.2 s, taps unlock on the fifth update.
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
        GameEducationWindow popup = SingletonData<PopupManager>.Instance.GetTopWindow() as GameEducationWindow;
        if (popup == null)
        {
            StepEnd();
            return;
        }
        // The ?. operator turns a missing chapter node into null, and the check below then handles
        // it the same way as a wrong cell type.
        ChapterOtherCellNode cellNode= popup.GetChapterNode()?.list.GetChildAt(0) as ChapterOtherCellNode;
        if (cellNode == null)
        {
            StepEnd();
            return;
        }
        _mainList = popup.mainNode.adapterNode.mainNode.pageList;
        ForbiddenTouchEffect(_mainList);
        EducationNode eduNode = EducationNode.Instance;
        ChapterGoBtn button = cellNode.goBtn;
        Vector2 pos = button.parent.TransformPoint(button.xy + button.size * 0.5f, eduNode);
        // With a factor of 1, the highlight square is exactly as wide as the button.
        float len = button.size.x * 1f;
        eduNode.guideNode.size = new Vector2(len, len);
        eduNode.guideNode.xy = pos - eduNode.guideNode.size * 0.5f;
        SetGestures(button, button, eduNode.guideNode, null);
        _canTouch = false;
        _ct = 0;
    }
}

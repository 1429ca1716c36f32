/*
 * On a GameEducationWindow, disables touch on the page list and takes the first cell of the travel
 * list. If that cell's status page isn't "normal" the step completes at once. Otherwise a square
 * 1.5 times its go button's width is centred on that button and gestures go to it.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;
using GameEducationUI;
using EducationUI;

public class Guide10GuideStep8 : NPCGuideStep
{
    public override void Start()
    {
        base.Start();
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
        _mainList = popup.mainNode.adapterNode.mainNode.pageList;
        ForbiddenTouchEffect(_mainList);
        EducationNode eduNode = EducationNode.Instance;
        // Only child 0 is checked, so the guide always targets the first mission in the list's
        // current order.
        MissionCellNode missionNode = ((popup.GetTravelNode().list.GetChildAt(0)) as MissionCellNode);
        MissionBtn button = missionNode.goBtn;
        if (missionNode.status.selectedPage != "normal")
        {
            StepComplete();
            return;
        }
        Vector2 pos = button.parent.TransformPoint(button.xy + button.size * 0.5f, eduNode);
        float len = button.size.x * 1.5f;
        eduNode.guideNode.size = new Vector2(len, len);
        eduNode.guideNode.xy = pos - eduNode.guideNode.size * 0.5f;
        SetGestures(button, button, eduNode.guideNode, null);
    }
}

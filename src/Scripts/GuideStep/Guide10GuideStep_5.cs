/*
 * On a GameEducationWindow, disables touch on the page list and looks for a talent cell that can
 * be unlocked. If none is found, or the cell's status page isn't "unlock", the step completes with
 * no highlight. Otherwise a square 1.5 times the upgrade button's width is centred on that button
 * and gestures go to it.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;
using GameEducationUI;
using EducationUI;

public class Guide10GuideStep5 : NPCGuideStep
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
        // Through the null-conditional chain, a missing talent node and a missing cell both leave
        // talentNode null.
        TablentCellNode talentNode = popup.GetTalentNode()?.getCanUnlockTalentCellNode();
        TablentUpgradeBtn button = talentNode?.upgradeNode.upgradeBtn;
        if(talentNode == null || talentNode.status.selectedPage != "unlock")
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

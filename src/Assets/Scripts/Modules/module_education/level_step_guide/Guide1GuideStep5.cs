/*
 * Spotlights the upgrade button of the first talent entry in the education window. It turns off
 * page-list scrolling while it does so, and ends the guide when that window is not on top.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;

public class Guide1GuideStep5 : NPCGuideStep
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

        // Turning scrolling off keeps the target from moving away from the guide node placed over
        // it.
        this._mainList = window.mainNode.adapterNode.mainNode.pageList;
        this.ForbiddenTouchEffect(this._mainList);

        EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;

        // The first child of the talent list is the entry whose upgrade button is highlighted.
        GameEducationUI.TablentLearnNode talentNode = window.GetTalentNode().list.GetChildAt(0) as GameEducationUI.TablentLearnNode;

        GameEducationUI.TablentUpgradeBtn targetBtn = talentNode.upgradeNode.upgradeBtn;

        Vector2 point = targetBtn.parent.TransformPoint(targetBtn.xy + targetBtn.size * 0.5f, educationNode);
        float size = targetBtn.size.x * 1f;
        educationNode.guideNode.size = new Vector2(size,size);
        educationNode.guideNode.xy = point - educationNode.guideNode.size * 0.5f;
        this.SetGestures(targetBtn, targetBtn, educationNode.guideNode);
    }
}// end Guide1GuideStep5

/*
 * Makes sure the player can pay the talent cost before the step starts, then spotlights the talent
 * tab of the education window. The guide is ended if that window is not on top.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;

public class Guide1GuideStep3 : NPCGuideStep
{
    public override void Start()
    {
        // When gold falls short of the talent cost, exactly the cost is added, not the shortfall.
        // The added amount and the new total are passed as ints to gt_get_coins. This runs before
        // base.Start, so it happens before any listener or tracking is set up.
        if(!EducationUI.EducationNode.Instance.mainData.checkGoldEnough(EducationUI.EducationNode.Instance.mainData.talentDataRoot.cost))
        {
            double cost = EducationUI.EducationNode.Instance.mainData.talentDataRoot.cost;
            double now = EducationUI.EducationNode.Instance.mainData.addGold(cost);
            TransferManager.gt_get_coins("金币", "内功引导补贴", ObjectConvert.toInt(cost, 0), ObjectConvert.toInt(now, 0));
        }
    
        base.Start();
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

        EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;

        GameEducationUI.EduTabButton targetBtn = window.GetEduTabButtonByTalent();

        Vector2 point = targetBtn.parent.TransformPoint(targetBtn.xy + targetBtn.size * 0.5f, educationNode);
        // The 1.5 factor makes the guide node larger than the tab. Example: an 80-wide tab gives a
        // 120x120 node centred on it.
        float size = targetBtn.size.x * 1.5f;
        educationNode.guideNode.size = new Vector2(size, size);
        educationNode.guideNode.xy = point - educationNode.guideNode.size * 0.5f;
        this.SetGestures(targetBtn, targetBtn, educationNode.guideNode);
    }
}// end Guide1GuideStep3

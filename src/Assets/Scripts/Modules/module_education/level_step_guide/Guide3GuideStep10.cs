/*
 * Spotlights the unlock button of the weapon-equip upgrade window with a square node 1.5 times the
 * button width. It ends the whole guide if that window is not the top popup.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;

public class Guide3GuideStep10 : NPCGuideStep
{
    public override void StepProcess()
    {
        base.StepProcess();

        WeaponEquipUpgradeWindow window = SingletonData<PopupManager>.Instance.GetTopWindow() as WeaponEquipUpgradeWindow;
        if (window == null)
        {
            this.StepEnd();
            return;
        }

        EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;


        GButton targetBtn = window.mainNode.adapterNode.mainNode.unlockBtn;

        Vector2 point = targetBtn.parent.TransformPoint(targetBtn.xy + targetBtn.size * 0.5f, educationNode);
        // Example: a 100-wide button gives a 150x150 node centred on the button.
        float size = targetBtn.size.x * 1.5f;
        educationNode.guideNode.size = new Vector2(size, size);
        educationNode.guideNode.xy = point - educationNode.guideNode.size * 0.5f;
        this.SetGestures(targetBtn, targetBtn, educationNode.guideNode);
    }

}// end Guide3GuideStep10

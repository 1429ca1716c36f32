/*
 * Scrolls the weapon list of the education window to the first weapon that can be unlocked, then
 * spotlights that cell after half a second. Scrolling is turned off on both the weapon list and
 * the page list while the step runs. Page-list scrolling is turned back on when the step ends or
 * completes.
 */
using FairyGUI;
using DG.Tweening;
using UnityEngine;

public class Guide3GuideStep4 : NPCGuideStep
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

        GameEducationUI.WeaponEquipNode weaponEquipNode = window.GetWeaponEquipNode();
        // A result of -1 means no weapon can be unlocked, so there is nothing to guide and the
        // guide ends.
        int resultIndex = weaponEquipNode.getCanUnlockWeaponCellNodeIndex();
        if (resultIndex == -1)
        {
            this.StepEnd();
            return;
        }

        this._mainList = weaponEquipNode.list;
        this.ForbiddenTouchEffect(this._mainList);
        // The outer page list is also frozen, so neither list can move the cell out from under the
        // guide node.
        this.ForbiddenTouchEffect(window.mainNode.adapterNode.mainNode.pageList);

        EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;


        //定位到这个位置
        this._mainList.ScrollToView(resultIndex,false);
        GameEducationUI.WeaponEquipCellNode node = weaponEquipNode.getCanUnlockWeaponCellNode();        

        // The delay lets the list finish laying out after ScrollToView before the cell's position
        // is read. The node is captured now and measured inside the callback.
        FairyGUIAction.runDelayAction(educationNode, 0.5f, delegate ()
        {
            GImage targetBtn = node.bg;

            Vector2 point = targetBtn.parent.TransformPoint(targetBtn.xy + targetBtn.size * 0.5f, educationNode);
            float size = targetBtn.size.x * 1.5f;
            educationNode.guideNode.size = new Vector2(size, size);
            educationNode.guideNode.xy = point - educationNode.guideNode.size * 0.5f;
            this.SetGestures(targetBtn, targetBtn, educationNode.guideNode);
        });
    }

    public override void StepEnd()
    {
        // Restoring looks for the education window second from the top of the popup stack. If it
        // is not there, page-list scrolling stays off.
        GameEducationWindow window = SingletonData<PopupManager>.Instance.GetSecondWindow() as GameEducationWindow;
        if (window != null)
        {
           this.RestListTouchEffect(window.mainNode.adapterNode.mainNode.pageList);
        }

        base.StepEnd();
    }

    public override void StepComplete()
    {
        // Same restore as in StepEnd, done on completion before the base records progress.
        GameEducationWindow window = SingletonData<PopupManager>.Instance.GetSecondWindow() as GameEducationWindow;
        if (window != null)
        {
            this.RestListTouchEffect(window.mainNode.adapterNode.mainNode.pageList);
        }

        base.StepComplete();
    }

}// end Guide3GuideStep4

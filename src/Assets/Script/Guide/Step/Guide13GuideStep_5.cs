/*
 * Scrolls the weapon list to the cell whose id comes from the guide's extra data, highlights that
 * cell, and completes the step when the guide mask is tapped once a one-second lock has passed.
 * StepProcess disables touch on the weapon list and on the window's page list. StepEnd and
 * StepComplete give the page list its touch back before calling the base class.
 */
using FairyGUI;
using UnityEngine;
using DG.Tweening;
using GameEducationUI;
using EducationUI;

public class Guide13GuideStep5 : NPCDialogueStep
{
	/// <summary>
	/// Seconds that must pass after StepProcess before a mask tap counts; _ct adds up frame time
	/// toward it.
	/// </summary>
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
			// With _t = 1.0 and frames of 0.25 s, _canTouch becomes true on the fourth update.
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
		// A missing weaponId key gives 0, and an id with no matching cell gives index -1, which
		// ends the step.
		int weaponId = DictionaryConvert.intValue(GuideData.ExtraData, "weaponId", 0);
		var weaponEdisNode = popup.GetWeaponEquipNode();

        int itemIndex = weaponEdisNode.getWeaponCellNodeByIdIndex(weaponId);
		if(itemIndex == -1)
		{
			StepEnd();
            return;
		}
		_mainList = weaponEdisNode.list;
		ForbiddenTouchEffect(_mainList);
		ForbiddenTouchEffect(popup.mainNode.adapterNode.mainNode.pageList);
        EducationNode eduNode = EducationNode.Instance;
		_mainList.ScrollToView(itemIndex, false);
		var itemCell = weaponEdisNode.getWeaponCellNodeById(weaponId);
		// The scroll has no animation, and the cell's position is read half a second later, after
		// the list has moved.
		FairyGUIAction.runDelayAction(eduNode, 0.5f, () => {
			var itemCellBg = itemCell.bg;
			Vector2 pos = itemCellBg.parent.TransformPoint(itemCellBg.xy + itemCellBg.size * 0.5f, eduNode);
			float len = itemCellBg.size.x * 1.5f;
			eduNode.guideNode.size = new Vector2(len, len);
			eduNode.guideNode.xy = pos - eduNode.guideNode.size * 0.5f;
			SetGestures(itemCellBg, itemCellBg, eduNode.guideNode, null);
		});
       
		_canTouch = false;
        _ct = 0;
	}

	public override void StepEnd()
	{
		GameEducationWindow popup = SingletonData<PopupManager>.Instance.GetSecondWindow() as GameEducationWindow;
		if(popup != null)
		{
			RestListTouchEffect(popup.mainNode.adapterNode.mainNode.pageList);
		}
		base.StepEnd();
	}

	public override void StepComplete()
	{
		GameEducationWindow popup = SingletonData<PopupManager>.Instance.GetSecondWindow() as GameEducationWindow;
		if (popup != null)
		{
			RestListTouchEffect(popup.mainNode.adapterNode.mainNode.pageList);
		}
		base.StepComplete();
	}
}

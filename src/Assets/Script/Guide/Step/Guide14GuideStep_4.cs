/*
 * Highlights the node that a ChestWindow returns from getGuide14Node, with touch disabled on the
 * window's list. The step completes when the guide mask is tapped at least one second after
 * StepProcess. A different top window or a null node ends the step at once.
 */
using FairyGUI;
using UnityEngine;
using DG.Tweening;
using GameEducationUI;
using EducationUI;

public class Guide14GuideStep4 : NPCDialogueStep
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
			// _ct adds frame time up to _t; for example, frames of 0.5 s unlock taps on the second
			// update.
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
		ChestWindow popup = SingletonData<PopupManager>.Instance.GetTopWindow() as ChestWindow;
		if (popup == null)
		{
			StepEnd();
			return;
		}
		var preNode = popup.getGuide14Node();
		if(preNode == null)
		{
			StepEnd();
			return;
		}
		_mainList = popup.mainNode.adapterNode.mainNode.list;
		ForbiddenTouchEffect(_mainList);
		
		EducationNode eduNode = EducationNode.Instance;

		var cellNodeBg = preNode.bg;
		Vector2 pos = cellNodeBg.parent.TransformPoint(cellNodeBg.xy + cellNodeBg.size * 0.5f, eduNode);
		float len = cellNodeBg.size.x * 1.5f;
		eduNode.guideNode.size = new Vector2(len, len);
		eduNode.guideNode.xy = pos - eduNode.guideNode.size * 0.5f;
		SetGestures(cellNodeBg, cellNodeBg, eduNode.guideNode, null);
		_canTouch = false;
		_ct = 0;
	}
}

/*
 * When the top popup is a GameEducationWindow, centres a square highlight 1.5 times the width of
 * the weapon tab button on that button and sends gestures to it; otherwise the step ends at once.
 */
using FairyGUI;
using UnityEngine;
using GameEducationUI;
using EducationUI;

public class Guide13GuideStep3 : NPCGuideStep
{
	public override void StepProcess()
	{
		base.StepProcess();
		GameEducationWindow popup = SingletonData<PopupManager>.Instance.GetTopWindow() as GameEducationWindow;
		if (popup == null)
		{
			StepEnd();
			return;
		}
		EducationNode eduNode = EducationNode.Instance;
		EduTabButton button = popup.GetEduTabButtonByWeapon();
		Vector2 pos = button.parent.TransformPoint(button.xy + button.size * 0.5f, eduNode);
		float len = button.size.x * 1.5f;
		eduNode.guideNode.size = new Vector2(len, len);
		eduNode.guideNode.xy = pos - eduNode.guideNode.size * 0.5f;
		SetGestures(button, button, eduNode.guideNode, null);
	}
}

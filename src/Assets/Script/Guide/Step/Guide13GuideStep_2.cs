/*
 * When the top popup is a GameResultsWindow, centres the guide highlight on its back button as a
 * square one button-width wide and sends gestures to that button; with any other top window the
 * step ends at once.
 */
using FairyGUI;
using UnityEngine;
using EducationUI;

public class Guide13GuideStep2 : NPCDialogueStep
{
	public override void StepProcess()
	{
		base.StepProcess();
		GameResultsWindow popup = SingletonData<PopupManager>.Instance.GetTopWindow() as GameResultsWindow;
		if (popup == null)
		{
			StepEnd();
			return;
		}
		EducationNode eduNode = EducationNode.Instance;
		GButton button = popup.mainNode.adapterNode.mainNode.backBtn; 
		Vector2 pos = button.parent.TransformPoint(button.xy + button.size * 0.5f, eduNode);
		float len = button.size.x * 1f;
		eduNode.guideNode.size = new Vector2(len, len);
		eduNode.guideNode.xy = pos - eduNode.guideNode.size * 0.5f;
		SetGestures(button, button, eduNode.guideNode, null);
	}
}

/*
 * When the top popup is a GameEducationWindow, takes the chest button of its chapter node and
 * centres a square 1.5 times the width of that button's background on the background. Gestures are
 * sent there; with any other top window the step ends.
 */
using FairyGUI;
using UnityEngine;
using GameEducationUI;
using EducationUI;

public class Guide14GuideStep2 : NPCDialogueStep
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
		var chestBtn = popup.GetChapterNode().chestBtn;
		var chestBtnBg = chestBtn.bg;
		Vector2 pos = chestBtnBg.parent.TransformPoint(chestBtnBg.xy + chestBtnBg.size * 0.5f, eduNode);
        float len = chestBtnBg.size.x * 1.5f;
		eduNode.guideNode.size = new Vector2(len, len);
		eduNode.guideNode.xy = pos - eduNode.guideNode.size * 0.5f;
        SetGestures(chestBtnBg, chestBtnBg, eduNode.guideNode, null);
	}
}

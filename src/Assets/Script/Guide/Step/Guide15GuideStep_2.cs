/*
 * When a RankWindow is on top, places a square twice as wide as the reward button around that
 * button's centre and sends gestures to it; any other top window ends the step.
 */
using FairyGUI;
using UnityEngine;
using EducationUI;

public class Guide15GuideStep2 : NPCDialogueStep
{
	public override void StepProcess()
	{
		base.StepProcess();
		RankWindow popup = SingletonData<PopupManager>.Instance.GetTopWindow() as RankWindow;
        if (popup == null)
        {
            StepEnd();
            return;
        }
        EducationNode eduNode = EducationNode.Instance;
        GButton button = popup.mainNode.adapterNode.mainNode.rewardBtn;
        // Example: a 60-wide button centred at (200,400) gets a 120×120 highlight with its corner
        // at (140,340).
        Vector2 pos = button.parent.TransformPoint(button.xy + button.size * 0.5f, eduNode);
        float len = button.size.x * 2f;
        eduNode.guideNode.size = new Vector2(len, len);
        eduNode.guideNode.xy = pos - eduNode.guideNode.size * 0.5f;
        SetGestures(button, button, eduNode.guideNode, null);
	}
}

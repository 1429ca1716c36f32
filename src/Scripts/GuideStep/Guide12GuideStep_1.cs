/*
 * When a GameEducationWindow is on top, jumps its chapter list to the first item with no scroll
 * animation; any other top window ends the step.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;

public class Guide12GuideStep1 : NPCGuideStep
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
        GList chapterList = popup.GetChapterNode().list;
        chapterList.ScrollToView(0, false);
    }
}

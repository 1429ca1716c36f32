/*
 * Guide step that adds no behaviour beyond NPCGuideStep.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;

public class Guide1GuideStep1 : NPCGuideStep
{
    public Guide1GuideStep1() : base()
    {
        
    }

}// end Guide1GuideStep1

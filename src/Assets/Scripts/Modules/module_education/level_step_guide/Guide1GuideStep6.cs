/*
 * Guide step that adds no behaviour beyond NPCGuideStep.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;

public class Guide1GuideStep6 : NPCGuideStep
{
    public Guide1GuideStep6() : base()
    {

    }
}// end Guide1GuideStep6

/*
 * Guide step that adds no behaviour beyond NPCGuideStep.
 */
using UnityEngine;

public class Guide3GuideStep1 : NPCGuideStep
{
    public Guide3GuideStep1() : base()
    {
    }
}// end Guide3GuideStep1

/*
 * Guide step that adds no behaviour beyond NPCGuideStep.
 */
using UnityEngine;

public class Guide2GuideStep1 : NPCGuideStep
{
    public Guide2GuideStep1() : base()
    {
    }
}// end Guide2GuideStep1

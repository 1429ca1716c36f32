/*
 * Guide step that adds no behaviour beyond NPCGuideStep.
 */
using UnityEngine;

public class Guide7GuideStep1 : NPCGuideStep
{
    public Guide7GuideStep1() : base()
    {

    }
}// end Guide7GuideStep1

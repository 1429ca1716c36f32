/*
 * Guide step that adds no behaviour beyond NPCGuideStep.
 */
using UnityEngine;

public class Guide3GuideStep6 : NPCGuideStep
{
    public Guide3GuideStep6() : base()
    {

    }
}// end Guide3GuideStep6

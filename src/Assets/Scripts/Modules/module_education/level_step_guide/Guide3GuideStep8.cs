/*
 * Guide step that adds no behaviour beyond NPCGuideStep.
 */
using UnityEngine;

public class Guide3GuideStep8 : NPCGuideStep
{
    public Guide3GuideStep8() : base()
    {

    }
}// end Guide3GuideStep8

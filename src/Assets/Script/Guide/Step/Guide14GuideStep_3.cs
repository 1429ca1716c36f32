/*
 * Empty subclass of NPCDialogueStep, so all of its behaviour comes from the base class.
 */
using FairyGUI;
using UnityEngine;

public class Guide14GuideStep3 : NPCDialogueStep
{
}

/*
 * Empty subclass of NPCGuideStep, so all of its behaviour comes from the base class.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;

public class Guide10GuideStep1 : NPCGuideStep
{
}

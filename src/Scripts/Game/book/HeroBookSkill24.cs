/*
 * Reuses the HeroBookSkill11 shield unchanged, swapping only its floating text key.
 */
using DG.Tweening;
using FairyGUI;
using Spine.Unity;
using UnityEngine;

public class HeroBookSkill24 : HeroBookSkill11
{
    public override string textKey { get { return "bookSkill24"; } }
}

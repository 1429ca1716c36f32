/*
 * Declares a six-state enum: None, Prepare, three Anime stages, Over.
 */
using UnityEngine;
using DG.Tweening;
#pragma warning disable CS0618

public enum HeroArmorSkill8Status
{
    None,
    Prepare,
    Anime1,
    Anime2,
    Anime3,
    Over,
}

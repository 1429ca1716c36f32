/*
 * String constants for where an NPC is placed (left or right, up, down or middle) and for which
 * kind of text it shows. Both classes hold only public static fields.
 */
using UnityEngine;
using DG.Tweening;

public class NPCLocation
{
    public NPCLocation() {}

    /// <summary>
    /// These are mutable statics, so assigning one changes the value for every reader.
    /// </summary>
    public static string NPCLocationLeftUp = "leftup";
    public static string NPCPositionLeftDown = "leftdown";
    public static string NPCPositionLeftMiddle = "leftmiddle";

    public static string NPCLocationRightUp = "rightup";
    public static string NPCPositionRightDown = "rightdown";
    public static string NPCPositionRightMiddle = "rightmiddle";

}// end NPCLocation

public class NPCTextType
{
    public NPCTextType() { }

    public static string NPCTextTypeNPC = "npc";
    public static string NPCTextTypeHero = "hero";
    public static string NPCTextTypeFloat = "float";   
}//end NPCTextType

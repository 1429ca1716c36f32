/*
 * String tags for an effect's source: buff, book or weapon.
 */
using UnityEngine;

public class BaseEffectType
{
    public const string Buff = "buff";
    public const string Book = "book";
    public const string Weapon = "weapon";
}

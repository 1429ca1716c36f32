/*
 * Integer codes for where a health change comes from.
 */
using UnityEngine;


public class HealthSource
{
    public const int Normal  = 0;
    public const int Book = 1;
    public const int Weapon = 2;
    public const int Buff = 3;
}

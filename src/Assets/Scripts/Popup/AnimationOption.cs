/*
 * Bit flags for animation options, combined with bitwise OR.
 */
using System;

[Flags]
public enum AnimationOption
{
    None = 0,
    GuideUnlockSystem = 1 << 0,
}

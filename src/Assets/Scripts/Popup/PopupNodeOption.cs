/*
 * Bit flags, one bit per option, combinable with bitwise OR.
 */
using System;

[Flags]
public enum PopupNodeOption
{
    None = 0,
    NotificationLink = 1 << 0,
    URLScheme = 1 << 1,
    IAPTransaction = 1 << 2,
    RateShow = 1 << 3,
    RankGetReward = 1 << 4,
}

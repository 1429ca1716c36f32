/*
 * Carries a reward multiplier, with Default set to a multiple of 1.
 */
using UnityEngine;

public struct ClaimRewardParameters
{
    public static ClaimRewardParameters Default = new ClaimRewardParameters(1);
    public double multiple;

    public ClaimRewardParameters(double multiple = 1)
    {
        this.multiple = multiple;
    }
}

/*
 * Integer modes choosing how a critical entry decides to trigger.
 */
using UnityEngine;


public class CriticalPriority
{
    public const int Count = 0;
    public const int Probability = 1;//概率触发
}

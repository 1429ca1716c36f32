/*
 * Four integer status codes, numbered zero to three, held as plain constants.
 */
using UnityEngine;

public class OrderStatus
{
    public const int Locked = 0;
    public const int Ready = 1;
    public const int Soldout = 2;
    public const int Refresh = 3;
}

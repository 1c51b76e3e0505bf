/*
 * Seat count at a level with its BigInteger upgrade cost.
 */
using UnityEngine;
using System.Numerics;
public struct SeatLevelInfo
{
    public int seatNum;
    public BigInteger lvUpCost;
}

/*
 * Per-level value and upgrade cost as BigInteger, unbounded by long's range.
 */
using UnityEngine;
using System.Numerics;
public struct BarberLevelInfo
{
    public BigInteger value;
    public BigInteger lvUpCost;
}

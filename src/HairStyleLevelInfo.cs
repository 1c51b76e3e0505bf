/*
 * Per-level ratio and upgrade cost, both unbounded BigInteger values.
 */
using UnityEngine;
using System.Numerics;
public struct HairStyleLevelInfo
{
    public BigInteger ratio;
    public BigInteger lvUpCost;
}

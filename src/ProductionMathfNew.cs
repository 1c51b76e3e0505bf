/*
 * Production id with int keys mapped to BigInteger numbers; dictionary starts null.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Numerics;
public struct ProductionMathfNew
{
    public int ProductionID;
    public Dictionary<int, BigInteger> MathfNub;
}

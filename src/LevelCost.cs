/*
 * Level number with BigInteger experience and gift money amounts.
 */
using UnityEngine;
using System.Numerics;
public struct LevelCost
{
    public int lv;
    public BigInteger exp;
    public BigInteger GiftMoney;
}

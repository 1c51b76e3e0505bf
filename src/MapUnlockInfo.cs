/*
 * Map name with the level and BigInteger cost needed to unlock.
 */
using UnityEngine;
using System.Numerics;
public struct MapUnlockInfo
{
    public string MapName;
    public int UnLockLevelNum;
    public BigInteger UnLockCost;
}

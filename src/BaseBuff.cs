/*
 * Buff record: long duration, string id, multiplier, level and flags.
 */
using UnityEngine;

public struct BaseBuff
{
    public long duration;
    public string StrID;
    public int Multi;
    public bool isPermanent;
    public int mlevel;
    public int deductBullion;
    public bool isOpen;
}

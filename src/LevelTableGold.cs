/*
 * Value-type pair of int fields, both zero when unset.
 */
using UnityEngine;

public struct LevelTableGold
{
    public int minBenifit;        //最小收益
    public int levelUpBenifit;    //收益升级量
}

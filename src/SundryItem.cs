/*
 * Serializable tuning values: float show, begin and gone times for speed buff, VIP, book buff and
 * guide, int people and customer counts, and a colour list.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Numerics;

[System.Serializable]
public struct SundryItem
{
    public float AddSpeedBuffGoneTime;
    public float AddSpeedBuffBeginTime;
    public float vipShowTime;
    public float VipGoneTime;
    public float bookbuffShowTime;
    public float bookBuffGoneTime;
    public float NewGuideVipShowTime;
    public float NewGuideAddSpeedBuffBeginTime;
    public int MaxStreetPeopleNum;
    public int InitStreetpeopleNum;
    public int AddCustomerWithBookNum;
    public List<Color> _styleColors;
}

/*
 * Unlock record: a name, level number, BigInteger cost, an int list, and appearance given as
 * sprite names with face, mouth, front and behind colours.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Numerics;
public struct BarberLevelUnlockInfo
{
    public string BarberName;
    public int UnLockLevelNum;
    public List<int> customSexType;
    public BigInteger UnLockCost;
    public Color FaceColor;
    public Color MouthColor;
    public string HairstyleSpriteName;
    public Color FrontHairStyleColor;
    public Color BehindHairStyleColor;
    public string ClothSpriteName;
    public Color FrontClothColor;
    public Color BehindClothColor;
    public string BarberIntroduce;
}

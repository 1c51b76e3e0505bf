/*
 * Appearance record: two strings, type and hairNameStr; every other ...Str field is a Color, not a
 * string.
 */
using UnityEngine;

public struct PeopleSkinClothesColorInfo
{
    public string type;
    public Color skinColorStr;
    public string hairNameStr;
    public Color mouthColorStr;
    public Color bodyColorStr;
    public Color armColorStr;
    public Color pantsAndSkirtColorStr;
    public Color decorateColorStr;
}

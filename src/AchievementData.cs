/*
 * Value-type record pairing a string key with three float amounts.
 */
using UnityEngine;

public struct AchievementData
{
    public string KeyName;
    public float value;
    public float Multiple;
    public float OfflineValue;
    
}

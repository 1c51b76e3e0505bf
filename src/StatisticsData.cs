/*
 * Three strings: a key, its value, and a type name.
 */
using UnityEngine;

public struct StatisticsData
{
    public string KeyName;
    public string KeyValue;
    public string keyType;
}

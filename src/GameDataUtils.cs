using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Numerics;
using System.Reflection;
using SimpleJson;
using UnityEngine;

/// <summary>
/// The game's tables, read from Resources/GameData in the static constructor, and the player's
/// progress, kept in plain static fields with new-player defaults. Per-table progress uses the
/// index table + map * 4.
/// </summary>
public static class GameDataUtils
{
    #region tables (GameData.json)
    public static List<MapUnlockInfo> MapUnLockInfoList;
    public static List<List<BarberLevelUnlockInfo>> barberLevelUnLockInfoList;
    public static List<List<List<BarberLevelInfo>>> barberLevelInfoList;
    public static List<List<List<HairStyleLevelInfo>>> styleLevelInfoList;
    public static List<List<List<SeatLevelInfo>>> seatLevelInfoList;
    public static List<List<MapBtnLevelUpInfo>> _mapbtnLevelUpInfoList;
    public static List<LevelCost> levelCost;
    /// <summary>
    /// [0] barbers (one for each table), [1] man, [2] woman, [3] neutral.
    /// </summary>
    public static List<List<PeopleSkinClothesColorInfo>> SkinClothesColorInfoList;
    public static SundryItem SundryItemInfo;
    public static Dictionary<string, BaseBuff> _AllBuffsList;
    /// <summary>
    /// Language name ("English", "Chinese") to the texts by id.
    /// </summary>
    private static Dictionary<string, LanguageInfor> LanguageList;
    #endregion

    #region progress
    public static BigInteger CurrentMoney = 0;
    public static BigInteger CurrentExperence = 0;
    public static int LevelNum = 0;
    public static int MaxUnlockMapId = 0;
    public static int IsFinishNewPlayerGuide = 0;
    public static int isGuidedScoreClose = 0;
    public static int WatchVideoUnlockMapNum = 0;
    public static long timeD_value = 0;
    public static bool SettingIsMute = false;
    public static bool isHasGuidedScore = false;
    public static bool isShowGuidedScore = false;
    public static bool isShowStop = false;
    public static bool IsinGuidance = false;
    public static bool[] mapIsUnLock = { true, false, false, false, false, false };
    public static bool[] tableIsUnLock = new bool[24];
    public static int[] BarberLevel = new int[24];
    public static int[] hairStyleLevel = new int[24];
    public static int[] seatLevel = new int[24];
    public static int[] currenGuestLevelList = new int[6];
    public static int[] currenCustomCutHairSpeedLevelList = new int[6];
    public static int[] currenMoneyLevelList = new int[6];
    #endregion

    /// <summary>
    /// Every key of the JSON object names a static field here and is read into its type.
    /// </summary>
    static GameDataUtils()
    {
        tableIsUnLock[0] = true;
        JsonObject data = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(Resources.Load<TextAsset>("GameData").text);
        foreach (KeyValuePair<string, object> pair in data)
        {
            FieldInfo field = typeof(GameDataUtils).GetField(pair.Key, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            field.SetValue(null, Read(field.FieldType, pair.Value));
        }
    }

    /// <summary>
    /// Lists from arrays, dictionaries and rows from objects (row fields set by name), BigInteger
    /// from strings, Color from "rrggbbaa" strings.
    /// </summary>
    private static object Read(Type type, object value)
    {
        if (type == typeof(BigInteger))
        {
            return BigInteger.Parse((string)value);
        }
        if (type == typeof(Color))
        {
            return HexColor.HexToColor((string)value);
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            IList list = (IList)Activator.CreateInstance(type);
            foreach (object item in (JsonArray)value)
            {
                list.Add(Read(type.GetGenericArguments()[0], item));
            }
            return list;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
        {
            IDictionary dictionary = (IDictionary)Activator.CreateInstance(type);
            foreach (KeyValuePair<string, object> pair in (JsonObject)value)
            {
                dictionary.Add(pair.Key, Read(type.GetGenericArguments()[1], pair.Value));
            }
            return dictionary;
        }
        if (value is JsonObject)
        {
            object row = Activator.CreateInstance(type);
            foreach (KeyValuePair<string, object> pair in (JsonObject)value)
            {
                FieldInfo field = type.GetField(pair.Key);
                field.SetValue(row, Read(field.FieldType, pair.Value));
            }
            return row;
        }
        return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// "0" for 0; under 1000 the number and one space ("500 "); from 1000 one decimal (cut, not
    /// rounded) and a unit: K, M, B, T, then AA, AB, ... ("12.5K", "3.2AB").
    /// </summary>
    public static string getUnitOnePointString(BigInteger value)
    {
        if (value == 0)
        {
            return "0";
        }
        if (value < 1000)
        {
            return value + " ";
        }
        int unit = 0;
        BigInteger divisor = 1;
        while (value >= divisor * 1000)
        {
            divisor *= 1000;
            unit++;
        }
        BigInteger tenths = value * 10 / divisor;
        string unitName = unit <= 4 ? "KMBT".Substring(unit - 1, 1) : "" + (char)('A' + (unit - 5) / 26) + (char)('A' + (unit - 5) % 26);
        return (tenths / 10) + "." + (tenths % 10) + unitName;
    }

    public static BigInteger MultiplyBigInteger(BigInteger a, BigInteger b)
    {
        return a * b;
    }

    /// <summary>
    /// The index of the map's top button level.
    /// </summary>
    public static int GetMapbtnLevelUpInfoListMaxLength(int mapId)
    {
        return _mapbtnLevelUpInfoList[mapId].Count - 1;
    }

    public static bool IsContainsID(string id)
    {
        return LanguageList["English"].UnitStr.ContainsKey(id);
    }

    /// <summary>
    /// The text for the system language (Chinese for any Chinese, else English); an unknown id
    /// gives the id.
    /// </summary>
    public static string GetUnitLanguageStr(string id)
    {
        SystemLanguage language = Application.systemLanguage;
        bool chinese = language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified || language == SystemLanguage.ChineseTraditional;
        string text;
        return LanguageList[chinese ? "Chinese" : "English"].UnitStr.TryGetValue(id, out text) ? text : id;
    }
}

/*
 * Writes the progress fields and the per-table arrays to PlayerPrefs in SaveData and reads them
 * back in LoadData, mostly under keys equal to the field names. Scalars go through ToString and
 * the matching Parse; arrays are joined with commas and filled back element by element. Without a
 * stored CurrentMoney, LoadData reads nothing, so every field keeps its current value.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;

/// <summary>
/// Keeps the player's progress in PlayerPrefs, one string a field, arrays joined with ','. A new
/// player has no saved progress and keeps GameDataUtils' initial values. Of the SpeedUp buff only
/// the duration is kept: MainTableUI.InitAddSpeedBuff tells from it whether the buff was running.
/// </summary>
public class DBManager
{
    public void SaveData()
    {
        Set("CurrentMoney", GameDataUtils.CurrentMoney);
        Set("CurrentExperence", GameDataUtils.CurrentExperence);
        Set("LevelNum", GameDataUtils.LevelNum);
        Set("MaxUnlockMapId", GameDataUtils.MaxUnlockMapId);
        Set("IsFinishNewPlayerGuide", GameDataUtils.IsFinishNewPlayerGuide);
        Set("isGuidedScoreClose", GameDataUtils.isGuidedScoreClose);
        Set("WatchVideoUnlockMapNum", GameDataUtils.WatchVideoUnlockMapNum);
        Set("timeD_value", GameDataUtils.timeD_value);
        Set("SettingIsMute", GameDataUtils.SettingIsMute);
        Set("isHasGuidedScore", GameDataUtils.isHasGuidedScore);
        // Only the duration of the SpeedUp entry is written; the rest of that buff comes from the
        // tables that GameDataUtils loads.
        Set("SpeedUpDuration", GameDataUtils._AllBuffsList["SpeedUp"].duration);
        SetList("mapIsUnLock", GameDataUtils.mapIsUnLock);
        SetList("tableIsUnLock", GameDataUtils.tableIsUnLock);
        SetList("BarberLevel", GameDataUtils.BarberLevel);
        SetList("hairStyleLevel", GameDataUtils.hairStyleLevel);
        SetList("seatLevel", GameDataUtils.seatLevel);
        SetList("currenGuestLevelList", GameDataUtils.currenGuestLevelList);
        SetList("currenCustomCutHairSpeedLevelList", GameDataUtils.currenCustomCutHairSpeedLevelList);
        SetList("currenMoneyLevelList", GameDataUtils.currenMoneyLevelList);
    }

    public void LoadData()
    {
        // PlayerPrefs.GetString gives the empty string for a missing key, so no stored money means
        // no load at all.
        if (Get("CurrentMoney") == string.Empty)
            return;
        GameDataUtils.CurrentMoney = BigInteger.Parse(Get("CurrentMoney"));
        GameDataUtils.CurrentExperence = BigInteger.Parse(Get("CurrentExperence"));
        GameDataUtils.LevelNum = int.Parse(Get("LevelNum"));
        GameDataUtils.MaxUnlockMapId = int.Parse(Get("MaxUnlockMapId"));
        GameDataUtils.IsFinishNewPlayerGuide = int.Parse(Get("IsFinishNewPlayerGuide"));
        GameDataUtils.isGuidedScoreClose = int.Parse(Get("isGuidedScoreClose"));
        GameDataUtils.WatchVideoUnlockMapNum = int.Parse(Get("WatchVideoUnlockMapNum"));
        GameDataUtils.timeD_value = long.Parse(Get("timeD_value"));
        GameDataUtils.SettingIsMute = bool.Parse(Get("SettingIsMute"));
        GameDataUtils.isHasGuidedScore = bool.Parse(Get("isHasGuidedScore"));
        // The stored duration is written into the entry taken from the table, and the entry is put
        // back under the same key.
        BaseBuff speedUp = GameDataUtils._AllBuffsList["SpeedUp"];
        speedUp.duration = long.Parse(Get("SpeedUpDuration"));
        GameDataUtils._AllBuffsList["SpeedUp"] = speedUp;
        Fill("mapIsUnLock", GameDataUtils.mapIsUnLock, bool.Parse);
        Fill("tableIsUnLock", GameDataUtils.tableIsUnLock, bool.Parse);
        Fill("BarberLevel", GameDataUtils.BarberLevel, int.Parse);
        Fill("hairStyleLevel", GameDataUtils.hairStyleLevel, int.Parse);
        Fill("seatLevel", GameDataUtils.seatLevel, int.Parse);
        Fill("currenGuestLevelList", GameDataUtils.currenGuestLevelList, int.Parse);
        Fill("currenCustomCutHairSpeedLevelList", GameDataUtils.currenCustomCutHairSpeedLevelList, int.Parse);
        Fill("currenMoneyLevelList", GameDataUtils.currenMoneyLevelList, int.Parse);
    }

    static void Set(string key, object value)
    {
        // bool.ToString writes "True" or "False", which bool.Parse reads back; BigInteger and the
        // integer types write digits that their Parse accepts.
        PlayerPrefs.SetString(key, value.ToString());
    }

    static void SetList<T>(string key, IEnumerable<T> values)
    {
        // E.g. {true, false} is stored as "True,False", and three levels as "2,0,5".
        PlayerPrefs.SetString(key, string.Join(",", values));
    }

    static string Get(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    static void Fill<T>(string key, IList<T> list, Func<string, T> parse)
    {
        // Only the first min(list.Count, number of stored values) slots are set; e.g. "3,1" read
        // into a 24-element array sets [0]=3 and [1]=1 and leaves the other 22 as they were.
        string[] values = Get(key).Split(',');
        for (int i = 0; i < list.Count && i < values.Length; i++)
        {
            list[i] = parse(values[i]);
        }
    }
}

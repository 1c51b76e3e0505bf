/*
 * UI enums: rect states, panel kinds, and SkipType durations declared in ascending order from
 * thirty seconds to fourteen days.
 */
using UnityEngine;
namespace CommonWorkFlow.UIBase
{
    public enum RectTransformType
    {
        ACTIVE,
        MOVING
    }

    /// <summary>
    /// Panel种类 分为 消耗 和 正常
    /// </summary>
    public enum DialogPanelType
    {
        Consume,
        Normal,
    }

    public enum SkipType
    {
        ThirtySecond,
        OneMinute,
        ninetySecond,
        FiveMinute,
        ThirtyMin,
        ThreeHours,
        OneDay,
        SevenDay,
        FourteenDay
    }
}

/*
 * Five opening modes, Offline (zero) through ReSetToClaim (four).
 */
using UnityEngine;
namespace CommonWorkFlow.UIBase
{
    public enum UniversalOpenType
    {
        Offline,
        Setting,
        DoubleCash,
        SpeedCash,
        ReSetToClaim,
    }
}

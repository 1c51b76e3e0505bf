/*
 * Per-level upgrade data: float guest, movement, cut and animation speeds, with BigInteger costs
 * and money.
 */
using UnityEngine;
using System.Numerics;
public struct MapBtnLevelUpInfo
{
    public float guest;
    public BigInteger guestLvUpCost;
    public float custemerBarberMoveSpeed;
    public float cutSpeed;
    public float barberAnimationSpeed;
    public BigInteger cutSpeedLvCost;
    public BigInteger money;
    public BigInteger moneyLvUpCost;
}

/*
 * Seat, barber and hair style each get an int level and BigInteger value, plus one float speed.
 */
using UnityEngine;
using System.Numerics;

[SerializeField]
public struct BaseBarBerInfo
{
    public float ExcuteOneSpeed;
    public int SeatLevel;
    public int BarberLevel;
    public int hairStyleLevel;
    public BigInteger SeatValue;
    public BigInteger BarberValue;
    public BigInteger HairStyleValue;

}

/*
 * Customer parameters: a BigInteger held amount plus float wait and speed.
 */
using UnityEngine;
using System.Numerics;
[SerializeField]
public struct BaseCustomerInfo
{
    public BigInteger CustomHoldingValue;
    public float CustomWaitingDurtion;
    public float CustomMoveSpeed;
}

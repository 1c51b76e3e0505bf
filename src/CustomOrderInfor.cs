/*
 * Wraps one order text string in a value type.
 */
using UnityEngine;

public struct CustomOrderInfor
{
    public string OrderInfor;
}

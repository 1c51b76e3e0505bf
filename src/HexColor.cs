/*
 * Turns an eight-digit hex string into a Color: each pair of digits, in r, g, b, a order, is
 * divided by 255.
 */
using System;
using UnityEngine;

/// <summary>
/// Reads colours written as "rrggbbaa".
/// </summary>
public static class HexColor
{
    public static Color HexToColor(string hex)
    {
        return new Color(Convert.ToInt32(hex.Substring(0, 2), 16) / 255f, Convert.ToInt32(hex.Substring(2, 2), 16) / 255f,
            Convert.ToInt32(hex.Substring(4, 2), 16) / 255f, Convert.ToInt32(hex.Substring(6, 2), 16) / 255f);
    }
}

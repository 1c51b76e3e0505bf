/*
 * Two-value orientation enum: Vertical is zero, Horizontal one.
 */
using UnityEngine;
namespace CommonWorkFlow
{
    public enum Direction
    {
        Vertical,
        Horizontal,
    }
}

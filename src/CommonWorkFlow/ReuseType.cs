/*
 * Two object reuse modes: SetActive (zero) or MoveingOut (one).
 */
using UnityEngine;

namespace CommonWorkFlow
{
    public enum ReuseType
    {
        SetActive,
        MoveingOut,
    }
}

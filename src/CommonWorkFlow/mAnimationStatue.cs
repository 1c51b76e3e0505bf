/*
 * Three animation states: play forward, play back, or stop.
 */
using UnityEngine;

namespace CommonWorkFlow
{
    public enum mAnimationStatue
    {
        PlayForward,
        PlayBack,
        Stop,
    }
}

/*
 * Serializable pair of a Unity AudioClip and a Hellmade.Sound Audio.
 */
using UnityEngine;
using Hellmade.Sound;

namespace CommonWorkFlow.SoundManager
{
    [System.Serializable]
    public struct SoundDemoAudioData
    {
        public AudioClip audioclip;
        public Audio audio;
    }
}

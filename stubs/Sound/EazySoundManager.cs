// Replacement for Eazy Sound Manager (Hellmade.Sound): keeps the playing Audio objects by id and the three global volumes, and prints a line for each music track started; nothing is heard.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Hellmade.Sound
{
    public class Audio
    {
        readonly float startTime;
        internal readonly bool music;
        bool stopped;

        internal Audio(int id, AudioClip clip, float volume, bool music)
        {
            AudioID = id;
            Clip = clip;
            Volume = volume;
            this.music = music;
            startTime = Time.time;
        }

        public int AudioID { get; private set; }

        public AudioClip Clip { get; private set; }

        public float Volume { get; private set; }

        public bool Loop { get; set; }

        /// <summary>
        /// A clip ends after its length unless it loops.
        /// </summary>
        public bool IsPlaying
        {
            get { return !stopped && (Loop || Time.time - startTime < (Clip == null ? 0f : Clip.length)); }
        }

        public void Stop()
        {
            stopped = true;
        }
    }

    public static class EazySoundManager
    {
        static readonly Dictionary<int, Audio> audios = new Dictionary<int, Audio>();
        static int lastID;

        public static float GlobalVolume { get; set; } = 1f;

        public static float GlobalMusicVolume { get; set; } = 1f;

        public static float GlobalSoundsVolume { get; set; } = 1f;

        /// <summary>
        /// A new music track stops the previous one.
        /// </summary>
        public static int PlayMusic(AudioClip clip, float volume)
        {
            foreach (Audio audio in audios.Values.Where(a => a.music))
                audio.Stop();
            Debug.Log("EazySoundManager: music " + clip.name);
            return Play(clip, volume, true);
        }

        public static int PlaySound(AudioClip clip, float volume)
        {
            return Play(clip, volume, false);
        }

        public static int PlayUISound(AudioClip clip, float volume)
        {
            return Play(clip, volume, false);
        }

        public static Audio GetAudio(int audioID)
        {
            Audio audio;
            audios.TryGetValue(audioID, out audio);
            return audio;
        }

        static int Play(AudioClip clip, float volume, bool music)
        {
            foreach (int id in audios.Where(p => !p.Value.IsPlaying).Select(p => p.Key).ToList())
                audios.Remove(id);
            Audio audio = new Audio(++lastID, clip, volume, music);
            audios.Add(audio.AudioID, audio);
            return audio.AudioID;
        }
    }
}

// Stand-in for a rewarded video ad SDK (RewardedAds): a video is ready 2 s after loading and 2 s after each show; a show lasts 1 s and is always watched to the end.
using System;
using UnityEngine;

namespace RewardedAds
{
    public static class RewardedVideo
    {
        const float LoadTime = 2f;
        const float ShowTime = 1f;
        static bool loading;
        static float readyTime;
        static float showEndTime;
        static Action<bool> onClosed;
        static RewardedVideoUpdater updater;

        /// <summary>
        /// Starts loading: the video is ready 2 s (of frame time) later.
        /// </summary>
        public static void Load()
        {
            if (loading)
                return;
            loading = true;
            readyTime = Time.time + LoadTime;
        }

        public static bool IsReady
        {
            get { return loading && !IsShowing && Time.time >= readyTime; }
        }

        public static bool IsShowing
        {
            get { return onClosed != null; }
        }

        /// <summary>
        /// Only when ready: the show lasts 1 s of frames, then onClosed(true) (watched to the end).
        /// </summary>
        public static void Show(Action<bool> onClosed)
        {
            if (!IsReady)
                return;
            if (updater == null)
            {
                GameObject go = new GameObject("[RewardedVideo]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<RewardedVideoUpdater>();
            }
            RewardedVideo.onClosed = onClosed;
            showEndTime = Time.time + ShowTime;
            Debug.Log("Ads: rewarded video shown");
        }

        internal static void Step()
        {
            if (onClosed == null || Time.time < showEndTime)
                return;
            Action<bool> closed = onClosed;
            onClosed = null;
            readyTime = Time.time + LoadTime;
            Debug.Log("Ads: rewarded video watched");
            closed(true);
        }
    }

    sealed class RewardedVideoUpdater : MonoBehaviour
    {
        void Update()
        {
            RewardedVideo.Step();
        }
    }
}

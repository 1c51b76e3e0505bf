// Replacement for DOTween (DG.Tweening): tweens a float, Vector2 or Vector3 through a getter and a setter, advanced each frame by a hidden updater.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        OutQuad,
        OutBack,
        InOutBack
    }

    public abstract class Tween
    {
        internal float duration;
        float elapsed;
        bool started;
        Ease ease = Ease.OutQuad;
        TweenCallback onUpdate;
        TweenCallback onComplete;

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        public Tween OnUpdate(TweenCallback action)
        {
            onUpdate = action;
            return this;
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        protected abstract void Begin();

        protected abstract void Apply(float t, bool end);

        internal void Step(float deltaTime)
        {
            if (!started)
            {
                started = true;
                Begin();
            }
            elapsed += deltaTime;
            bool end = elapsed >= duration;
            if (end)
                DOTween.tweens.Remove(this);
            Apply(end ? 1f : Evaluate(ease, elapsed / duration), end);
            if (onUpdate != null)
                onUpdate();
            if (end && onComplete != null)
                onComplete();
        }

        static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((s + 1f) * t + s) + 1f;
                case Ease.InOutBack:
                    const float s2 = s * 1.525f;
                    t *= 2f;
                    if (t < 1f)
                        return 0.5f * t * t * ((s2 + 1f) * t - s2);
                    t -= 2f;
                    return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
                default:
                    return t * (2f - t);
            }
        }
    }

    sealed class ValueTween<T> : Tween
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly T endValue;
        readonly System.Func<T, T, float, T> lerp;
        T startValue;

        public ValueTween(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, System.Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
        }

        protected override void Begin()
        {
            startValue = getter();
        }

        protected override void Apply(float t, bool end)
        {
            setter(end ? endValue : lerp(startValue, endValue, t));
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenUpdater updater;

        public static Tween To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new ValueTween<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        public static Tween To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Add(new ValueTween<Vector2>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        public static Tween To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new ValueTween<Vector3>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        static Tween Add(Tween tween)
        {
            if (updater == null)
            {
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<DOTweenUpdater>();
            }
            tweens.Add(tween);
            return tween;
        }

        internal static void Step(float deltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
                tween.Step(deltaTime);
        }
    }

    sealed class DOTweenUpdater : MonoBehaviour
    {
        void Update()
        {
            DOTween.Step(Time.deltaTime);
        }
    }
}

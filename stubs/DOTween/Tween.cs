// Small working replacement for DOTween's tweens, sequences and eases, written from the calls in src/.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        InQuad,
        OutQuad,
        InCubic,
        OutCubic,
        InBack,
        OutBack
    }

    public static class DOTween
    {
        public static Sequence Sequence() => TweenUpdater.Add(new Sequence());
    }

    public abstract class Tween
    {
        internal float Duration;
        internal Ease EaseType = Ease.OutQuad;
        internal bool Unscaled;
        internal bool Nested;
        internal bool Done;
        internal TweenCallback Completed;
        private float _elapsed;

        internal bool Killed { get; private set; }

        public bool IsActive() => !Killed;

        /// <summary>Stops the tween where it is, without OnComplete; src/ never asks to complete it.</summary>
        public void Kill(bool complete = false)
        {
            Killed = true;
        }

        /// <summary>Puts the tween at that time of its own; false when its target is gone.</summary>
        internal abstract bool Goto(float time);

        internal void Step(float deltaTime)
        {
            _elapsed += deltaTime;

            if (!Goto(_elapsed))
            {
                Killed = true;
            }
            else if (!Killed && _elapsed >= Duration)
            {
                Killed = true;
                Completed?.Invoke();
            }
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<(float At, Tween Tween)> _steps = new List<(float, Tween)>();
        private float _lastStart;

        internal Sequence()
        {
        }

        public Sequence Append(Tween tween)
        {
            _lastStart = Duration;
            return Place(Duration, tween);
        }

        public Sequence Join(Tween tween) => Place(_lastStart, tween);

        public Sequence AppendInterval(float interval)
        {
            Duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            _lastStart = Duration;
            return Place(Duration, new CallbackStep(callback));
        }

        private Sequence Place(float at, Tween tween)
        {
            tween.Nested = true;
            _steps.Add((at, tween));
            Duration = Math.Max(Duration, at + tween.Duration);
            return this;
        }

        /// <summary>Steps start (and capture their start value) once the time reaches them.</summary>
        internal override bool Goto(float time)
        {
            for (int i = 0; i < _steps.Count; i++)
            {
                (float at, Tween tween) = _steps[i];
                if (tween.Done || tween.Killed || time < at)
                {
                    continue;
                }

                if (!tween.Goto(time - at))
                {
                    return false;
                }

                if (time - at >= tween.Duration)
                {
                    tween.Done = true;
                    tween.Completed?.Invoke();
                }

                if (Killed)
                {
                    break;
                }
            }

            return true;
        }

        private sealed class CallbackStep : Tween
        {
            private readonly TweenCallback _callback;

            public CallbackStep(TweenCallback callback) => _callback = callback;

            internal override bool Goto(float time)
            {
                _callback?.Invoke();
                return true;
            }
        }
    }

    /// <summary>Tweens one value of a target from where it is when the tween starts.</summary>
    internal sealed class ValueTween<T> : Tween
    {
        private readonly UnityEngine.Object _target;
        private readonly Func<T> _get;
        private readonly Action<T> _set;
        private readonly Func<T, T, float, T> _lerp;
        private readonly T _end;
        private T _start;
        private bool _started;

        public ValueTween(UnityEngine.Object target, Func<T> get, Action<T> set, Func<T, T, float, T> lerp, T end, float duration)
        {
            _target = target;
            _get = get;
            _set = set;
            _lerp = lerp;
            _end = end;
            Duration = duration;
        }

        internal override bool Goto(float time)
        {
            if (_target == null)
            {
                return false;
            }

            if (!_started)
            {
                _started = true;
                _start = _get();
            }

            float progress = Duration > 0f ? Math.Min(time / Duration, 1f) : 1f;
            _set(_lerp(_start, _end, Evaluate(progress)));
            return true;
        }

        private float Evaluate(float t)
        {
            const float back = 1.70158f;
            float u = 1f - t;
            switch (EaseType)
            {
                case Ease.InQuad: return t * t;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - u * u * u;
                case Ease.InBack: return t * t * ((back + 1f) * t - back);
                case Ease.OutBack: return 1f - u * u * ((back + 1f) * u - back);
                default: return 1f - u * u;
            }
        }
    }

    /// <summary>Hidden object that advances every running tween once per frame.</summary>
    internal sealed class TweenUpdater : MonoBehaviour
    {
        private static readonly List<Tween> Running = new List<Tween>();
        private static TweenUpdater _instance;

        internal static T Add<T>(T tween) where T : Tween
        {
            // Destroyed (for example by a host reset): the tweens it ran went with it.
            if (_instance == null)
            {
                Running.Clear();
                var updaterObject = new GameObject("[DOTween]");
                DontDestroyOnLoad(updaterObject);
                _instance = updaterObject.AddComponent<TweenUpdater>();
            }

            Running.Add(tween);
            return tween;
        }

        private void Update()
        {
            foreach (Tween tween in Running.ToArray())
            {
                if (!tween.Killed && !tween.Nested)
                {
                    tween.Step(tween.Unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
                }
            }

            Running.RemoveAll(t => t.Killed || t.Nested);
        }
    }

    public static class TweenOptionExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.EaseType = ease;
            return tween;
        }

        /// <summary>true: the tween runs on unscaled time, so it plays while Time.timeScale is 0.</summary>
        public static T SetUpdate<T>(this T tween, bool isIndependentUpdate) where T : Tween
        {
            tween.Unscaled = isIndependentUpdate;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.Completed = action;
            return tween;
        }
    }

    public static class ComponentTweenExtensions
    {
        public static Tween DOFade(this CanvasGroup target, float endValue, float duration) =>
            Add(target, () => target.alpha, a => target.alpha = a, Lerp, endValue, duration);

        public static Tween DOFade(this UnityEngine.UI.Image target, float endValue, float duration) =>
            Add(target, () => target.color.a, a =>
            {
                Color color = target.color;
                color.a = a;
                target.color = color;
            }, Lerp, endValue, duration);

        public static Tween DOColor(this UnityEngine.UI.Image target, Color endValue, float duration) =>
            Add(target, () => target.color, c => target.color = c, (a, b, t) => new Color(
                Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t)), endValue, duration);

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration) =>
            Add(target, () => target.localScale, s => target.localScale = s, (a, b, t) => a + (b - a) * t,
                endValue, duration);

        private static float Lerp(float a, float b, float t) => a + (b - a) * t;

        private static Tween Add<T>(UnityEngine.Object target, Func<T> get, Action<T> set, Func<T, T, float, T> lerp, T end, float duration) =>
            TweenUpdater.Add(new ValueTween<T>(target, get, set, lerp, end, duration));
    }
}

// Replacement for the DOTween tweening library (not its code): the calls the game makes. Tweens
// really interpolate, frame by frame, driven by the engine stand-in's loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, OutQuad, OutBounce }

    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public delegate void TweenCallback();

    public class Tween
    {
        internal Component target;
        internal Func<Vector3> get;
        internal Action<Vector3> set;
        internal Vector3 from, to;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutBounce:
                    const float n = 7.5625f, d = 2.75f;
                    if (t < 1 / d) return n * t * t;
                    if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
                    if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
                    t -= 2.625f / d;
                    return n * t * t + 0.984375f;
                default: return -t * (t - 2);
            }
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> running = new List<Tween>();

        /// <summary>
        /// Does nothing here and ignores every argument; DOTween's Init sets up the library with
        /// these options.
        /// </summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) { }

        internal static T Add<T>(T tween) where T : Tween
        {
            tween.from = tween.get();
            running.Add(tween);
            return tween;
        }

        internal static void Step(float deltaTime)
        {
            foreach (var t in running.ToArray())
            {
                if (t.target.gameObject == null || t.target.gameObject.destroyed) { running.Remove(t); continue; }
                t.elapsed += deltaTime;
                float k = t.duration <= 0 ? 1 : Math.Min(1, t.elapsed / t.duration);
                t.set(t.from + (t.to - t.from) * Tween.Evaluate(t.ease, k));
                if (k < 1) continue;
                running.Remove(t);
                t.onComplete?.Invoke();
            }
        }

        internal static void Clear() => running.Clear();
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Add(new Tweener { target = target, get = () => target.localScale, set = v => target.localScale = v, to = endValue, duration = duration });

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Add(new Tweener { target = target, get = () => target.position, set = v => target.position = v, to = endValue, duration = duration });

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) =>
            DOTween.Add(new Tweener
            {
                target = target,
                get = () => new Vector3(target.anchoredPosition.x, target.anchoredPosition.y, 0),
                set = v => target.anchoredPosition = new Vector2(v.x, v.y),
                to = new Vector3(endValue.x, endValue.y, 0),
                duration = duration
            });
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// amplitude and period are ignored here; in DOTween they shape the elastic eases.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}

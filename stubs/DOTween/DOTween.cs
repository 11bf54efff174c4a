// Stand-in for DOTween (DG.Tweening): move, rotate and shake tweens on a Transform, sequences,
// eases and completion callbacks. Tweens advance on scaled game time once a frame, end exactly on
// their end value, then call OnComplete; a tween whose target is destroyed is killed silently.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutSine,
        OutQuad,
        OutCubic,
        OutQuart,
        OutCirc,
        OutBounce,
    }

    public enum RotateMode
    {
        Fast,
    }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool begun, finished, killed;
        internal UnityEngine.Object target;

        internal virtual bool TargetGone => !(target is null) && target == null;
        internal abstract void Begin();
        internal abstract void Apply(float t, bool end);

        /// <summary>Moves the tween on by dt; true once it has ended.</summary>
        internal bool Advance(float dt)
        {
            if (!begun) { begun = true; Begin(); }
            elapsed += dt;
            bool end = duration <= 0 || elapsed >= duration - 1e-5f;
            Apply(end ? 1f : Eases.Evaluate(ease, elapsed / duration), end);
            if (!end) return false;
            finished = true;
            try { onComplete?.Invoke(); }
            catch (Exception e) { UnityEngine.Hosting.Engine.LogException(e); }
            return true;
        }
    }

    public sealed class Tweener : Tween
    {
        readonly Action begin;
        readonly Action<float, bool> apply;

        internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float, bool> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            DOTween.active.Add(this);
        }

        internal override void Begin() => begin();
        internal override void Apply(float t, bool end) => apply(t, end);
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();

        internal Sequence() { ease = Ease.Linear; DOTween.active.Add(this); }

        public Sequence Append(Tween t)
        {
            DOTween.active.Remove(t);
            items.Add(t);
            duration += t.duration;
            return this;
        }

        internal override void Begin() { }

        /// <summary>
        /// The sequence's own eased value t is not used, so SetEase on a Sequence has no effect
        /// here, whereas DOTween eases a sequence's whole timeline.
        /// </summary>
        internal override void Apply(float t, bool end)
        {
            float start = 0;
            foreach (Tween item in items)
            {
                if (elapsed < start) break;
                if (!item.finished && !item.TargetGone)
                    item.Advance(Math.Min(elapsed - start, item.duration) - item.elapsed);
                start += item.duration;
            }
        }
    }

    public static class DOTween
    {
        internal static List<Tween> active = new List<Tween>();

        public static Sequence Sequence() => new Sequence();

        /// <summary>Kills every tween, without completing them.</summary>
        public static void Clear(bool destroy = false)
        {
            // The destroy argument is ignored; in DOTween, true also destroys DOTween's own object
            // and resets its settings.
            foreach (Tween t in active) t.killed = true;
            active = new List<Tween>();
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in active.ToArray())
            {
                if (t.killed) continue;
                if (t.TargetGone || t.Advance(dt)) active.Remove(t);
            }
        }
    }

    static class Eases
    {
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2);
                case Ease.OutCubic: return 1 - MathF.Pow(1 - t, 3);
                case Ease.OutQuart: return 1 - MathF.Pow(1 - t, 4);
                case Ease.OutCirc: return MathF.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return new Tweener(target, duration, () => from = target.position,
                (t, end) => target.position = end ? endValue : Vector3.LerpUnclamped(from, endValue, t));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration) => MoveAxis(target, 0, endValue, duration);
        public static Tweener DOMoveY(this Transform target, float endValue, float duration) => MoveAxis(target, 1, endValue, duration);
        public static Tweener DOMoveZ(this Transform target, float endValue, float duration) => MoveAxis(target, 2, endValue, duration);

        static Tweener MoveAxis(Transform target, int axis, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = Axis(target.position, axis), (t, end) =>
            {
                Vector3 p = target.position;
                float v = end ? endValue : from + (endValue - from) * t;
                if (axis == 0) p.x = v; else if (axis == 1) p.y = v; else p.z = v;
                target.position = p;
            });
        }

        static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Quaternion from = default, to = Quaternion.Euler(endValue);
            return new Tweener(target, duration, () => from = target.rotation,
                (t, end) => target.rotation = end ? to : Quaternion.Slerp(from, to, t));
        }

        /// <summary>Shakes about the start position, vibrato times a second, and ends back on it.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato,
            float randomness, bool snapping, bool fadeOut)
        {
            Vector3 from = default;
            Tweener tw = null;
            // The randomness and snapping arguments are ignored: each frame takes a fully random
            // direction, and positions are never rounded to whole numbers as DOTween does with
            // snapping on.
            tw = new Tweener(target, duration, () => from = target.position, (t, end) =>
            {
                if (end) { target.position = from; return; }
                float fade = fadeOut ? 1 - tw.elapsed / duration : 1;
                float phase = MathF.Sin(tw.elapsed * vibrato * MathF.PI * 2);
                var dir = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
                target.position = from + dir.normalized * strength * fade * phase;
            });
            tw.ease = Ease.Linear;
            return tw;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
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

// Stand-in for DOTween (DG.Tweening): the calls the game makes: sequences of intervals, scale and
// anchor tweens, OnComplete, SetAutoKill, DOKill, PlayingTweens and Kill. Tweens advance once per
// frame through UnityEngine.Engine.FrameUpdate (hooked on first use), starting the frame after they
// are made; every tween is linear. A tween whose Unity target was destroyed is dropped silently, as
// DOTween's safe mode does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        public object target;
        internal TweenCallback onComplete;
        internal float duration, position;
        internal readonly int createdFrame = Time.frameCount;
        internal bool autoKill = true, active = true, started, completed;

        internal Tween()
        {
            DOTween.Add(this);
        }

        internal bool TargetGone => target is UnityEngine.Object o && o == null;

        /// <summary>Shows the state at fraction f (0 to 1) of the tween.</summary>
        internal virtual void Apply(float f)
        {
        }

        internal virtual void Startup()
        {
        }

        internal void Tick(float dt)
        {
            if (completed)
            {
                return;
            }
            if (!started)
            {
                started = true;
                this.Startup();
            }
            position = Math.Min(position + dt, duration);
            this.Complete(position >= duration);
            if (completed && autoKill)
            {
                this.Kill(false);
            }
        }

        private void Complete(bool end)
        {
            this.Apply(duration > 0f ? position / duration : 1f);
            if (end && !completed)
            {
                completed = true;
                try
                {
                    onComplete?.Invoke();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal void Kill(bool complete)
        {
            if (!active)
            {
                return;
            }
            if (complete && !completed)
            {
                position = duration;
                this.Complete(true);
            }
            active = false;
            DOTween.Remove(this);
        }
    }

    public abstract class Tweener : Tween
    {
    }

    internal sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly T end;
        T start;

        public ValueTweener(object target, Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = Math.Max(0f, duration);
            this.lerp = lerp;
        }

        internal override void Startup() => start = getter();

        internal override void Apply(float f)
        {
            if (!TargetGone)
            {
                setter(lerp(start, end, f));
            }
        }
    }

    /// <summary>A run of intervals: it completes when they have all passed.</summary>
    public sealed class Sequence : Tween
    {
        internal Sequence()
        {
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        internal static void Add(Tween t)
        {
            if (!hooked)
            {
                hooked = true;
                Engine.FrameUpdate += Update;
                Engine.Resetting += () => tweens.Clear();
            }
            tweens.Add(t);
        }

        internal static void Remove(Tween t) => tweens.Remove(t);

        static void Update(float dt, float unscaledDt)
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.createdFrame >= Time.frameCount)
                {
                    continue;
                }
                if (t.TargetGone)
                {
                    t.active = false;
                    tweens.Remove(t);
                    continue;
                }
                t.Tick(dt);
            }
        }

        public static Sequence Sequence() => new Sequence();

        /// <summary>The playing tweens, or null when there are none, as DOTween answers.</summary>
        public static List<Tween> PlayingTweens()
        {
            var list = tweens.FindAll(t => t.active && !t.completed);
            return list.Count == 0 ? null : list;
        }

        internal static int Kill(object target, bool complete)
        {
            var list = tweens.FindAll(t => target != null && Equals(t.target, target));
            list.ForEach(t => t.Kill(complete));
            return list.Count;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.duration += Math.Max(0f, interval);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) => t.Kill(complete);
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// Values here change linearly over the duration, while DOTween uses its default ease,
        /// OutQuad, unless another ease is set.
        /// </summary>
        static Tweener F(Component c, Func<float> g, Action<float> s, float end, float d) => new ValueTweener<float>(c, g, s, end, d, Mathf.LerpUnclamped);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
            => new ValueTweener<Vector3>(t, () => t.localScale, v => t.localScale = v, endValue, duration, Vector3.LerpUnclamped);

        public static Tweener DOScaleX(this Transform t, float endValue, float duration)
            => F(t, () => t.localScale.x, v => t.localScale = new Vector3(v, t.localScale.y, t.localScale.z), endValue, duration);

        public static Tweener DOScaleY(this Transform t, float endValue, float duration)
            => F(t, () => t.localScale.y, v => t.localScale = new Vector3(t.localScale.x, v, t.localScale.z), endValue, duration);

        /// <summary>
        /// The snapping argument is ignored here, while DOTween rounds the tweened position to
        /// whole numbers when it is true.
        /// </summary>
        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false)
            => new ValueTweener<Vector2>(t, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration, Vector2.LerpUnclamped);

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }
}

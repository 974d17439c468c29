// Stand-in for DOTween (DG.Tweening): tweens, sequences, their settings and the shortcut extensions
// the game uses. Tweens advance once per frame through UnityEngine.Engine.FrameUpdate (hooked on
// first use), starting the frame after they are made; easing is ignored (every tween is linear). A
// tween whose Unity target was destroyed is dropped silently, as DOTween's safe mode does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InBack, OutBack, InOutBack, InBounce, OutBounce }
    public enum LoopType { Restart, Yoyo, Incremental }

    public abstract class Tween
    {
        public object target;
        public object id;
        public TweenCallback onComplete, onKill;

        internal float duration, delay, position, waited;
        internal int loops = 1, createdFrame;
        internal LoopType loopType;
        internal bool autoKill = true, playing = true, active = true, started, completed, unscaled;
        internal Sequence parent;

        internal Tween()
        {
            createdFrame = Time.frameCount;
            DOTween.Add(this);
        }

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;
        internal bool TargetGone => target is UnityEngine.Object o && o == null;

        internal virtual void Startup()
        {
        }

        /// <summary>Shows the state at local time t of one loop; prev is where the last call left it.</summary>
        internal abstract void Apply(float t, float prev);

        internal virtual void Rewind()
        {
            position = 0f;
            completed = false;
        }

        /// <summary>Moves to a time in the whole (looped) timeline.</summary>
        internal void Goto(float p)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            p = Math.Min(p, FullDuration);
            float prev = position;
            position = p;
            bool end = p >= FullDuration;
            int loop = duration > 0f ? (end ? loops - 1 : (int)(p / duration)) : 0;
            int prevLoop = duration > 0f ? Math.Min((int)(prev / duration), loop) : 0;
            if (loop > prevLoop)
            {
                Apply(Local(prevLoop, duration), Local(prevLoop, prev - prevLoop * duration));
                Rewind();
                position = p;
                prev = loop * duration;
            }
            Apply(Local(loop, end ? duration : p - loop * duration), Local(loop, prev - loop * duration));
            if (end && !completed)
            {
                completed = true;
                Fire(onComplete);
            }
        }

        float Local(int loop, float t) => loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - t : t;

        internal static void Fire(TweenCallback cb)
        {
            try
            {
                cb?.Invoke();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }

        internal void Tick(float dt)
        {
            if (!playing || completed)
            {
                return;
            }
            if (waited < delay)
            {
                waited += dt;
                if (waited < delay)
                {
                    return;
                }
                dt = waited - delay;
            }
            Goto(position + dt);
            if (completed && autoKill)
            {
                Kill(false);
            }
        }

        internal virtual void Kill(bool complete)
        {
            if (!active)
            {
                return;
            }
            if (complete && !completed)
            {
                Goto(FullDuration);
            }
            active = playing = false;
            DOTween.Remove(this);
            Fire(onKill);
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

        internal override void Apply(float t, float prev)
        {
            if (!TargetGone)
            {
                setter(lerp(start, end, duration > 0f ? t / duration : 1f));
            }
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween, TweenCallback cb)> items = new List<(float, Tween, TweenCallback)>();
        float lastStart;

        internal Sequence()
        {
        }

        internal void Insert(float at, Tween t, TweenCallback cb)
        {
            if (t != null)
            {
                if (t.parent != null)
                {
                    return;
                }
                DOTween.Remove(t);
                t.parent = this;
            }
            items.Add((at, t, cb));
            lastStart = at;
            duration = Math.Max(duration, at + (t == null ? 0f : t.delay + t.FullDuration));
        }

        internal override void Apply(float t, float prev)
        {
            foreach (var (at, tween, cb) in items.ToArray())
            {
                if (tween == null)
                {
                    if (at <= t && (at > prev || (at == 0f && prev == 0f)))
                    {
                        Fire(cb);
                    }
                }
                else if (tween.active && t >= at + tween.delay && !tween.completed)
                {
                    tween.Goto(t - at - tween.delay);
                }
            }
        }

        internal override void Rewind()
        {
            base.Rewind();
            foreach (var item in items)
            {
                item.tween?.Rewind();
            }
        }

        internal override void Kill(bool complete)
        {
            base.Kill(complete);
            foreach (var item in items)
            {
                if (item.tween != null)
                {
                    item.tween.active = false;
                }
            }
        }

        internal float End => duration;
        internal float LastStart => lastStart;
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
                t.Tick(t.unscaled ? unscaledDt : dt);
            }
        }

        public static Sequence Sequence() => new Sequence();

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
            => new ValueTweener<float>(null, getter, setter, endValue, duration, Mathf.LerpUnclamped);

        /// <summary>The playing tweens, or null when there are none, as DOTween answers.</summary>
        public static List<Tween> PlayingTweens()
        {
            var list = tweens.FindAll(t => t.active && t.playing && !t.completed);
            return list.Count == 0 ? null : list;
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            var list = tweens.FindAll(t => targetOrId != null && (Equals(t.target, targetOrId) || Equals(t.id, targetOrId)));
            list.ForEach(t => t.Kill(complete));
            return list.Count;
        }

        public static int KillAll(bool complete = false)
        {
            var list = tweens.ToArray();
            Array.ForEach(list, t => t.Kill(complete));
            return list.Length;
        }

        public static bool IsTweening(object targetOrId) => tweens.Exists(t => t.active && !t.completed && Equals(t.target, targetOrId));
    }

    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.unscaled = isIndependentUpdate;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onKill = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Insert(s.End, t, null);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            s.Insert(s.LastStart, t, null);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.duration += Math.Max(0f, interval);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.Insert(s.End, null, callback);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) => t.Kill(complete);
        public static void Complete(this Tween t) => t.Kill(true);

        public static T Play<T>(this T t) where T : Tween
        {
            t.playing = true;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.playing = false;
            return t;
        }

        public static bool IsActive(this Tween t) => t != null && t.active;
        public static bool IsPlaying(this Tween t) => t.active && t.playing && !t.completed;
        public static bool IsComplete(this Tween t) => t.completed;
        public static float Duration(this Tween t) => t.FullDuration;
    }

    public static class ShortcutExtensions
    {
        static Tweener V3(Component c, Func<Vector3> g, Action<Vector3> s, Vector3 end, float d) => new ValueTweener<Vector3>(c, g, s, end, d, Vector3.LerpUnclamped);
        static Tweener V2(Component c, Func<Vector2> g, Action<Vector2> s, Vector2 end, float d) => new ValueTweener<Vector2>(c, g, s, end, d, Vector2.LerpUnclamped);
        static Tweener F(Component c, Func<float> g, Action<float> s, float end, float d) => new ValueTweener<float>(c, g, s, end, d, Mathf.LerpUnclamped);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) => V3(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        public static Tweener DOScale(this Transform t, float endValue, float duration) => DOScale(t, Vector3.one * endValue, duration);

        public static Tweener DOScaleX(this Transform t, float endValue, float duration)
            => F(t, () => t.localScale.x, v => t.localScale = new Vector3(v, t.localScale.y, t.localScale.z), endValue, duration);

        public static Tweener DOScaleY(this Transform t, float endValue, float duration)
            => F(t, () => t.localScale.y, v => t.localScale = new Vector3(t.localScale.x, v, t.localScale.z), endValue, duration);

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) => V3(t, () => t.position, v => t.position = v, endValue, duration);
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) => V3(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);

        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
            => F(t, () => t.position.x, v => t.position = new Vector3(v, t.position.y, t.position.z), endValue, duration);

        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
            => F(t, () => t.position.y, v => t.position = new Vector3(t.position.x, v, t.position.z), endValue, duration);

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
            => F(t, () => t.localPosition.y, v => t.localPosition = new Vector3(t.localPosition.x, v, t.localPosition.z), endValue, duration);

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false) => V2(t, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration);

        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration, bool snapping = false)
            => F(t, () => t.anchoredPosition.y, v => t.anchoredPosition = new Vector2(t.anchoredPosition.x, v), endValue, duration);

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }
}

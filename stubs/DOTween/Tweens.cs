// Stand-in for DOTween (not the real library): tweens move values over their duration on the frame loop.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear = 1,
        OutQuad = 6,
        OutBack = 27,
        InOutElastic = 25,
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
    }

    /// <summary>A running tween: starts on its first update, lands exactly on its end, then calls OnComplete and is killed.</summary>
    public abstract class Tween
    {
        internal float duration;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal float amplitude = 1.70158f;
        internal float period;
        internal TweenCallback onComplete;
        internal UnityEngine.Object target;
        internal Action begin;
        internal Action<float> apply;
        internal bool started;
        internal bool killed;
        internal int born;

        /// <summary>
        /// IsPlaying is the same as IsActive in this stub because its tweens cannot be paused,
        /// unlike DOTween, where a paused tween is active but not playing.
        /// </summary>
        public bool IsActive() => !killed;

        public bool IsPlaying() => !killed;

        public void Complete()
        {
            if (killed)
            {
                return;
            }
            elapsed = duration;
            Update(0);
        }

        internal void Update(float InDelta)
        {
            if (target is object && target == null)
            {
                killed = true;
                return;
            }
            if (!started)
            {
                started = true;
                begin?.Invoke();
            }
            elapsed += InDelta;
            bool end = elapsed >= duration;
            apply(end ? 1f : Eased(elapsed / duration));
            if (end)
            {
                killed = true;
                onComplete?.Invoke();
            }
        }

        private float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutBack:
                    t -= 1;
                    return t * t * ((amplitude + 1) * t + amplitude) + 1;
                case Ease.InOutElastic:
                    {
                        float p = period > 0 ? period : 0.45f;
                        float a = Math.Max(amplitude, 1);
                        double s = p / (2 * Math.PI) * Math.Asin(1 / a);
                        t = t * 2 - 1;
                        double k = Math.Sin((t - s) * 2 * Math.PI / p) * a;
                        return (float)(t < 0 ? -0.5 * Math.Pow(2, 10 * t) * k : Math.Pow(2, -10 * t) * k * 0.5 + 1);
                    }
                default:
                    return -t * (t - 2);
            }
        }
    }

    public class Tweener : Tween
    {
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static int frame;

        internal static Tweener Add(UnityEngine.Object InTarget, float InDuration, Action InBegin, Action<float> InApply)
        {
            var t = new Tweener { target = InTarget, duration = InDuration, begin = InBegin, apply = InApply, born = frame };
            tweens.Add(t);
            return t;
        }

        /// <summary>Advances tweens made before this frame.</summary>
        internal static void Step(float InDelta)
        {
            frame++;
            foreach (var t in tweens.ToArray())
            {
                if (!t.killed && t.born < frame)
                {
                    EngineHost.Call(() => t.Update(InDelta));
                }
            }
            tweens.RemoveAll(t => t.killed);
        }

        internal static void Clear() => tweens.Clear();

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return Add(null, duration, null, t => setter(t == 1f ? endValue : startValue + (endValue - startValue) * t));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            t.ease = ease;
            t.amplitude = amplitude;
            t.period = period;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        private static Tweener Move(Transform InTrans, float InDuration, Func<Vector3> InGet, Action<Vector3> InSet, Func<Vector3, Vector3> InEnd)
        {
            Vector3 from = default;
            Vector3 to = default;
            return DOTween.Add(InTrans, InDuration, () =>
            {
                from = InGet();
                to = InEnd(from);
            }, t => InSet(Vector3.To(from, to, t)));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) => Move(target, duration, () => target.localScale, v => target.localScale = v, v => endValue);

        public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        /// <summary>
        /// snapping is ignored by these moves, unlike DOTween, which rounds the tweened values to
        /// whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) => Move(target, duration, () => target.position, v => target.position = v, v => endValue);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) => Move(target, duration, () => target.localPosition, v => target.localPosition = v, v => endValue);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) => Move(target, duration, () => target.localPosition, v => target.localPosition = new Vector3(v.x, target.localPosition.y, target.localPosition.z), v => new Vector3(endValue, v.y, v.z));

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) => Move(target, duration, () => target.localPosition, v => target.localPosition = new Vector3(target.localPosition.x, v.y, target.localPosition.z), v => new Vector3(v.x, endValue, v.z));

        /// <summary>Turns the local Euler angles to endValue; both modes go the literal way.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => Move(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, v => endValue);

        /// <summary>Moves to endValue while hopping numJumps times jumpPower high.</summary>
        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            // Builds one Tweener whose hop is the absolute sine, so each of numJumps hops peaks at
            // jumpPower halfway through it (numJumps 2, t 0.25 gives the full jumpPower); DOTween
            // returns a Sequence here instead.
            Vector3 from = default;
            return DOTween.Add(target, duration, () => from = target.localPosition, t => target.localPosition = Vector3.To(from, endValue, t) + new Vector3(0, t == 1f ? 0 : jumpPower * (float)Math.Abs(Math.Sin(Math.PI * numJumps * t))));
        }

        /// <summary>Swings the position around its start, vibrato times a second; back on the start at the end.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return Shake(target, duration, strength, vibrato, fadeOut, () => target.localPosition, v => target.localPosition = v);
        }

        /// <summary>Swings the local Euler angles around their start; back on the start at the end.</summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return Shake(target, duration, strength, vibrato, fadeOut, () => target.localEulerAngles, v => target.localEulerAngles = v);
        }

        /// <summary>
        /// randomness and snapping are ignored: the offset is strength times a sine of elapsed
        /// seconds, scaled by 1 - t when fadeOut is set, instead of DOTween's random shake
        /// directions; vibrato 10, elapsed 0.025 s and t 0.5 give strength times 1 times 0.5.
        /// </summary>
        private static Tweener Shake(Transform InTrans, float InDuration, Vector3 InStrength, int InVibrato, bool InFadeOut, Func<Vector3> InGet, Action<Vector3> InSet)
        {
            Vector3 from = default;
            Tweener tween = null;
            tween = DOTween.Add(InTrans, InDuration, () => from = InGet(), t =>
            {
                float k = t == 1f ? 0 : (float)Math.Sin(2 * Math.PI * InVibrato * tween.elapsed) * (InFadeOut ? 1 - t : 1);
                InSet(from + InStrength * k);
            });
            tween.ease = Ease.Linear;
            return tween;
        }
    }
}

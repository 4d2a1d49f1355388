// Stand-in for DOTween (DG.Tweening: DOTween.To and the DOLocalMoveX / DOScaleY / DOColor
// shortcuts), written for this project. Tweens move linearly in frame time, one step per frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public class Tween
    {
        internal Object target;
        internal float duration;
        internal int steps;
        internal Action<float> apply;
    }

    public class Tweener : Tween
    {
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            To(null, getter, setter, endValue, duration);

        /// <summary>A float tween of the target (it stops when the target is destroyed).</summary>
        internal static Tweener To(Object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = getter();
            return TweenRunner.Add(target, duration, t => setter(Lerp(start, endValue, t)));
        }

        internal static float Lerp(float a, float b, float t) => t >= 1f ? b : a + (b - a) * t;
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.localPosition.x,
                x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue, duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.localScale.y,
                y => target.localScale = new Vector3(target.localScale.x, y, target.localScale.z), endValue, duration);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color start = target.color;
            return TweenRunner.Add(target, duration, t => target.color = new Color(
                DOTween.Lerp(start.r, endValue.r, t), DOTween.Lerp(start.g, endValue.g, t),
                DOTween.Lerp(start.b, endValue.b, t), DOTween.Lerp(start.a, endValue.a, t)));
        }
    }

    internal static class TweenRunner
    {
        static readonly List<Tween> running = new List<Tween>();

        internal static bool Any => running.Count > 0;

        internal static Tweener Add(Object target, float duration, Action<float> apply)
        {
            var tween = new Tweener { target = target, duration = duration, apply = apply };
            running.Add(tween);
            return tween;
        }

        /// <summary>One step per frame; the last step sets the exact end value; a tween whose target was destroyed stops.</summary>
        internal static void Tick()
        {
            foreach (Tween tween in running.ToArray())
            {
                if (!ReferenceEquals(tween.target, null) && tween.target == null)
                {
                    running.Remove(tween);
                    continue;
                }
                tween.steps++;
                double elapsed = tween.steps * Time.Step;
                float t = tween.duration <= 0 || elapsed >= tween.duration - 1e-6 ? 1f : (float)(elapsed / tween.duration);
                try
                {
                    tween.apply(t);
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                    t = 1f;
                }
                if (t >= 1f) running.Remove(tween);
            }
        }

        internal static void Clear() => running.Clear();
    }
}

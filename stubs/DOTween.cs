// Plain stand-in for the DOTween package (DG.Tweening), written for this game: linear tweens that
// run from their start value to the end over their duration in game time, one step a frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only Linear exists in this stub, unlike DOTween, whose Ease offers many curves.
    /// </summary>
    public enum Ease { Linear }

    public class Tween
    {
        internal float duration, elapsed;
        internal Action<float> apply;
        internal bool complete;

        /// <summary>
        /// The ease is ignored and the tween returned unchanged, so every tween here runs linearly.
        /// DOTween itself shapes the progress by the chosen ease.
        /// </summary>
        public Tween SetEase(Ease ease) => this;

        public YieldInstruction WaitForCompletion() => new Completion { tween = this };

        private class Completion : YieldInstruction
        {
            internal Tween tween;
            internal override bool keepWaiting => !tween.complete;
        }
    }

    internal static class Tweens
    {
        private static readonly List<Tween> _running = new List<Tween>();

        internal static Tween Start(float duration, Action<float> apply)
        {
            var tween = new Tween { duration = duration, apply = apply };
            _running.Add(tween);
            return tween;
        }

        internal static void Update()
        {
            foreach (var tween in _running.ToArray())
            {
                tween.elapsed += Time.deltaTime;
                float t = tween.duration <= 0 ? 1 : Math.Min(1, tween.elapsed / tween.duration);
                tween.apply(t);
                if (t >= 1)
                {
                    tween.complete = true;
                    _running.Remove(tween);
                }
            }
        }

        internal static void Clear() => _running.Clear();

        internal static float Lerp(float a, float b, float t) => a + (b - a) * t;
    }

    public static class ShortcutExtensions
    {
        public static Tween DOFade(this UnityEngine.UI.Graphic target, float endValue, float duration)
        {
            float start = target.color.a;
            return Tweens.Start(duration, t =>
            {
                var color = target.color;
                color.a = Tweens.Lerp(start, endValue, t);
                target.color = color;
            });
        }

        public static Tween DOOrthoSize(this Camera target, float endValue, float duration)
        {
            float start = target.orthographicSize;
            return Tweens.Start(duration, t => target.orthographicSize = Tweens.Lerp(start, endValue, t));
        }

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            var start = target.localPosition;
            return Tweens.Start(duration, t => target.localPosition = start + (endValue - start) * t);
        }

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float start = target.localPosition.y;
            return Tweens.Start(duration, t =>
            {
                var position = target.localPosition;
                position.y = Tweens.Lerp(start, endValue, t);
                target.localPosition = position;
            });
        }
    }
}

/*
 * Stand-in for DOTween (DG.Tweening): the scale and move tweens that the game starts, eased linearly
 * and advanced by the stand-in player's frames, with yoyo loops and a callback at the end. A tween
 * ends without its callback when its object is destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum LoopType
    {
        Yoyo
    }

    public class Tweener
    {
        internal static readonly List<Tweener> running = new List<Tweener>();
        readonly Transform target;
        readonly Vector3 from, to;
        readonly float duration;
        readonly Action<Transform, Vector3> apply;
        int loops = 1;
        bool yoyo;
        float elapsed;
        Action onComplete;

        internal Tweener(Transform target, Vector3 from, Vector3 to, float duration, Action<Transform, Vector3> apply)
        {
            this.target = target;
            this.from = from;
            this.to = to;
            this.duration = duration;
            this.apply = apply;
            running.Add(this);
        }

        public Tweener SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            yoyo = loopType == LoopType.Yoyo;
            return this;
        }

        public Tweener OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        // With yoyo, odd loops run back from the end value to the start.
        internal static void StepAll(float deltaTime)
        {
            foreach (Tweener t in running.ToArray())
            {
                if (t.target == null)
                {
                    running.Remove(t);
                    continue;
                }
                t.elapsed += deltaTime;
                float total = t.duration * t.loops;
                float e = Math.Min(t.elapsed, total);
                int loop = t.duration > 0 ? Math.Min((int)(e / t.duration), t.loops - 1) : t.loops - 1;
                float f = t.duration > 0 ? (e - loop * t.duration) / t.duration : 1;
                if (t.yoyo && loop % 2 == 1)
                {
                    f = 1 - f;
                }
                t.apply(t.target, t.from + (t.to - t.from) * f);
                if (t.elapsed >= total)
                {
                    running.Remove(t);
                    t.onComplete?.Invoke();
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, target.localScale, new Vector3(endValue, endValue, endValue), duration, (t, v) => t.localScale = v);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, target.position, endValue, duration, (t, v) => t.position = v);
        }
    }
}

// Stand-in for DOTween (DG.Tweening): linear position tweens on transforms, advanced by Host's frame loop on scaled time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear }

    public class Tween
    {
        internal static readonly List<Tween> All = new List<Tween>();
        internal Transform Target;
        internal Vector3 From, To;
        internal bool X, Y, Paused;
        internal float Duration, Elapsed;
        Action _complete;

        /// <summary>
        /// The ease is ignored and every tween moves linearly, unlike DOTween, which applies the
        /// chosen ease.
        /// </summary>
        public Tween SetEase(Ease ease) => this;
        public Tween OnComplete(Action action) { _complete = action; return this; }

        internal static void UpdateAll()
        {
            foreach (var t in All.ToList())
            {
                if (t.Paused || !All.Contains(t)) continue;
                t.Elapsed += Time.deltaTime;
                float k = Math.Min(1, t.Elapsed / t.Duration);
                var p = t.Target.position;
                if (t.X) p.x = t.From.x + (t.To.x - t.From.x) * k;
                if (t.Y) p.y = t.From.y + (t.To.y - t.From.y) * k;
                t.Target.position = p;
                if (k < 1) continue;
                All.Remove(t);
                try { t._complete?.Invoke(); }
                catch (Exception e) { Host.Fail(e); }
            }
        }
    }

    public static class ShortcutExtensions
    {
        static Tween Start(Transform target, Vector3 to, bool x, bool y, float duration)
        {
            var t = new Tween { Target = target, From = target.position, To = to, X = x, Y = y, Duration = duration };
            Tween.All.Add(t);
            return t;
        }

        public static Tween DOMove(this Transform target, Vector3 to, float duration) => Start(target, to, true, true, duration);
        public static Tween DOMoveX(this Transform target, float to, float duration) => Start(target, new Vector3(to, 0), true, false, duration);
        public static Tween DOMoveY(this Transform target, float to, float duration) => Start(target, new Vector3(0, to), false, true, duration);
        public static void DOKill(this Transform target) => Tween.All.RemoveAll(t => t.Target == target);
        public static void DOPause(this Transform target) { foreach (var t in Tween.All) if (t.Target == target) t.Paused = true; }
        public static void DOPlay(this Transform target) { foreach (var t in Tween.All) if (t.Target == target) t.Paused = false; }
    }
}

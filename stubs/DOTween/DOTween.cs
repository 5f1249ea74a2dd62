// Stand-in for DOTween (DG.Tweening): tweens advanced by the engine frame loop, with the shortcuts and options the game uses.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only these six eases exist in this stub; DOTween's Ease enum has many more, such as InQuad,
    /// OutCubic and the Elastic eases, and Evaluate gives back t unchanged for any ease it has no
    /// case for.
    /// </summary>
    public enum Ease { Linear, OutQuad, InBack, OutBack, InOutBack, OutBounce }
    public enum LoopType { Restart, Yoyo }
    public enum PathType { Linear, CatmullRom }
    /// <summary>
    /// Ignore is the only mode here; DOTween also has Full3D, TopDown2D and Sidescroller2D, which
    /// shape how SetLookAt turns the target along a path.
    /// </summary>
    public enum PathMode { Ignore }
    public enum RotateMode { Fast, FastBeyond360 }

    /// <summary>A running animation. Values are taken at its start (after the delay) and set every frame.</summary>
    public abstract class Tween
    {
        internal Object target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled, speedBased, started;
        internal bool active = true;
        internal TweenCallback onComplete;
        // Startup takes the start values and returns the length (used when the duration is a speed).
        internal Func<float> startup;
        internal Action<float> apply;

        public bool IsActive() { return active; }

        internal void Update(float dt)
        {
            if (delay > 0)
            {
                delay -= dt;
                if (delay > 0) return;
                dt = -delay;
                delay = 0;
            }
            if (!started)
            {
                started = true;
                float length = startup();
                if (speedBased) duration = duration > 0 ? length / duration : 0;
            }
            elapsed += dt;
            if (loops < 0 && duration > 0 && elapsed >= duration * 2) elapsed %= duration * 2;
            if (loops >= 0 && (duration <= 0 || elapsed >= duration * loops))
            {
                int last = Math.Max(loops, 1) - 1;
                Apply(last, 1f);
                active = false;
                if (onComplete != null) onComplete();
                return;
            }
            if (duration <= 0) { Apply(0, 1f); return; }
            int loop = (int)(elapsed / duration);
            Apply(loop, elapsed / duration - loop);
        }

        void Apply(int loop, float position)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1) position = 1f - position;
            apply(Eases.Evaluate(ease, position));
        }
    }

    public class Tweener : Tween
    {
        internal Vector3[] pathPoints;   // the sampled path of DOPath, for SetLookAt
        internal float lookAhead = -1;
    }

    /// <summary>
    /// A Sequence here is just one tween, the one DOJump returns; DOTween's Sequence can also hold
    /// other tweens and callbacks through Append, Join, Insert and the like, which this stub does
    /// not have.
    /// </summary>
    public class Sequence : Tween { }

    /// <summary>Ease functions of time fraction t (0..1), as in Robert Penner's equations.</summary>
    static class Eases
    {
        const float Overshoot = 1.70158f;

        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InBack: return t * t * ((Overshoot + 1f) * t - Overshoot);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((Overshoot + 1f) * t + Overshoot) + 1f;
                case Ease.InOutBack:
                    {
                        float s = Overshoot * 1.525f;
                        t *= 2f;
                        if (t < 1f) return 0.5f * (t * t * ((s + 1f) * t - s));
                        t -= 2f;
                        return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
                    }
                case Ease.OutBounce:
                    if (t < 1f / 2.75f) return 7.5625f * t * t;
                    if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
            }
            return t;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            Engine.LateStep += Step;
            Engine.Cleared += () => KillAll();
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            tweens.Add(tween);
            return tween;
        }

        /// <summary>Kills every tween, completing them first if asked; returns how many were killed.</summary>
        public static int KillAll(bool complete = false)
        {
            Tween[] all = tweens.ToArray();
            tweens.Clear();
            foreach (Tween t in all)
                if (t.active) t.Kill(complete);
            return all.Length;
        }

        static void Step(float scaled, float unscaled)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (t.target == null)
                {
                    // The target was destroyed: DOTween kills such a tween safely.
                    t.active = false;
                    continue;
                }
                try
                {
                    t.Update(t.unscaled ? unscaled : scaled);
                }
                catch (Exception e)
                {
                    t.active = false;
                    Engine.Report(e);
                }
            }
            tweens.RemoveAll(t => !t.active);
        }

        // --- builders used by the shortcuts ---

        internal static Tweener Float(Object target, Func<float> get, Action<float> set, float end, float duration)
        {
            Tweener t = new Tweener { target = target, duration = duration };
            float start = 0;
            t.startup = () => { start = get(); return Math.Abs(end - start); };
            t.apply = f => set(start + (end - start) * f);
            return Add(t);
        }

        internal static Tweener Vector(Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            Tweener t = new Tweener { target = target, duration = duration };
            Vector3 start = Vector3.zero;
            t.startup = () => { start = get(); return (end - start).magnitude; };
            t.apply = f => set(start + (end - start) * f);
            return Add(t);
        }
    }

    /// <summary>The Set*/On* chain options and Kill.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        /// <summary>
        /// This also makes the Sequence from DOJump speed based, so its duration becomes distance
        /// divided by speed; DOTween ignores SetSpeedBased on a Sequence.
        /// </summary>
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween { t.speedBased = isSpeedBased; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        /// <summary>Number of cycles (-1 infinite); Yoyo plays every second cycle backwards.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops < 0 ? -1 : Math.Max(loops, 1);
            t.loopType = loopType;
            return t;
        }

        /// <summary>On a path tween, turns the target toward the point lookAhead (fraction of the path) further on.</summary>
        public static Tweener SetLookAt(this Tweener t, float lookAhead)
        {
            t.lookAhead = lookAhead;
            return t;
        }

        /// <summary>Stops the tween where it is, or sets its end value and calls OnComplete first. A null tween is ignored.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active) return;
            t.active = false;
            if (!complete) return;
            if (!t.started)
            {
                t.started = true;
                t.startup();
            }
            bool backAtStart = t.loopType == LoopType.Yoyo && t.loops > 0 && t.loops % 2 == 0;
            t.apply(backAtStart ? 0f : 1f);
            if (t.onComplete != null) t.onComplete();
        }
    }

    /// <summary>The Transform shortcuts (DOMove*, DOScale, DORotate, DOJump, DOPath, DOShakePosition).</summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Float(target, () => target.position.x,
                x => { Vector3 p = target.position; p.x = Snap(x, snapping); target.position = p; }, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Float(target, () => target.position.y,
                y => { Vector3 p = target.position; p.y = Snap(y, snapping); target.position = p; }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Float(target, () => target.localPosition.y,
                y => { Vector3 p = target.localPosition; p.y = Snap(y, snapping); target.localPosition = p; }, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Fast takes the shortest way to each angle; FastBeyond360 turns the whole way to the given angles.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Tweener t = new Tweener { target = target, duration = duration };
            Vector3 start = Vector3.zero, change = Vector3.zero;
            t.startup = () =>
            {
                start = target.eulerAngles;
                change = endValue - start;
                if (mode == RotateMode.Fast)
                    change = new Vector3(Mathf.DeltaAngle(start.x, endValue.x), Mathf.DeltaAngle(start.y, endValue.y),
                        Mathf.DeltaAngle(start.z, endValue.z));
                return change.magnitude;
            };
            t.apply = f => target.eulerAngles = start + change * f;
            return DOTween.Add(t);
        }

        /// <summary>Moves to endValue while hopping numJumps times jumpPower high (a parabola per hop).</summary>
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            if (numJumps < 1) numJumps = 1;
            Sequence s = new Sequence { target = target, duration = duration, ease = Ease.Linear };
            Vector3 start = Vector3.zero;
            s.startup = () => { start = target.position; return (endValue - start).magnitude; };
            s.apply = f =>
            {
                Vector3 p = start + (endValue - start) * f;
                float hop = f * numJumps - Mathf.Floor(f * numJumps);
                if (f >= 1f) hop = 0;
                p.y += jumpPower * 4f * hop * (1f - hop);
                target.position = snapping ? new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z)) : p;
            };
            return DOTween.Add(s);
        }

        /// <summary>
        /// Moves from the current position through the path points at even speed. CatmullRom curves are sampled with
        /// `resolution` points per segment (end segments repeat their end point as the outer control point).
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Ignore, int resolution = 10)
        {
            // The pathMode argument is ignored here, and SetLookAt always turns the target freely
            // in 3D toward the point ahead; in DOTween the path mode decides how that look-at
            // rotation is limited.
            Tweener t = new Tweener { target = target, duration = duration };
            Vector3[] given = (Vector3[])path.Clone();
            float[] lengths = null;
            t.startup = () =>
            {
                List<Vector3> points = new List<Vector3> { target.position };
                points.AddRange(given);
                t.pathPoints = pathType == PathType.CatmullRom ? SampleCatmullRom(points, Math.Max(resolution, 1)) : points.ToArray();
                lengths = new float[t.pathPoints.Length];
                for (int i = 1; i < lengths.Length; i++)
                    lengths[i] = lengths[i - 1] + (t.pathPoints[i] - t.pathPoints[i - 1]).magnitude;
                return lengths[lengths.Length - 1];
            };
            t.apply = f =>
            {
                target.position = PointAt(t.pathPoints, lengths, f);
                if (t.lookAhead >= 0)
                {
                    Vector3 dir = PointAt(t.pathPoints, lengths, Math.Min(f + Math.Max(t.lookAhead, 0.0001f), 1f)) - target.position;
                    if (dir.sqrMagnitude > 1e-8f) target.rotation = Quaternion.LookRotation(dir);
                }
            };
            return DOTween.Add(t);
        }

        /// <summary>Shakes around the start position (vibrato shakes per second, fading if fadeOut), then returns to it.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            Tweener t = new Tweener { target = target, duration = duration };
            Vector3[] path = null;   // start, the shake points, start
            t.startup = () =>
            {
                Vector3 start = target.localPosition;
                int shakes = Math.Max(2, (int)(vibrato * duration));
                path = new Vector3[shakes + 2];
                path[0] = path[shakes + 1] = start;
                float angle = UnityEngine.Random.Range(0f, 360f);
                for (int i = 1; i <= shakes; i++)
                {
                    float size = fadeOut ? strength * (shakes + 1 - i) / shakes : strength;
                    float rad = angle * Mathf.Deg2Rad;
                    path[i] = start + new Vector3(Mathf.Cos(rad), Mathf.Sin(rad), 0) * size;
                    angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
                }
                return 0;
            };
            t.apply = f =>
            {
                float pos = Mathf.Clamp01(f) * (path.Length - 1);
                int i = Math.Min((int)pos, path.Length - 2);
                Vector3 p = Vector3.Lerp(path[i], path[i + 1], pos - i);
                target.localPosition = snapping ? new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z)) : p;
            };
            return DOTween.Add(t);
        }

        static float Snap(float v, bool snapping)
        {
            return snapping ? Mathf.Round(v) : v;
        }

        static Vector3[] SampleCatmullRom(List<Vector3> p, int resolution)
        {
            List<Vector3> result = new List<Vector3> { p[0] };
            for (int i = 0; i < p.Count - 1; i++)
            {
                Vector3 p0 = p[Math.Max(i - 1, 0)], p1 = p[i], p2 = p[i + 1], p3 = p[Math.Min(i + 2, p.Count - 1)];
                for (int k = 1; k <= resolution; k++)
                {
                    float u = (float)k / resolution, u2 = u * u, u3 = u2 * u;
                    result.Add(0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2
                        + (3f * p1 - p0 - 3f * p2 + p3) * u3));
                }
            }
            return result.ToArray();
        }

        static Vector3 PointAt(Vector3[] points, float[] lengths, float f)
        {
            float total = lengths[lengths.Length - 1];
            if (total <= 0) return points[points.Length - 1];
            float d = f * total;
            for (int i = 1; i < points.Length; i++)
            {
                if (d <= lengths[i] || i == points.Length - 1)
                {
                    float seg = lengths[i] - lengths[i - 1];
                    float u = seg > 0 ? (d - lengths[i - 1]) / seg : 1f;
                    return points[i - 1] + (points[i] - points[i - 1]) * u;
                }
            }
            return points[points.Length - 1];
        }
    }

    /// <summary>DOTween's 2D Toolkit module: the tk2d shortcuts the game uses.</summary>
    public static class ShortcutExtensionsTk2d
    {
        public static Tweener DOScale(this tk2dTextMesh target, Vector3 endValue, float duration)
        {
            return DOTween.Vector(target, () => target.scale, v => target.scale = v, endValue, duration);
        }
    }
}

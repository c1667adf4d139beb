// Stand-in for DOTween (DG.Tweening): a tween engine run by the engine's frames, with the moves,
// scale and shake the game calls, eases, delay, unscaled updates, callbacks, sequences, and
// kill, pause and play.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { OutQuad, Linear, InSine, InOutSine }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, elapsed, delayElapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool isIndependentUpdate, autoKill = true, isPlaying = true, started, completed, killed, isSequenced;
        internal TweenCallback onStart, onComplete;

        internal abstract void Startup();
        internal abstract void Apply(float t);
        internal virtual bool TouchesTarget(object t) { return ReferenceEquals(target, t); }

        internal bool TargetGone { get { return target is UnityEngine.Object o && o == null; } }

        /// <summary>Moves the tween on by dt seconds, after its delay.</summary>
        internal virtual void Advance(float dt)
        {
            if (TargetGone) { killed = true; return; }
            if (completed) return;
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
            }
            if (!started) Begin();
            elapsed += dt;
            float p = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
            Apply(Eased(p));
            if (p >= 1f) Finish();
        }

        internal void Begin()
        {
            started = true;
            Startup();
            Fire(onStart);
        }

        internal void Finish()
        {
            completed = true;
            if (autoKill && !isSequenced) killed = true;
            Fire(onComplete);
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception ex) { Engine.LogException(ex); }
        }

        internal virtual float Eased(float p)
        {
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.InSine: return 1f - (float)Math.Cos(p * Math.PI / 2);
                case Ease.InOutSine: return -((float)Math.Cos(Math.PI * p) - 1f) / 2f;
                default: return 1f - (1f - p) * (1f - p);
            }
        }
    }

    /// <summary>Tweens a Vector3 property of a Transform from its value at startup.</summary>
    public class Tweener : Tween
    {
        private readonly Func<Vector3> getter;
        private readonly Action<Vector3> setter;
        private readonly Func<Vector3, Vector3> endFrom;
        private readonly float shake;
        private static readonly System.Random random = new System.Random();
        private Vector3 from, to;

        internal Tweener(Transform target, Func<Vector3> getter, Action<Vector3> setter, Func<Vector3, Vector3> endFrom, float duration, float shake = 0f)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endFrom = endFrom;
            this.duration = duration;
            this.shake = shake;
            DOTween.tweens.Add(this);
        }

        internal override void Startup()
        {
            from = getter();
            to = endFrom(from);
        }

        internal override void Apply(float t)
        {
            if (TargetGone) return;
            if (shake > 0f)
            {
                float s = t >= 1f ? 0f : shake * (1f - t);
                double angle = random.NextDouble() * Math.PI * 2;
                setter(new Vector3(from.x + s * (float)Math.Cos(angle), from.y + s * (float)Math.Sin(angle), from.z));
                return;
            }
            setter(new Vector3(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z + (to.z - from.z) * t));
        }
    }

    /// <summary>Tweens in turn (Append) or alongside the last appended one (Join).</summary>
    public sealed class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
        private float lastAppend;

        /// <summary>
        /// SetEase has no effect on a sequence here, since its Eased override always returns p; in
        /// DOTween an ease set on a sequence shapes its whole timeline.
        /// </summary>
        internal Sequence() { DOTween.tweens.Add(this); }

        public Sequence Append(Tween t) { lastAppend = duration; return Insert(duration, t); }

        public Sequence Join(Tween t) { return Insert(lastAppend, t); }

        private Sequence Insert(float at, Tween t)
        {
            DOTween.tweens.Remove(t);
            t.isSequenced = true;
            items.Add(new KeyValuePair<float, Tween>(at, t));
            duration = Math.Max(duration, at + t.duration);
            return this;
        }

        internal override bool TouchesTarget(object t) { return items.Exists(i => i.Value.TouchesTarget(t)); }

        internal override void Startup() { }

        internal override void Apply(float t)
        {
            float at = t * duration;
            foreach (KeyValuePair<float, Tween> item in items.ToArray())
            {
                if (killed) return;
                Tween child = item.Value;
                float local = at - item.Key;
                if (local < 0f || child.completed || child.TargetGone) continue;
                if (!child.started) child.Begin();
                float p = child.duration <= 0f ? 1f : Math.Min(1f, local / child.duration);
                child.elapsed = local;
                child.Apply(p >= 1f ? 1f : child.Eased(p));
                if (p >= 1f) child.Finish();
            }
        }

        /// <summary>The sequence's own time runs linearly; each child applies its own ease.</summary>
        internal override float Eased(float p) { return p; }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence() { return new Sequence(); }

        /// <summary>Kills the tweens on that target, and sequences holding one, without OnComplete.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || !t.TouchesTarget(targetOrId)) continue;
                if (complete) t.Advance(float.MaxValue);
                t.killed = true;
                count++;
            }
            tweens.RemoveAll(t => t.killed);
            return count;
        }

        public static int KillAll()
        {
            int count = tweens.Count;
            foreach (Tween t in tweens) t.killed = true;
            tweens.Clear();
            return count;
        }

        public static int PauseAll() { foreach (Tween t in tweens) t.isPlaying = false; return tweens.Count; }

        public static int PlayAll() { foreach (Tween t in tweens) t.isPlaying = true; return tweens.Count; }

        /// <summary>Called by the engine each frame, with the scaled and the unscaled frame time.</summary>
        internal static void Step(float dt, float unscaledDt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || !t.isPlaying) continue;
                // As DOTween's safe mode: a tween whose target is gone is logged and killed.
                try { t.Advance(t.isIndependentUpdate ? unscaledDt : dt); }
                catch (Exception ex) { Engine.LogException(ex); t.killed = true; }
            }
            tweens.RemoveAll(t => t.killed);
        }
    }
}

// Stand-in for DOTween (DG.Tweening), doing real tweening: float tweens, sequences, eases
// (Linear, OutQuad by default), loops with yoyo, OnComplete, Kill by target, and the Transform
// shortcuts the scripts use. Tweens advance each frame from a hidden object in the scene, as
// DOTween's own do; start values are taken when a tween first runs.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate void DOSetter<T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only these two eases exist here; DOTween has many more.
    /// </summary>
    public enum Ease { Linear, OutQuad }

    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// Fast is the only mode here; DOTween also has FastBeyond360 and the axis-add modes.
    /// </summary>
    public enum RotateMode { Fast }

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool killed;
        float elapsed;

        /// <summary>Applies the tween at a time between 0 and duration.</summary>
        internal abstract void Evaluate(float time);

        /// <summary>Moves the tween on; false once it has completed.</summary>
        internal bool Advance(float deltaTime)
        {
            elapsed += deltaTime;
            int loop = duration > 0 ? (int)(elapsed / duration) : int.MaxValue;
            if (loops >= 0 && loop >= loops)
            {
                Evaluate(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : duration);
                if (onComplete != null) Engine.Call(() => onComplete());
                return false;
            }
            float t = duration > 0 ? elapsed - loop * duration : 0;
            Evaluate(loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - t : t);
            return true;
        }
    }

    public class Tweener : Tween
    {
        readonly Action startup;
        readonly Action<float> apply;
        bool started;

        internal Tweener(object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = Math.Max(0, duration);
            this.startup = startup;
            this.apply = apply;
        }

        internal override void Evaluate(float time)
        {
            if (!started)
            {
                started = true;
                startup?.Invoke();
            }
            float f = duration > 0 ? time / duration : 1;
            apply(ease == Ease.Linear ? f : f * (2 - f));
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();

        internal Sequence() { ease = Ease.Linear; }

        internal void Add(Tween t)
        {
            DOTween.tweens.Remove(t);
            items.Add(t);
            duration += t.duration;
        }

        internal override void Evaluate(float time)
        {
            for (int i = 0; i < items.Count; i++)
            {
                // Only the child that holds the time is applied, so a child passed over within one
                // frame is not brought to its end value, and a child's loops do not count toward
                // the sequence's duration; DOTween's sequences set each passed tween to its end
                // and count nested loops.
                if (time <= items[i].duration || i == items.Count - 1)
                {
                    items[i].Evaluate(Math.Min(time, items[i].duration));
                    return;
                }
                time -= items[i].duration;
            }
        }
    }

    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();
        static int runnerScene = -1;

        class DOTweenComponent : MonoBehaviour
        {
            void Update()
            {
                foreach (Tween t in tweens.ToArray())
                {
                    if (!t.killed && !t.Advance(Time.deltaTime)) tweens.Remove(t);
                }
            }
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            // A new scene drops every tween and makes a new runner; DOTween's runner survives
            // scene loads and keeps its tweens running.
            if (runnerScene != Engine.sceneId)
            {
                runnerScene = Engine.sceneId;
                tweens = new List<Tween>();
                new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
            tweens.Add(tween);
            return tween;
        }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration) =>
            Add(new Tweener(null, duration, null, f => setter(startValue + (endValue - startValue) * f)));

        public static Sequence Sequence() => Add(new Sequence());

        public static int Kill(object targetOrId)
        {
            List<Tween> found = tweens.FindAll(t => t.target == targetOrId);
            foreach (Tween t in found)
            {
                t.killed = true;
                tweens.Remove(t);
            }
            return found.Count;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(t);
            return s;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Quaternion from = Quaternion.identity, to = Quaternion.Euler(endValue);
            return DOTween.Add(new Tweener(target, duration, () => from = target.rotation, f => target.rotation = Quaternion.Slerp(from, to, f)));
        }

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration)
        {
            float from = 0;
            return DOTween.Add(new Tweener(target, duration, () => from = target.position.z, f =>
            {
                Vector3 p = target.position;
                target.position = new Vector3(p.x, p.y, from + (endValue - from) * f);
            }));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Add(new Tweener(target, duration, () => from = target.localScale, f => target.localScale = from + (endValue - from) * f));
        }

        /// <summary>Turns the target by random angles up to strength, fading out, then puts it back.</summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            Quaternion from = Quaternion.identity;
            return DOTween.Add(new Tweener(target, duration, () => from = target.localRotation, f =>
            {
                // A new random angle is drawn every frame and vibrato and randomness are ignored;
                // DOTween uses them for the number and spread of shakes.
                float amount = f >= 1 ? 0 : fadeOut ? 1 - f : 1;
                target.localRotation = from * Quaternion.Euler(strength.x * amount * UnityEngine.Random.Range(-1f, 1f),
                    strength.y * amount * UnityEngine.Random.Range(-1f, 1f), strength.z * amount * UnityEngine.Random.Range(-1f, 1f));
            }).SetEase(Ease.Linear));
        }
    }
}

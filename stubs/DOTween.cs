// Replacement for DOTween (DG.Tweening), which no registry serves: the few tweens the scripts use
// (DOMove, DOJump, DOColor on an Image, DOShakePosition on a Camera), SetEase and OnComplete, run
// on the engine's frames with scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear }
    public delegate void TweenCallback();

    public class Tween
    {
        static readonly List<Tween> running = new List<Tween>();
        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Action<float> apply;
        float elapsed;
        TweenCallback onComplete;

        static Tween() { Engine.FrameUpdate += Tick; }

        internal Tween(UnityEngine.Object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            running.Add(this);
        }

        public Tween SetEase(Ease ease) => this;
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

        static void Tick(float deltaTime)
        {
            foreach (var t in running.ToArray())
            {
                if (!t.target) { running.Remove(t); continue; }
                t.elapsed += deltaTime;
                float k = Math.Min(1f, t.elapsed / t.duration);
                t.apply(k);
                if (k < 1f) continue;
                running.Remove(t);
                t.onComplete?.Invoke();
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            var start = target.position;
            return new Tween(target, duration, k => target.position = Vector3.Lerp(start, endValue, k));
        }

        /// <summary>Moves to the end point along numJumps arcs of the given height.</summary>
        public static Tween DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            var start = target.position;
            return new Tween(target, duration, k =>
            {
                float phase = k * numJumps % 1f;
                target.position = Vector3.Lerp(start, endValue, k) + Vector3.up * (k < 1f ? 4f * jumpPower * phase * (1f - phase) : 0f);
            });
        }

        /// <summary>Shakes the camera around its place, weaker as it ends, and puts it back.</summary>
        public static Tween DOShakePosition(this Camera target, float duration, float strength, int vibrato, float randomness, bool fadeOut)
        {
            var start = target.transform.position;
            return new Tween(target, duration, k =>
            {
                float s = k >= 1f ? 0f : strength * (fadeOut ? 1f - k : 1f);
                target.transform.position = start + new Vector3((float)Math.Sin(k * vibrato * 2 * Math.PI), (float)Math.Cos(k * vibrato * 2 * Math.PI), 0f) * s;
            });
        }

        public static Tween DOColor(this Image target, Color endValue, float duration)
        {
            var start = target.color;
            return new Tween(target, duration, k => target.color = Color.Lerp(start, endValue, k));
        }
    }
}

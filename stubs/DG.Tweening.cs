// Stand-in for DOTween (namespace DG.Tweening): not the package. A tween runs over its duration on
// Engine's frame clock, in scaled time: scale and fade move evenly to their end, a punch swings
// around the start value and comes back to it, a shake moves at random within its strength and
// comes back. No easing curves.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace DG.Tweening
{
    public enum ShakeRandomnessMode { Full }

    /// <summary>
    /// This Tween carries no methods such as SetEase or OnComplete, which DOTween's tweens provide.
    /// </summary>
    public class Tween
    {
        internal float duration, elapsed;
        internal Action<float> apply;
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        /// <summary>apply gets the part of the duration gone, from 0 to 1.</summary>
        internal static Tween Add(float duration, Action<float> apply)
        {
            var tween = new Tween { duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        internal static void Step(float deltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                tween.elapsed = Math.Min(tween.elapsed + deltaTime, tween.duration);
                tween.apply(tween.duration > 0 ? tween.elapsed / tween.duration : 1);
                if (tween.elapsed >= tween.duration)
                {
                    tweens.Remove(tween);
                }
            }
        }

        internal static float Swing(float k, int vibrato) => MathF.Sin(k * vibrato * MathF.PI) * (1 - k);

        internal static Vector3 Shake(Vector3 strength, float k, bool fadeOut) =>
            new Vector3(strength.x * Random.Range(-1f, 1f), strength.y * Random.Range(-1f, 1f), strength.z * Random.Range(-1f, 1f)) * (k >= 1 ? 0 : fadeOut ? 1 - k : 1);
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localScale;
            return DOTween.Add(duration, k => target.localScale = start + (endValue - start) * k);
        }

        /// <summary>
        /// elasticity is ignored here, while in DOTween it sets how far the punch goes past the
        /// start when swinging back.
        /// </summary>
        public static Tween DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Vector3 start = target.localScale;
            return DOTween.Add(duration, k => target.localScale = start + punch * DOTween.Swing(k, vibrato));
        }

        public static Tween DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Vector3 start = target.eulerAngles;
            return DOTween.Add(duration, k => target.eulerAngles = start + punch * DOTween.Swing(k, vibrato));
        }

        /// <summary>
        /// vibrato, randomness and randomnessMode are ignored; each frame takes a fresh random
        /// offset, whereas in DOTween vibrato sets how many shakes happen.
        /// </summary>
        public static Tween DOShakePosition(this Camera target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true, ShakeRandomnessMode randomnessMode = ShakeRandomnessMode.Full)
        {
            Vector3 start = target.transform.position;
            return DOTween.Add(duration, k => target.transform.position = start + DOTween.Shake(strength, k, fadeOut));
        }

        public static Tween DOShakeRotation(this Camera target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true, ShakeRandomnessMode randomnessMode = ShakeRandomnessMode.Full)
        {
            Vector3 start = target.transform.eulerAngles;
            return DOTween.Add(duration, k => target.transform.eulerAngles = start + DOTween.Shake(strength, k, fadeOut));
        }

        public static Tween DOFade(this Image target, float endValue, float duration)
        {
            float start = target.color.a;
            return DOTween.Add(duration, k => target.color = new Color(target.color.r, target.color.g, target.color.b, start + (endValue - start) * k));
        }
    }
}

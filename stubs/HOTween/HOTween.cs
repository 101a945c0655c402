// Stand-in for HOTween's static HOTween class (library not available): creates tweens and steps them each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
    public static class HOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();
        static HOTweenDriver driver;

        /// <summary>Creates the object whose Update steps the tweens; the flags change nothing here.</summary>
        public static void Init(bool permanentInstance, bool renameInstanceToCountTweens, bool allowOverwriteManager)
        {
            EnsureDriver();
        }

        /// <summary>Tweens the named properties of target from their current values to those of parms.</summary>
        public static Tweener To(object target, float duration, TweenParms parms)
        {
            return Add(new Tweener(target, duration, parms, EaseOutQuad));
        }

        /// <summary>
        /// Moves the named properties towards the values of parms with an elastic swing that
        /// overshoots and settles on them. The period is a fraction of the duration.
        /// </summary>
        public static Tweener Punch(object target, float duration, TweenParms parms, float punchAmplitude, float punchPeriod)
        {
            return Add(new Tweener(target, duration, parms, t => ElasticOut(t, punchAmplitude, punchPeriod)));
        }

        /// <summary>Resumes every paused tween (new tweens play at once).</summary>
        public static void Play()
        {
            foreach (var tween in tweens)
            {
                tween.Play();
            }
        }

        public static void Kill()
        {
            foreach (var tween in tweens)
            {
                tween.Kill();
            }
            tweens.Clear();
        }

        /// <summary>Kills the tweens whose target is the given object.</summary>
        public static void Kill(object target)
        {
            foreach (var tween in tweens)
            {
                if (ReferenceEquals(tween.Target, target))
                {
                    tween.Kill();
                }
            }
            tweens.RemoveAll(t => t.IsKilled);
        }

        /// <summary>Advances every tween by deltaTime seconds; runs from the driver's Update.</summary>
        internal static void Step(float deltaTime)
        {
            foreach (var tween in tweens.ToArray())
            {
                try
                {
                    tween.Step(deltaTime);
                }
                catch (Exception e)
                {
                    tween.Kill();
                    Debug.LogException(e);
                }
            }
            tweens.RemoveAll(t => t.IsKilled);
        }

        static Tweener Add(Tweener tween)
        {
            EnsureDriver();
            tweens.Add(tween);
            return tween;
        }

        static void EnsureDriver()
        {
            if (driver == null)
            {
                var go = new GameObject("HOTween");
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<HOTweenDriver>();
            }
        }

        static float EaseOutQuad(float t)
        {
            return -t * (t - 2f);
        }

        static float ElasticOut(float t, float amplitude, float period)
        {
            if (period <= 0f)
            {
                period = 0.3f;
            }
            float a = amplitude;
            float s;
            if (a < 1f)
            {
                a = 1f;
                s = period / 4f;
            }
            else
            {
                s = period / (2f * (float)Math.PI) * (float)Math.Asin(1f / a);
            }
            return a * (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t - s) * (2f * Math.PI) / period) + 1f;
        }
    }
}

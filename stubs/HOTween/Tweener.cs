// Stand-in for HOTween's Tweener (library not available): one tween of a target's properties over game time.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Holoville.HOTween
{
    public class Tweener
    {
        readonly object target;
        readonly float duration;
        readonly float delay;
        readonly TweenParms parms;
        readonly Func<float, float> ease;
        readonly List<TweenedMember> members = new List<TweenedMember>();
        float elapsed;
        bool started;
        bool paused;

        internal bool IsKilled { get; private set; }
        internal object Target { get { return target; } }

        internal Tweener(object target, float duration, TweenParms parms, Func<float, float> ease)
        {
            this.target = target;
            this.duration = duration;
            this.parms = parms;
            this.ease = ease;
            delay = parms.delay;
            foreach (var prop in parms.props)
            {
                members.Add(new TweenedMember(target, prop.Key, prop.Value));
            }
        }

        public void Kill()
        {
            IsKilled = true;
        }

        public void Play()
        {
            paused = false;
        }

        internal void Step(float deltaTime)
        {
            if (IsKilled || paused)
            {
                return;
            }
            var unityObject = target as UnityEngine.Object;
            if (target is UnityEngine.Object && unityObject == null)
            {
                // The target was destroyed: the tween dies without its callback.
                IsKilled = true;
                return;
            }
            elapsed += deltaTime;
            if (elapsed < delay)
            {
                return;
            }
            if (!started)
            {
                started = true;
                foreach (var member in members)
                {
                    member.CaptureStart();
                }
            }
            float t = duration > 0f ? Math.Min(1f, (elapsed - delay) / duration) : 1f;
            float eased = t >= 1f ? 1f : ease(t);
            foreach (var member in members)
            {
                member.Apply(eased);
            }
            if (t >= 1f)
            {
                IsKilled = true;
                if (parms.onComplete != null)
                {
                    parms.onComplete();
                }
            }
        }

        /// <summary>One property or field of the target, moved from its value at start to the end value.</summary>
        class TweenedMember
        {
            readonly object target;
            readonly PropertyInfo property;
            readonly FieldInfo field;
            readonly Type type;
            readonly object end;
            object start;

            public TweenedMember(object target, string name, object endValue)
            {
                this.target = target;
                const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
                var targetType = target.GetType();
                property = targetType.GetProperty(name, flags);
                if (property == null)
                {
                    field = targetType.GetField(name, flags);
                }
                if (property == null && field == null)
                {
                    throw new ArgumentException("HOTween: " + targetType.Name + " has no property or field named " + name);
                }
                type = property != null ? property.PropertyType : field.FieldType;
                end = endValue != null && endValue.GetType() != type && endValue is IConvertible
                    ? Convert.ChangeType(endValue, type)
                    : endValue;
            }

            public void CaptureStart()
            {
                start = property != null ? property.GetValue(target) : field.GetValue(target);
            }

            public void Apply(float t)
            {
                var value = t >= 1f ? end : Interpolate(start, end, t);
                if (property != null)
                {
                    property.SetValue(target, value);
                }
                else
                {
                    field.SetValue(target, value);
                }
            }

            object Interpolate(object from, object to, float t)
            {
                if (type == typeof(float))
                {
                    return (float)from + ((float)to - (float)from) * t;
                }
                if (type == typeof(double))
                {
                    return (double)from + ((double)to - (double)from) * t;
                }
                if (type == typeof(int))
                {
                    return (int)Math.Round((int)from + ((int)to - (int)from) * (double)t);
                }
                if (type == typeof(long))
                {
                    return (long)Math.Round((long)from + ((long)to - (long)from) * (double)t);
                }
                if (type == typeof(Quaternion))
                {
                    return Nlerp((Quaternion)from, (Quaternion)to, t);
                }
                if (type.IsValueType)
                {
                    return LerpFloatFields(from, to, t);
                }
                // A string or any other reference type throws here in this stub, unlike HOTween,
                // which can tween strings through its string plugin.
                throw new NotSupportedException("HOTween: cannot tween a value of type " + type.Name);
            }

            static Quaternion Nlerp(Quaternion a, Quaternion b, float t)
            {
                // Takes the shorter way round, then normalizes the blend.
                float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0f ? -1f : 1f;
                float x = a.x + (sign * b.x - a.x) * t;
                float y = a.y + (sign * b.y - a.y) * t;
                float z = a.z + (sign * b.z - a.z) * t;
                float w = a.w + (sign * b.w - a.w) * t;
                float length = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
                if (length < 1e-6f)
                {
                    return b;
                }
                return new Quaternion(x / length, y / length, z / length, w / length);
            }

            /// <summary>Vectors, colours and the like: each float field moves on its own.</summary>
            object LerpFloatFields(object from, object to, float t)
            {
                // A boxed copy, so the captured start value stays as it was.
                object result = RuntimeHelpers.GetObjectValue(from);
                foreach (var f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (f.FieldType == typeof(float))
                    {
                        float a = (float)f.GetValue(from);
                        float b = (float)f.GetValue(to);
                        f.SetValue(result, a + (b - a) * t);
                    }
                }
                return result;
            }
        }
    }
}

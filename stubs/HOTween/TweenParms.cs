// Stand-in for HOTween's TweenParms (library not available): the properties to tween, a delay and callbacks.
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    public class TweenParms
    {
        internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
        internal float delay;
        internal TweenDelegate.TweenCallback onComplete;

        /// <summary>Tweens the named property or field of the target to endValue.</summary>
        public TweenParms Prop(string propName, object endValue)
        {
            props.Add(new KeyValuePair<string, object>(propName, endValue));
            return this;
        }

        public TweenParms Delay(float delay)
        {
            this.delay = delay;
            return this;
        }

        /// <summary>Read when the tween ends, so a callback set after HOTween.To still runs.</summary>
        public TweenParms OnComplete(TweenDelegate.TweenCallback function)
        {
            onComplete = function;
            return this;
        }
    }
}

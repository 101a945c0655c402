// Stand-in for HOTween's Holoville.HOTween.Core.TweenDelegate (library not available): the callback type of tweens.
namespace Holoville.HOTween.Core
{
    public class TweenDelegate
    {
        public delegate void TweenCallback();
    }
}

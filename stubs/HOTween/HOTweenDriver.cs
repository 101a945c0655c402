// Stand-in for the hidden object that HOTween (library not available) creates to step its tweens every frame.
using UnityEngine;

namespace Holoville.HOTween
{
    internal class HOTweenDriver : MonoBehaviour
    {
        void Update()
        {
            HOTween.Step(Time.deltaTime);
        }
    }
}

/*
 * Unity view bound to SceneObjectViewModel that reports the SceneObject view type and adds no
 * other behavior.
 */
using UnityEngine;

namespace Assets.Scripts.GameObjects.Buildings
{
    internal class SceneObjectView : ViewBaseForViewModel<SceneObjectViewModel>
    {
        public override global::ViewType ViewType
        {
            get
            {
                return global::ViewType.SceneObject;
            }
        }
    }
}

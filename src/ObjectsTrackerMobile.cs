/*
 * On each NGUI press, pressed or released, reports every component on the pressed object, or an
 * empty set when there is none.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ObjectsTrackerMobile : ServiceBase, IObjectTracker
{
    /// <summary>
    /// Starts with an empty handler, so raising it never needs a null check.
    /// </summary>
    public event System.Action<IEnumerable<Component>> OnObjectsOver = a => { };

    public override void OnContainerSet()
    {
        base.OnContainerSet();

        // Subscribes once, when the service container is set.
        UICamera.onPress += OnPress;
    }

    void OnPress(GameObject go, bool state)
    {
        OnObjectsOver(go == null ? Enumerable.Empty<Component>() : go.GetComponents<Component>());
    }
}

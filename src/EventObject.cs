/*
 * Re-raises Unity's LateUpdate and OnDestroy callbacks as C# events, passing itself so subscribers
 * know which object fired.
 */
using UnityEngine;

public class EventObject : MonoBehaviour
{
    public event System.Action<EventObject> Destroyed;
    public event System.Action<EventObject> LateUpdated;

    void LateUpdate()
    {
        if (LateUpdated != null)
            LateUpdated(this);
    }

    void OnDestroy()
    {
        if (Destroyed != null)
            Destroyed(this);
    }
}

using System;
using UnityEngine;

/// <summary>
/// Passes the NGUI input messages its object receives (click, drag, press) on as events.
/// </summary>
public class NGUIEventTrigger : MonoBehaviour
{
    public event Action Click;
    public event Action<Vector2> Drag;
    public event Action<bool> Press;

    void OnClick()
    {
        if (Click != null)
            Click();
    }

    void OnDrag(Vector2 delta)
    {
        if (Drag != null)
            Drag(delta);
    }

    void OnPress(bool isDown)
    {
        if (Press != null)
            Press(isDown);
    }
}

/*
 * Forwards the press and click messages that NGUI sends to this GameObject to delegate
 * subscribers. It also keeps the latest press state, so other code can poll it between events.
 */
using System;
using UnityEngine;

/// <summary>
/// Represents a mouse handler for NGUI buttons;
/// </summary>
public class MouseHandler : MonoBehaviour
{
    public System.Action<MouseHandler> OnPressed;
    public System.Action<MouseHandler> OnHovered;
    public System.Action<MouseHandler> OnClicked;

    public bool IsPressed { get; private set; }
    public bool IsHovered { get; private set; }

    void OnPress(bool _pressed)
    {
        // Set before OnPressed is raised, so handlers read the new state.
        IsPressed = _pressed;
        if (OnPressed != null)
        {
            OnPressed(this);
        }
    }

    void OnClick()
    {
        if (OnClicked != null)
        {
            OnClicked(this);
        }
    }
}

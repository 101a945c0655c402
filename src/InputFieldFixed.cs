/*
 * An InputField that raises onDeselect before Unity's own deselect handling. The empty default
 * delegate lets it be raised with no subscribers.
 */
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InputFieldFixed: InputField
{

    static Action pendingAction;

    public event Action onDeselect = delegate { };

    public override void OnDeselect(BaseEventData eventData) {
        onDeselect();
        base.OnDeselect(eventData);
    }
}

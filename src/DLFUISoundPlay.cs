/*
 * Plays the clip named by audioClipName through FxSoundManager when a UI event matching the chosen
 * trigger arrives, and only while the component is enabled.
 */
using UnityEngine;

public class DLFUISoundPlay : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
    }
    public string audioClipName;
    public Trigger trigger;

    void OnHover (bool isOver)
    {
        if (enabled)
        {
            // && binds tighter than ||, so entering plays only for OnMouseOver and leaving plays
            // only for OnMouseOut.
            if (isOver && trigger == Trigger.OnMouseOver || !isOver && trigger == Trigger.OnMouseOut)
            {
                FxSoundManager.Instance.SoundManager.Play(audioClipName);
            }
        }
    }

    void OnPress (bool isPressed)
    {
        if (enabled)
        {
            if (isPressed && trigger == Trigger.OnPress || !isPressed && trigger == Trigger.OnRelease)
            {
                FxSoundManager.Instance.SoundManager.Play(audioClipName);
            }
        }
    }

    void OnClick ()
    {
        if (enabled && trigger == Trigger.OnClick)
        {
            FxSoundManager.Instance.SoundManager.Play(audioClipName);
        }
    }
}

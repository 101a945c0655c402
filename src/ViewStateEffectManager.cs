/*
 * Base for effects that show or hide EffectObject; enabling and disabling both go through
 * SetActiveState, which records mIsActive for subclasses to check each frame.
 */
using UnityEngine;

public class ViewStateEffectManager : MonoBehaviour {
    public GameObject EffectObject = null;

    protected bool mIsActive;

    public virtual void EnableEffect(double _timeElapsed, double _timeLeft) {
        SetActiveState(true);
    }

    public virtual void DisableEffect() {
        SetActiveState(false);
    }

    protected virtual void SetActiveState(bool _state) {
        mIsActive = _state;
        EffectObject.SetActive(_state);
    }
}

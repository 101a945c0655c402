/*
 * Plays the start and final clips of the battle loading screen, runs a callback when a clip
 * finishes, and starts the loading particles for the waiting state. ChangeState picks the action
 * for a screen state. PlayAnimation sets a flag while a clip runs, so overlapping requests do not
 * start a second clip.
 */
using System;
using System.Collections;
using UnityEngine;

public class DLFScreenBattleLoadingAnimations : MonoBehaviour {
    [SerializeField]
    private Animation   mAnimation;
    [SerializeField]
    private AnimationClip mStartClip;
    [SerializeField]
    private AnimationClip mFinalClip;
    [SerializeField]
    private DLFGUIParticlesAnimator mLoadingParticles;

    private bool isAnimationPlaying = false;
    private Action OnAnimationPlayed = null;

    public void ChangeState(DLFScreenBattleLoadingMediator.ScreenState _initState, Action _callBack) {
        // The callback is stored only while no clip is playing, so a clip already playing invokes
        // the callback given with its own call.
        if(!isAnimationPlaying) OnAnimationPlayed = _callBack;

        switch (_initState) {
            case DLFScreenBattleLoadingMediator.ScreenState.BEGIN_ANIMATION:
                // While a clip runs, a new begin or final request starts nothing and calls its own
                // callback at once.
                if(!isAnimationPlaying) {
                    StartCoroutine(PlayAnimation(mStartClip));
                } else {
                    if(_callBack != null) _callBack();
                }
            break;
            case DLFScreenBattleLoadingMediator.ScreenState.WAITING_LOADING:
                // This state starts particles only and never invokes the callback.
                mLoadingParticles.Init();
            break;
            case DLFScreenBattleLoadingMediator.ScreenState.FINAL_ANIMATION:
                if(!isAnimationPlaying) {
                    StartCoroutine(PlayAnimation(mFinalClip));
                } else {
                    if(_callBack != null) _callBack();
                }
            break;
        }
    }

    private IEnumerator PlayAnimation(AnimationClip clip) {
        // A missing clip or Animation component is logged, and the callback still runs so the
        // caller is not left waiting.
        if(clip == null || mAnimation == null) {
            DebugLogs.D.LogError("Resources", "DLFScreenBattleLoadingAnimations.PlayAnimation clip null:" + (clip == null) + " mAnimation null:" + (mAnimation == null));
            if(OnAnimationPlayed != null) {
                OnAnimationPlayed();
            }
            yield break;
        }
        isAnimationPlaying = true;
        mAnimation.Play(clip.name);
        // Waits for the clip's length from its AnimationState. The flag is cleared before the
        // callback, so the callback can start another clip.
        yield return new WaitForSeconds(mAnimation[clip.name].length);
        isAnimationPlaying = false;
        if(OnAnimationPlayed != null) {
            OnAnimationPlayed();
        }
    }

    private void OnDestroy() {
        StopAllCoroutines();
    }
}

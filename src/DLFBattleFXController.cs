/*
 * Plays one battle effect prefab and then removes it. A Setup overload stores the dragons, changes
 * and callbacks, starts the prefab's Animation and starts a coroutine that waits for the longest
 * of that clip and any camera clips. While the effect runs, Update keeps the attack and damage FX
 * roots on the dragons' FX points; with scene render settings it also tints the attacker's
 * renderers. The Play* methods trigger dragon animations, HUD damage, the dragon-swap callback and
 * camera clips. When the wait ends, the camera clips are stopped and removed, the object is
 * destroyed and the finish callback runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Tools;
using UnityEngine;

public class DLFBattleFXController : ViewBaseForViewModel<ScillEffectViewModel>
{
    /// <summary>
    /// Which FX point on the attacker and on the damaged dragon the tagged roots follow;
    /// InternalSetup looks both up once.
    /// </summary>
    [SerializeField]
    DLFSkillDefiition.SpawnPointNames mAttackerDragonFXPos;
    [SerializeField]
    DLFSkillDefiition.SpawnPointNames mDamageTakenDragonFXPos;
    /// <summary>
    /// Camera clips for a hit on the player's dragon and for a hit on the enemy; either may be
    /// null, and both lengths count toward the wait even though only one is played.
    /// </summary>
    [SerializeField]
    AnimationClip mMyDragonAttackedCameraClip;
    [SerializeField]
    AnimationClip mEnemyDragonAttackedCameraClip;
    [SerializeField]
    float mSoundDelay;
    [SerializeField]
    protected string mSoundClipName;
    /// <summary>
    /// Dragon FX points and the child transforms tagged FXRootAttack and FXRootDamageTaken; Update
    /// copies each point's position onto its root and skips any pair left null.
    /// </summary>
    Transform _attackerFxPoint;
    Transform _defenceFxPoint;
    Transform _attackerFxRoot;
    Transform _defenceFxRoot;
    bool _blocked;
    /// <summary>
    /// _callback runs after Destroy has been requested; _changeDragonCallback is set only by the
    /// dragon-switch overload.
    /// </summary>
    Action _callback;
    Action _changeDragonCallback;
    bool _isCameraAnimationTargetIsMyDragon;
    DLFDragonController _attackerDragonController;
    DLFDragonController _damageTakenDragonController;
    protected Camera _camera;

    /// <summary>
    /// Only the first Setup overload sets these, and only when useSceneRenderSettings is true;
    /// Update and OnDispose then read _rootScript and _attackerRenderers.
    /// </summary>
    bool _useSceneRenderSettings=false;
    DLF_SceneRenderSettings _rootScript= null;
    Renderer[] _attackerRenderers;

    IScenesController _scenesController;
    DLFBattleManagerViewController _battleManagerViewController;

    /// <summary>
    /// Raised with the state changes from PlayShowDamage before the damaged dragon shows them;
    /// OnDispose clears it.
    /// </summary>
    public Action<List<DLFSkillDefiition.DLFChangedState>> OnPlayDamage;

    /// <summary>
    /// Setup for a skill hit. _camera is assigned after InternalSetup has started the waiter
    /// coroutine. This still works because AnimationWaiter yields WaitForSeconds before anything
    /// reads the camera.
    /// </summary>
    public void Setup(DLFDragonController attackerDragonController, DLFDragonController damageTakenDragonController, string damageTakenDragonId, List<DLFSkillDefiition.DLFChangedState> changes, bool blocked, bool isCameraAnimationTargetIsMyDragon, Action callback,Camera mainBattleCamera, bool useSceneRenderSettings = false)
    {
        _attackerDragonController = attackerDragonController;
        _damageTakenDragonController = damageTakenDragonController;
        ViewModel.Changes = changes;
        _blocked = blocked;
        ViewModel.DamageTakenDragonId = damageTakenDragonId;
        _callback = callback;
        _isCameraAnimationTargetIsMyDragon = isCameraAnimationTargetIsMyDragon;
        InternalSetup();
        _camera = mainBattleCamera;

        if (useSceneRenderSettings)
        {
            _useSceneRenderSettings = useSceneRenderSettings;
            // Caches the scene's DLF_SceneRenderSettings and every renderer under the attacker so
            // that Update can tint them each frame.
            _rootScript = (DLF_SceneRenderSettings) FindObjectOfType(typeof(DLF_SceneRenderSettings));
            _attackerRenderers = _attackerDragonController.gameObject.GetComponentsInChildren<Renderer>();
        }
    }

    /// <summary>
    /// Setup without changes, camera flag or render settings; ViewModel.Changes is not assigned
    /// here, and _camera stays unset unless a subclass sets it.
    /// </summary>
    public void Setup(DLFDragonController attackerDragonController, DLFDragonController damageTakenDragonController, Action callback)
    {
        _attackerDragonController = attackerDragonController;
        _damageTakenDragonController = damageTakenDragonController;
        _callback = callback;
        InternalSetup();
    }

    /// <summary>
    /// Overload for dragon switch effects: there are no dragon controllers, so the FX roots are not
    /// tracked and the camera clips use the main battle camera.
    /// </summary>
    public void Setup(Action changeDragonCallback, Action finishCallback,Camera mainBattleCamera )
    {
        _callback = finishCallback;
        _changeDragonCallback = changeDragonCallback;
        // Plays the clip directly instead of through StartAnimation, so clip speed is untouched
        // and the wait is the unscaled GetWaitTime.
        GetComponent<Animation>().Play();
        _camera = mainBattleCamera;
        StartCoroutine(AnimationWaiter(GetWaitTime()));
    }
    
    /// <summary>
    /// Needs both dragon controllers to be non-null; it finds the tagged roots among all children,
    /// inactive ones included, and the last match for a tag wins.
    /// </summary>
    void InternalSetup()
    {
        _attackerFxPoint = _attackerDragonController.GetFXPoint(mAttackerDragonFXPos);
        _defenceFxPoint = _damageTakenDragonController.GetFXPoint(mDamageTakenDragonFXPos);

        var allChildTransforms = transform.GetComponentsInChildren<Transform>(true);
        for (var i = 0; i < allChildTransforms.Length; i++)
        {
            if (allChildTransforms[i].tag == "FXRootAttack")
                _attackerFxRoot = allChildTransforms[i];
            if (allChildTransforms[i].tag == "FXRootDamageTaken")
                _defenceFxRoot = allChildTransforms[i];
        }
        GetComponent<Animation>().Play();
        StartAnimation();
    }

    /// <summary>
    /// Sets every AnimationState to speed 1, or 2 when accelerated, and divides the wait to match:
    /// a 3 s wait becomes 1.5 s.
    /// </summary>
    void StartAnimation(bool accelerated = false)
    {
        float speed = accelerated ? 2 : 1;
        foreach (AnimationState state in GetComponent<Animation>())
        {
            state.speed = speed;
        }
        StartCoroutine(AnimationWaiter(GetWaitTime() / speed));
    }

    /// <summary>
    /// Longest of the default clip and each non-null camera clip. Example: default clip 2 s,
    /// my-dragon clip 3 s, enemy clip null gives Mathf.Max(2, 3) = 3 s.
    /// </summary>
    float GetWaitTime()
    {
        if (mEnemyDragonAttackedCameraClip==null && mMyDragonAttackedCameraClip==null)
        {
            return GetComponent<Animation>().clip.length;
        }
        else if (mEnemyDragonAttackedCameraClip==null)
        {
            return Mathf.Max(GetComponent<Animation>().clip.length, mMyDragonAttackedCameraClip.length);
        }
        else if (mMyDragonAttackedCameraClip==null)
        {
            return Mathf.Max(GetComponent<Animation>().clip.length, mEnemyDragonAttackedCameraClip.length);
        }
        else
        {
            return Mathf.Max(GetComponent<Animation>().clip.length, Mathf.Max(mEnemyDragonAttackedCameraClip.length, mMyDragonAttackedCameraClip.length));
        }
    }

    void Start()
    {
        // The sound timer starts in Start, separately from Setup, so it runs with every Setup
        // overload; the sound is skipped when there is no clip name or no FxSoundManager.
        StartCoroutine(SoundWaiter(mSoundDelay));
    }

    IEnumerator SoundWaiter(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        if (!string.IsNullOrEmpty(mSoundClipName) && FxSoundManager.Instance != null)
        {
            FxSoundManager.Instance.SoundManager.Play(mSoundClipName, null, false, false, false);
        }
    }

    IEnumerator AnimationWaiter(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // If a camera still reports playing, half a second more is allowed once before the clips
        // are removed; there is no second check.
        if (CheckCameraClipPlaying(mEnemyDragonAttackedCameraClip) || CheckCameraClipPlaying(mMyDragonAttackedCameraClip))
            yield return new WaitForSeconds(.5f);
        RemoveClipFromCamera(mEnemyDragonAttackedCameraClip);
        RemoveClipFromCamera(mMyDragonAttackedCameraClip);
        // Unity defers Destroy to the end of the frame, so the callback below still runs.
        Destroy(gameObject);
        if (_callback != null)
        {
            _callback();
        }
    }

    /// <summary>
    /// Uses the attacker's TargetCamera when there is one, otherwise the main battle camera. If the
    /// attacker's camera lacks the clip, _camera is not tried. The result is the camera Animation's
    /// isPlaying, which is true for any clip it plays.
    /// </summary>
    bool CheckCameraClipPlaying(AnimationClip clip)
    {
        var result = false;
        if (clip != null)
        {
            if (_attackerDragonController != null && _attackerDragonController.TargetCamera != null)
            {
                if (_attackerDragonController.TargetCamera.GetComponent<Animation>().GetClip(clip.name) != null)
                    result = _attackerDragonController.TargetCamera.GetComponent<Animation>().isPlaying;
            }
            else if (_camera != null && _camera.GetComponent<Animation>().GetClip(clip.name) != null)
                result = _camera.GetComponent<Animation>().isPlaying;
        }
        return result;
    }

    /// <summary>
    /// Picks the camera by the same rule as CheckCameraClipPlaying, then stops all of that camera's
    /// animation and removes the clip by name.
    /// </summary>
    void RemoveClipFromCamera(AnimationClip clip)
    {
        if (clip != null)
        {
            Animation cameraAnimation = null;
            Camera cameraToRemoveAnimation = null;
            if (_attackerDragonController != null && _attackerDragonController.TargetCamera != null)
            {
                if (_attackerDragonController.TargetCamera.GetComponent<Animation>().GetClip(clip.name) != null)
                {
                    cameraAnimation = _attackerDragonController.TargetCamera.GetComponent<Animation>();
                    cameraToRemoveAnimation =_attackerDragonController.TargetCamera;
                }
            }
            else if (_camera != null && _camera.GetComponent<Animation>().GetClip(clip.name) != null)
            {
                cameraAnimation = _camera.GetComponent<Animation>();
                cameraToRemoveAnimation = _camera;
            }
            if (cameraAnimation != null && cameraToRemoveAnimation != null)
            {
                cameraToRemoveAnimation.GetComponent<Animation>().Stop();
                cameraToRemoveAnimation.GetComponent<Animation>().RemoveClip(clip.name);
            }
        }
    }

    public override void Update()
    {
        if (_useSceneRenderSettings)
        {
            var overlayColor = _rootScript.m_SceneOverlayColor;
            foreach (var renderer in _attackerRenderers )
            {
                // A fresh block per renderer sets the overlay colour on _Color, _SpecColor and
                // _TintColor; OnDispose resets it with a null block.
                var block = new MaterialPropertyBlock();
                block.SetColor("_Color", overlayColor);
                block.SetColor("_SpecColor", overlayColor);
                block.SetColor("_TintColor", overlayColor);
                renderer.SetPropertyBlock(block);
            }
        }

        // Keeps the effect roots on the moving FX points; after the dragon-switch overload the
        // points are null and nothing moves.
        if (_attackerFxRoot != null && _attackerFxPoint != null)
        {
            _attackerFxRoot.transform.position = _attackerFxPoint.position;
        }
        if (_defenceFxRoot != null && _defenceFxPoint != null)
        {
            _defenceFxRoot.transform.position = _defenceFxPoint.position;
        }
    }

    /// <summary>
    /// Stopping the coroutines here means that disposing before the wait ends skips _callback.
    /// </summary>
    protected override void OnDispose()
    {
        OnPlayDamage = null;
        base.OnDispose();

        if (gameObject != null)
        {
            StopAllCoroutines();
        }

        if (_useSceneRenderSettings)
        {
            _attackerRenderers.ForEach(r => r.SetPropertyBlock(null));
        }
    }

    protected virtual void PlayAttack()
    {
        _attackerDragonController.PlayAnimation(DLFDragonController.AnimationNameAttack);
    }

    /// <summary>
    /// A blocked hit shows the block display instead of the damage-taken animation.
    /// </summary>
    protected virtual void PlayDamageTaken()
    {
        if (_blocked)
            _damageTakenDragonController.ShowDamageBlock();
        else
            _damageTakenDragonController.PlayAnimation(DLFDragonController.AnimationNameDamageTaken);
    }

    /// <summary>
    /// Does nothing when the ViewModel declines (changes are null or a scene is loading); otherwise
    /// listeners get the changes before the damaged dragon displays them.
    /// </summary>
    private void PlayShowDamage()
    {
        if (!ViewModel.PlayShowDamage())return;

        if (OnPlayDamage != null)
        {
            OnPlayDamage(ViewModel.Changes);
        }
        _damageTakenDragonController.ShowChanges(ViewModel.Changes);
    }

    void PlayChangeDragon()
    {
        if (_changeDragonCallback != null)
            _changeDragonCallback();
    }

    private void PlayCameraAnimation()
    {
        StartPlayCameraAnimation(_isCameraAnimationTargetIsMyDragon ? mMyDragonAttackedCameraClip : mEnemyDragonAttackedCameraClip);
    }

    /// <summary>
    /// Adds the clip under its own name to the chosen camera if it is missing, then plays it.
    /// Camera choice follows CheckCameraClipPlaying; the fallback also needs an Animation on
    /// _camera.
    /// </summary>
    protected virtual void StartPlayCameraAnimation(AnimationClip clip)
    {
        if (clip == null)
            return;

        if (_attackerDragonController != null && _attackerDragonController.TargetCamera != null)
        {
            if (_attackerDragonController.TargetCamera.GetComponent<Animation>().GetClip(clip.name) == null)
                _attackerDragonController.TargetCamera.GetComponent<Animation>().AddClip(clip, clip.name);

            _attackerDragonController.TargetCamera.GetComponent<Animation>().Play(clip.name);
        }
        else if (_camera != null && _camera.GetComponent<Animation>() != null)
        {
            if (_camera.GetComponent<Animation>().GetClip(clip.name) == null)
                _camera.GetComponent<Animation>().AddClip(clip, clip.name);
            _camera.GetComponent<Animation>().Play(clip.name);
        }
    }

    public override ViewType ViewType
    {
        get
        {
            return ViewType.Effect;
        }
    }

}

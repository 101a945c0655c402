/*
 * Runs the training-arena preview. It places a player dragon and a dummy enemy under their pivots,
 * waits for the camera launch clip to end, then plays the chosen skill's action effect from player
 * to enemy. Each effect's completion callback schedules the next action after a delay, so the loop
 * runs until SetAnimatingFinished, StopPlayingTrainingAnimation or disposal ends it. OnDispose
 * destroys the current effect and unloads the skill prefab from resource storage.
 */
using System.Collections;
using DLFUtils;
using UnityEngine;

public class DLFTrainingArenaController : ViewBase
{
    /// <summary>
    /// Seconds waited between one effect's completion and the next action.
    /// </summary>
    private const int SKILL_ACTIONS_INTERVAL = 5;
    private const string CAMERA_LAUNCHING_CLIP = "CameraAnimation";

    [SerializeField] 
    private GameObject mPlayerPivot;
    [SerializeField] 
    private GameObject mEnemyPivot;
    [SerializeField] 
    private Camera mTrainingCamera;

    private GameObject mDragon;
    private GameObject mDummyDragon;

    private DLFDragonController mPlayerController;
    private DLFDragonController mEnemyController;

    private GameObject mSkillPrefab;

    /// <summary>
    /// Once true, the launch coroutine stops waiting and no further action is scheduled; nothing in
    /// this class resets it.
    /// </summary>
    private bool mFinished { get; set; }

    [SerializeField] 
    private Animation mLaunchCameraAnimation;

    /// <summary>
    /// Set by StopPlayingTrainingAnimation and cleared when a launch reaches its first action;
    /// PerformAction does nothing while it is set.
    /// </summary>
    private bool mNeedStopAnimation;

    private DLFBattleFXController _battleFxController;
    private DLFSkillDefiition _skill;

    public void InstantiateDragon(GameObject _dragonModel)
    {
        // Any previous player dragon is destroyed before the new instance is created.
        DeleteDragon();

        mDragon = Instantiate(_dragonModel);
        mDragon.transform.parent = mPlayerPivot.transform;
        // Rotation and position are both reset so the player model sits exactly on its pivot; the
        // enemy only has its position reset.
        mDragon.transform.localEulerAngles = Vector3.zero;
        mDragon.transform.localPosition = Vector3.zero;
    }

    public void InstantiateEnemy(GameObject _enemy)
    {
        // A previous dummy is destroyed first, so only one enemy sits under the pivot.
        if (mDummyDragon != null)
        {
            Destroy(mDummyDragon);
        }
        mDummyDragon = Instantiate(_enemy);
        mDummyDragon.transform.parent = mEnemyPivot.transform;
        mDummyDragon.transform.localPosition = Vector3.zero;
    }

    public void DeleteDragon()
    {
        if (mDragon != null)
        {
            Destroy(mDragon);
        }
    }

    public void StopPlayingTrainingAnimation()
    {
        // Stops both the launch wait and any pending delay. The flag also stops an effect that is
        // still running from starting another action when it completes.
        StopAllCoroutines();
        mNeedStopAnimation = true;
    }

    public void InitiateDragonLearningProcess(DLFSkillDefiition _skill)
    {
        StartCoroutine(LaunchTrainingAnimation(_skill));
    }

    private bool IsLaunchingAnimationPlaying()
    {
        return mLaunchCameraAnimation.IsPlaying(CAMERA_LAUNCHING_CLIP);
    }

    private IEnumerator LaunchTrainingAnimation(DLFSkillDefiition skill)
    {
        // Polls once per frame while the launch clip plays, and bails out if the animation is
        // marked finished in the meantime.
        while (IsLaunchingAnimationPlaying() && !mFinished)
        {
            yield return 0;
        }
        if (mFinished)
        {
            yield break;
        }
        // The first action runs only when a player dragon exists, and it starts at once with no
        // delay.
        if (mDragon != null) 
        {
            mNeedStopAnimation = false;
            mPlayerController = mDragon.GetComponent<DLFDragonController>();
            mEnemyController = mDummyDragon.GetComponent<DLFDragonController>();
            mPlayerController.Init(mTrainingCamera);
            mEnemyController.Init(mTrainingCamera);
            _skill = skill;
            OnActionSwitched(false);
        }
    }

    public void SetAnimatingFinished()
    {
        mFinished = true;
    }

    private void OnActionSwitched(bool _delayRequired)
    {
        if (mFinished || IsDisposed)
        {
            return;
        }
        if (_delayRequired)
        {
            StartCoroutine(DelayActionCoroutine());
        }
        else
        {
            PerformAction();
        }
    }

    private IEnumerator DelayActionCoroutine()
    {
        yield return new WaitForSeconds(SKILL_ACTIONS_INTERVAL);
        // After the delay, the next action runs only if the previous effect's Animation has
        // stopped playing; otherwise nothing reschedules and the loop ends here.
        if (_battleFxController == null || !(_battleFxController.GetComponent<Animation>()).isPlaying)
        {
            PerformAction();
        }
    }

    private void PerformAction()
    {
        if (mNeedStopAnimation || (_skill == null))
        {
            return;
        }
        // The skill prefab is fetched from storage for every action. A new effect view is created
        // under the player pivot, and its completion delegate chains the next switch with a delay.
        mSkillPrefab = this.Use<IResourceStorage>().Get<GameObject>(_skill.ActionPrefab);
        _battleFxController = this.Use<ViewCreation.IViewFactory>().CreateView<DLFBattleFXController>(mPlayerPivot, mSkillPrefab, null);
        _battleFxController.Setup(mPlayerController, mEnemyController, delegate
        {
            OnActionSwitched(true);
        });
    }

    public override ViewType ViewType
    {
        get
        {
            return ViewType.ChildComponent;
        }
    }

    protected override void OnDispose()
    {
        // Only the effect controller currently referenced is destroyed.
        if (_battleFxController != null)
        {
            Destroy(_battleFxController.gameObject);
            _battleFxController = null;
        }
        if (mSkillPrefab != null)
        {
            // Callbacks are removed and the prefab is unloaded by name before unused resources are
            // cleared and coroutines stopped.
            string skillPreafabName = mSkillPrefab.name;
            mSkillPrefab = null;
            this.Use<IResourceStorage>().RemoveCallBacks(skillPreafabName, null);
            this.Use<IResourceStorage>().Unload(skillPreafabName);
        }
        this.Use<IResourceStorage>().ClearUnused();
        UWP.UWPWrapper.UnloadUnusedAssets(this);
        StopAllCoroutines();
        base.OnDispose();
    }

}

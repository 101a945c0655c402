using System;
using UnityEngine;

/// <summary>
/// Loading screen between the map or league and a battle: both players' names and avatars, and
/// the begin, waiting and final animations, each reporting its end through the given callback.
/// Created as the loading dialog, from the prefab beside the main loading dialog's.
/// </summary>
[ResourcePath("Content/Prefabs/GUI/Loading/DLFScreenBattleLoading", true)]
public class DLFScreenBattleLoadingMediator : ViewBase, ILoadingDialog, IBackButtonHandler
{
    public enum ScreenState
    {
        BEGIN_ANIMATION,
        WAITING_LOADING,
        FINAL_ANIMATION
    }

    [SerializeField]
    private UILabel mPlayerNameLabel;
    [SerializeField]
    private UILabel mEnemyNameLabel;
    [SerializeField]
    private UITexture mPlayerAvatar;
    [SerializeField]
    private UITexture mEnemyAvatar;
    [SerializeField]
    private DLFScreenBattleLoadingAnimations mAnimations;

    public ScreenState State { get; private set; }

    public void Awake()
    {
        // Kept across the switch to the battle scene, which it covers while loading.
        DontDestroyOnLoad(gameObject);
    }

    public void Init(string _me, string _enemy, Texture _playerAvatar, Texture _enemyAvatar, ScreenState _state, Action _callBack = null)
    {
        mPlayerNameLabel.text = _me;
        mEnemyNameLabel.text = _enemy;
        // Avatars that are not loaded keep the prefab's picture.
        if (_playerAvatar != null)
            mPlayerAvatar.mainTexture = _playerAvatar;
        if (_enemyAvatar != null)
            mEnemyAvatar.mainTexture = _enemyAvatar;
        ChangeScreenState(_state, _callBack);
    }

    public void ChangeScreenState(ScreenState _state, Action _callBack)
    {
        State = _state;
        mAnimations.ChangeState(_state, _callBack);
    }

    public override ViewType ViewType
    {
        get { return ViewType.Screen; }
    }

    /// <summary>
    /// Left empty: the battle can't be left while it loads.
    /// </summary>
    public void OnBackButton()
    {
    }
}

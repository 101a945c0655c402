/*
 * A button that shows one dragon's name, level, icon and current activity. Init stores the model,
 * fills the widgets and subscribes to the model's name, level, state and activity events, each of
 * which refreshes the display. OnDispose removes the same four handlers before clearing Dragon, so
 * it relies on Init having run. The two handler methods exist only because the events pass
 * different argument types.
 */
using System;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(DragonButtonMediator), "DragonButton")]
public class DragonButtonMediator : ViewBaseForViewModel<ViewModelBase> {
    #region Fields

    [SerializeField]
    private UIButton mButton;

    [SerializeField]
    private UILabel mDragonNameLabel;

    [SerializeField]
    private TextureLoaderMediator mDragonImage;

    [SerializeField]
    private UISprite mObstacleImage;
    [SerializeField]
    private UISprite mTrainingImage;
    [SerializeField]
    private UISprite mBreedingImage;
    [SerializeField]
    private UISprite mEvolutionImage;

    [SerializeField]
    private UILabel mLevelLabel;

    #endregion

    public DragonObjectModel Dragon { get; private set; }

    /// <summary>
    /// Subscriptions made here are undone in OnDispose, so calling Init twice without disposing
    /// leaves duplicate handlers on the first model.
    /// </summary>
    public void Init(DragonObjectModel _dragonModel) {
        Dragon = _dragonModel;
        UpdateDragonInfo();
        mDragonImage.LoadTexture(Dragon.Definition.IconNameId);
        Dragon.OnNameChanged += OnDragonModelChanged;
        Dragon.OnLevelChanged += OnDragonModelChanged;
        Dragon.OnStateIdChanged += OnDragonStateChanged;
        Dragon.OnActivityChanged += OnDragonModelChanged;
    }

    private void OnDragonModelChanged(GameModelEvent _event) {
        UpdateDragonInfo();
    }

    private void OnDragonStateChanged(ObjectModelEvent _event) {
        UpdateDragonInfo();
    }

    private void UpdateDragonInfo() {
        mDragonNameLabel.text = Dragon.Name;
        mLevelLabel.text = Dragon.Level.ToString();

        // With no activity only the level label shows; otherwise the level is hidden and at most
        // one of the four activity sprites shows.
        DragonObjectModel.Activity? activity = Dragon.ActivityType;

        NGUITools.SetActive(mLevelLabel.gameObject, !activity.HasValue);

        NGUITools.SetActive(mObstacleImage.gameObject, activity == DragonObjectModel.Activity.Obstacle && activity.HasValue);
        NGUITools.SetActive(mBreedingImage.gameObject, activity == DragonObjectModel.Activity.Breeding && activity.HasValue);
        NGUITools.SetActive(mTrainingImage.gameObject, activity == DragonObjectModel.Activity.Training && activity.HasValue);
        NGUITools.SetActive(mEvolutionImage.gameObject, activity == DragonObjectModel.Activity.Evolution && activity.HasValue);
    }


    /// <summary>
    /// The handler receives this button, so one handler can serve many dragon buttons mapped
    /// through the same EventMap.
    /// </summary>
    public void ListenButtonClick(EventMap events, Action<DragonButtonMediator> handler) {
        events.Map(mButton.onClick, () => handler(this));
    }

    public override ViewType ViewType {
        get { return ViewType.ChildComponent; }
    }

    protected override void OnDispose() {
        Dragon.OnNameChanged -= OnDragonModelChanged;
        Dragon.OnLevelChanged -= OnDragonModelChanged;
        Dragon.OnStateIdChanged -= OnDragonStateChanged;
        Dragon.OnActivityChanged -= OnDragonModelChanged;
        Dragon = null;
        base.OnDispose();
    }
}

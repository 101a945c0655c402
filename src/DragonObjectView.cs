/*
 * Presents a dragon model on the map. It subscribes to the model's feed, evolution and activity
 * events, and once the game object exists it drives the Creature component's Grow value and Evolve
 * call from the model. After init it asks the nursery view for a growth effect (state 0) or an egg
 * effect (state 1), and hands itself to its home location view or to its activity location view.
 * Prefab and preview names gain a Grown suffix above level 3 when such an asset exists. Eggs get a
 * shared loading preview, with a progress timer in state 0.
 */
using System;
using UnityEngine;

public class DragonObjectView : ObjectView<DragonObjectModel>
{
    private const string PREVIEW_SUFFIX = "Preview";
    private const string GROWN_SUFFIX = "Grown";

    public Creature Creature { get; private set; }
    /// <summary>
    /// Last value passed to SetTimerVisible, kept so CreateGameViewEffects can show the timer again
    /// after effects are rebuilt.
    /// </summary>
    private bool _timerVisible;

    public DragonObjectView(DragonObjectModel model, IServiceContainer container) : base(model, container)
    {
        // Each handler added here is removed again in Destroy.
        Model.OnFeedCounterChanged += FeedCounterChangedHandler;
        Model.OnEvolutionCounterChanged += HandleEvolutionCounterChanged;
        Model.OnActivityChanged += OnActivityChanged;
    }

    private void OnActivityChanged(GameModelEvent obj)
    {
        // An activity change rebuilds the whole view, because InitDone chooses the location view
        // from ActivityType.
        Use<IGameObjectsMediator>().RecreateView(Model, false);
    }

    protected override void InitDone()
    {
        base.InitDone();
        // Only a NurseryMapObjectView at LocationId reacts; any other view casts to null and is
        // skipped.
        if (Model.StateId == 0)
        {
            var mapObjectView = Use<IMapView>().GetView(Model.LocationId) as NurseryMapObjectView;

            if (mapObjectView != null)
                mapObjectView.SetGrowthEffect(true);
        }
        else if (Model.StateId == 1)
        {
            var mapObjectView = Use<IMapView>().GetView(Model.LocationId) as NurseryMapObjectView;

            if (mapObjectView != null)
                mapObjectView.SetEggEffect(true);
        }

        // With no activity the dragon goes to its home location; during an activity it goes to the
        // activity location.
        var dragonLocationView = Model.ActivityType == null
            ? Use<IMapView>().GetView(Model.LocationId) as IDragonLocationView
            : Use<IMapView>().GetView(Model.ActivityLocationId) as IDragonLocationView;

        if (dragonLocationView != null)
            dragonLocationView.SetDragon(this);
   }

    public override void Destroy()
    {
        base.Destroy();
        // Handlers are removed through _model after base.Destroy; if _model is null, nothing is
        // unsubscribed.
        var dragon = _model;
        if (dragon != null)
        {
            dragon.OnFeedCounterChanged -= FeedCounterChangedHandler;
            dragon.OnEvolutionCounterChanged -= HandleEvolutionCounterChanged;
            dragon.OnActivityChanged -= OnActivityChanged;
        }
        Creature = null;
    }

    private void HandleEvolutionCounterChanged(GameModelEvent source)
    {
        var dragon = _model;
        if (dragon != null)
        {
            // Deferred until the game object exists so that GetScripts has set Creature; nothing
            // happens while the counter is 0 or the creature already reports Evolved.
            WhenInstantiated(() =>
            {
                if (Creature != null && dragon.EvolutionCounter > 0 && !Creature.Evolved)
                {
                    Creature.Evolve();
                }
            });
        }
    }

    public override void Init(Action<IObjectView> done)
    {
        var dragon = Model;
        if (dragon != null)
        {
            // Eggs and state 1 dragons call done here, right after base.Init.
            if (dragon.StateId == 0 ||
                dragon.StateId == 1)
            {
                base.Init(done);
                if (done != null)
                    done(this);
                return;
            }
        }
        base.Init(done);
    }

    public override string StatePrefabId
    {
        get
        {
            var id = base.StatePrefabId;
            var dragon = _model;
            // Example: at level 4, with an asset named base id plus Grown, that name is used; at
            // level 3, or when the asset is missing, the base id is kept.
            if (dragon.Level > 3 && HaveGrownVersion)
                return id + GROWN_SUFFIX;
            return id;
        }
    }

    public bool HaveGrownVersion
    {
        get
        {
            string grownPrefabName = base.StatePrefabId + GROWN_SUFFIX;
            if (ResourceStorage.Instance.AssetExists(grownPrefabName))
            {
                return true;
            }
            return false;
        }
    }

    public static string GetGrownPrefabName(string prefabId)
    {
        // Unlike StatePrefabId, this ignores the level and only checks whether the grown asset
        // exists.
        string grownPrefabName = prefabId + GROWN_SUFFIX;
        if (ResourceStorage.Instance.AssetExists(grownPrefabName))
        {
            return grownPrefabName;
        }
        return prefabId;
    } 

    public void GrownStateChanged()
    {
        // Replaces this view with a new one from the map factory so StatePrefabId is evaluated
        // again. The old view leaves the map before it is destroyed, and the new one is
        // initialised without a callback before it is added.
        Use<IMapView>().RemoveObjectView(this);
        Destroy();
        var view = Use<IMapFactory>().CreateView(Model);
        view.Init(null);
        Use<IMapView>().AddObjectView(view);
    }

    protected override void CreatePreview()
    {
        // An existing preview is kept, so repeated calls create only one.
        if (PreviewInstance != null)
            return;

        var dragon = Model;
        if (dragon != null && dragon.IsEgg)
        {
            var prefab = ResourceStorage.Instance.Get<GameObject>("Loading_Egg");
            PreviewInstance = CreateInstanceFromPrefab(prefab);

            if (dragon.StateId == 0)
            {
                var effectGo = CreateEffect("ProgressBarEffect");
                _viewEffects.Add("ProgressBarEffect", effectGo.GetComponent<ViewStateEffectManager>());
                var timer = effectGo.GetComponent<ProgressBarTimer>();
                // Passes elapsed time and remaining time; for example, a state that started 60 s
                // ago and expires in 240 s gives 60 and 240.
                timer.EnableEffect(TimeProvider.Instance.GetTime() - dragon.StateStartDate, dragon.StateExpiresDate - TimeProvider.Instance.GetTime());
            }
        }
    }

    protected override void CreateGameViewEffects()
    {
        base.CreateGameViewEffects();

        // Shows the progress timer again on rebuilt effects if it was visible before, and marks it
        // active on start.
        if (_timerVisible && _model.StateId == 0 &&
            _viewEffects.ContainsKey("ProgressBarEffect"))
        {
            var timer = _viewEffects["ProgressBarEffect"] as ProgressBarTimer;
            if (timer != null)
                timer.mActiveOnStart = true;
            SetTimerVisible(true);
        }
    }

    protected override void CreateGameView(Action done)
    {
        base.CreateGameView(() =>
        {
            // done runs first. Afterwards, if the current screen is a ScreenDragonMediator showing
            // this dragon's habitat, the dragon's game object is deactivated.
            done();

            if (GuiManager.I.Screen != null && GuiManager.I.Screen.Current != null)
            {
                var screen = GuiManager.I.Screen.Current as ScreenDragonMediator;
                if (screen != null && this.Model.LocationId == screen.HabitatView.Model.ItemId)
                {
                    if (_gameObject != null)
                    {
                        _gameObject.SetActive(false);
                    }
                }
            }
        });
    }

    public override void SetTimerVisible(bool visible)
    {
        _timerVisible = visible;
        base.SetTimerVisible(visible);
    }
    
    protected void FeedCounterChangedHandler(GameModelEvent @event)
    {
        // Events for other models are ignored; GetScripts builds its event from _model so this
        // check passes.
        if (_model == @event.Model)
        {
            var dragon = _model;
            if (dragon == null)
                return;

            var level = dragon.Level;
            if (Creature != null)
                Creature.Grow = LevelToGrow(level);
        }
    }
    
    protected override void GetScripts(GameObject obj)
    {
        base.GetScripts(obj);
        if (obj == null)
            return;
        // The creature may sit on a child of the prefab root. Both handlers then run once so the
        // newly loaded creature picks up the current Grow and evolution.
        Creature = obj.GetComponentInChildren<Creature>();

        var modelEvent = new GameModelEvent(_model, null);
        FeedCounterChangedHandler(modelEvent);
        HandleEvolutionCounterChanged(modelEvent);
    }
    
    public static float LevelToGrow(int level)
    {
        // Maps level 1 to 5 linearly onto Grow 1 to 0: level 1 gives 1, level 3 gives 1 - 0.5 =
        // 0.5, level 5 or more gives 0, and levels below 1 clamp to 1.
        return 1f - Mathf.Clamp((level - 1f) / 4f, 0f, 1f);
    }

    public static string GetPreviewId(DragonObjectModel dragon)
    {
        if (dragon == null) throw new ArgumentException("_dragon");
        // Requests the grown preview only above level 3, as StatePrefabId does.
        return GetPreviewId(dragon.Definition, dragon.Level > 3);
    }
    
    public static string GetPreviewId(DragonDefinition dragonDef, bool getGrown = true)
    {
        if (dragonDef == null) throw new ArgumentException("_dragonDef");
        
        // Uses the last ViewStates entry; an empty list gives index -1 and the lookup throws.
        int lastStateIndex = dragonDef.ViewStates.Count - 1;
        string result = dragonDef.ViewStates[lastStateIndex].Uri + PREVIEW_SUFFIX;
        
        if (getGrown)
        {
            string grownResult = result + GROWN_SUFFIX;
            if (ResourceStorage.Instance.AssetExists(grownResult))
            {
                return grownResult;
            }
        }
        return result;
        
    }
}

/*
 * Keeps map views in step with the models pool. Once the service container is set, it subscribes
 * to object creation and removal. A created model gets a view when visible, a removed one loses
 * its view, and dragon models are also wired to location, activity and state events. Dragon state
 * changes toggle growth and egg effects on the nursery view at the dragon's location. Location
 * changes create or refresh dragon views and ask the target habitat to restore its dragons.
 * RecreateAll rebuilds every view in time-sliced batches behind a loading dialog.
 */
using UnityEngine;
using System;
using System.Linq;
using Assets.Scripts.Processing;

public class GameObjectsMediator : ServiceBase, IGameObjectsMediator
{
    /// <summary>
    /// One thirtieth of 1000, about 33.3, handed to the time-limited processor as the quotum for
    /// each batch of view rebuilds.
    /// </summary>
    private const float RecreatingTimeQuotum = 1000/30f;

    public GameObjectsMediator()
    {
    }

    public override void OnContainerSet()
    {
        base.OnContainerSet();
        // Services are resolved through the container, so subscribing has to wait until the
        // container is set.
        this.Use<IDataCenter>().ModelsPool.OnObjectCreated += ObjectCreatedHandler;
        this.Use<IDataCenter>().ModelsPool.OnObjectRemoved += ObjectRemovedHandler;
    }

    private DragonObjectView InitDragonView(DragonObjectModel dragonModel, Action<IObjectView> done)
    {
        var dragonView = new DragonObjectView(dragonModel, Container);

        // The done callback receives the dragon view itself, not the argument Init passes back.
        dragonView.Init(v =>
            {
                if (done != null)
                {
                    done(dragonView);
                }
            });

        return dragonView;
    }
    
    public IObjectView RecreateView(IObjectModel model, bool ignoreVisibility = false)
    {
        // An invisible model loses any view it had and null is returned; ignoreVisibility forces a
        // view anyway.
        if (model.IsVisible || ignoreVisibility)
        {
            return GetOrCreateView(model);
        }

        DeleteView(model);
        return null;
    }

    private IObjectView GetOrCreateView(IObjectModel model)
    {
        // Views are keyed by item id, so an existing view is reused rather than duplicated.
        if (this.Use<IMapView>().HasView(model.ItemId))
        {
            return this.Use<IMapView>().GetView(model.ItemId);
        }

        var objectView = this.Use<IMapFactory>().CreateView(model);
        // The new view is initialised before it is added to the map view.
        objectView.Init(null);
        this.Use<IMapView>().AddObjectView(objectView);
        return objectView;
    }

    private void DeleteView(IObjectModel model)
    {
        if (!this.Use<IMapView>().HasView(model.ItemId))
        {
            return;
        }

        var objecView = this.Use<IMapView>().GetView(model.ItemId);

        // The state prefab resource is released before the view is removed and destroyed.
        this.Use<IResourceStorage>().ReleaseResourceByKey(objecView.StatePrefabId, false);
        this.Use<IMapView>().RemoveObjectView(objecView);
        objecView.Destroy();
    }
    
    public void RecreateAll(Action callBack)
    {
        // Islands have creation order -1 and everything else 0, so islands are rebuilt first.
        // OrderBy keeps the pool order among equal keys.
        var allObjects = this.Use<IDataCenter>().ModelsPool.GetObjects<IObjectModel>(null, null).OrderBy(p => this.Use<IMapFactory>().GetViewCreationOrder(p)).ToList();

        DialogLoadingMediator loadingDialog = this.Use<IGuiManager>().CreateLoadingDialog<DialogLoadingMediator>();
        this.Use<ITimeLimitedProcessingService>()
            .Process<IObjectModel>(allObjects, RecreatingTimeQuotum,
            viewModel => { RecreateView(viewModel); },
            progress =>
            {
                if (loadingDialog != null)
                {
                    loadingDialog.Progress = progress;
                }
                else
                {
                    DebugLogs.D.LogError("Scripts", "loadingDialog is null");
                }
            }, callBack);

        this.Use<IResourceStorage>().ClearUnused();
    }
    
    private void ObjectCreatedHandler(GameModelEvent gameModelEvent)
    {
        var objectModel = gameModelEvent.Model;
        if (objectModel == null)
        {
            throw new Exception("No such object!");
        }

        // Only dragon models get these subscriptions; ObjectRemovedHandler removes the same three.
        if (objectModel is DragonObjectModel)
        {
            var dragonsModel = objectModel as DragonObjectModel;
            dragonsModel.OnLocationChanged += LocationChangedHandler;
            dragonsModel.OnActivityChanged += ActivityChangedHandler;
            dragonsModel.OnStateIdChanged += DragonStateChanded;
        }

        RecreateView(objectModel);
    }

    private void DragonStateChanded(ObjectModelStateChangedEvent evt)
    {
        var model = evt.Model as DragonObjectModel;
        // State 1 switches the growth effect off unless another dragon in the nursery is still in
        // state 0, and switches the egg effect on.
        if (model.StateId == 1)
        {
            var nurseryView = this.Use<IMapView>().GetView(model.LocationId) as NurseryMapObjectView;
            if (nurseryView == null)
            {
                return;
            }

            var nurseryModel = nurseryView.Model;
            if (nurseryModel == null)
            {
                return;
            }

            var hasAnotherDragons = false;
            var dragonIds = nurseryModel.DragonsId;
            foreach (var dragonId in dragonIds)
            {
                var dragonView = this.Use<IMapView>().GetView(dragonId);
                if (dragonView != null)
                {
                    hasAnotherDragons |= dragonView.Model.StateId == 0 &&
                                         dragonView.Model.ItemId != model.ItemId;
                }
            }

            if (!hasAnotherDragons)
            {
                nurseryView.SetGrowthEffect(false);
            }

            nurseryView.SetEggEffect(true);
        }
        else if (model.StateId == 2 && evt.PreviousStateId < 2)
        {
            // Reaching state 2 from a lower state switches the egg effect off unless another
            // dragon there is still in state 1.
            var nurseryView = this.Use<IMapView>().GetView(model.LocationId) as NurseryMapObjectView;
            if (nurseryView == null)
            {
                return;
            }

            var nurseryModel = nurseryView.Model;
            if (nurseryModel == null)
            {
                return;
            }

            var hasAnotherDragons = false;
            var dragonIds = nurseryModel.DragonsId;
            foreach (var dragonId in dragonIds)
            {
                var dragonView = this.Use<IMapView>().GetView(dragonId);
                if (dragonView != null)
                {
                    hasAnotherDragons |= dragonView.Model.StateId == 1 &&
                                         dragonView.Model.ItemId != model.ItemId;
                }
            }

            if (!hasAnotherDragons)
            {
                nurseryView.SetEggEffect(false);
            }
        }
    }

    private void ObjectRemovedHandler(GameModelEvent _event)
    {
        var objectModel = _event.Model;
        if (objectModel == null)
        {
            throw new Exception("Can't delete object!");
        }

        if (objectModel is DragonObjectModel)
        {
            var dragonsModel = objectModel as DragonObjectModel;
            dragonsModel.OnLocationChanged -= LocationChangedHandler;
            dragonsModel.OnActivityChanged -= ActivityChangedHandler;
            dragonsModel.OnStateIdChanged -= DragonStateChanded;

            // A dragon removed in state 1 leaves the egg effect on only if another state-1 dragon
            // remains. These dragons are checked in the models pool, not through views.
            if (dragonsModel.StateId == 1)
            {
                var nurseryView = this.Use<IMapView>().GetView(dragonsModel.LocationId) as NurseryMapObjectView;
                if (nurseryView != null)
                {
                    var nurseryModel = nurseryView.Model;
                    var hasAnotherDragons = false;
                    foreach (var dragonId in nurseryModel.DragonsId)
                    {
                        var dragonModel = this.Use<IDataCenter>().ModelsPool.GetObjectModel(dragonId);
                        if (dragonModel != null)
                        {
                            hasAnotherDragons |= dragonModel.StateId == 1 &&
                                                 dragonModel.ItemId != dragonsModel.ItemId;
                        }
                    }

                    nurseryView.SetEggEffect(hasAnotherDragons);
                }
            }
        }

        DeleteView(objectModel);
    }

    private void HandleChangeLocation(IObjectView view)
    {
        var dragonView = view as DragonObjectView;
        if (dragonView == null)
        {
            return;
        }

        var dragonModel = dragonView.Model;
        if (dragonModel == null)
        {
            return;
        }

        // The habitat is found by the dragon's LocationId; a location that is not a habitat view
        // is ignored.
        var habitat = this.Use<IMapView>().GetView(dragonModel.LocationId) as HabitatMapObjectView;
        if (habitat == null)
        {
            return;
        }

        habitat.RestoreDragons();
    }

    private void LocationChangedHandler(GameModelEvent e)
    {
        var viewModel = this.Use<IMapView>().GetView(e.Model.ItemId);
        if (viewModel == null)
        {
            // With no view yet, a dragon model carried in the event args gets a new view. That
            // view is added at once and again from the Init callback; TryAddView skips the second
            // add when the view id is already present.
            if (e.Args != null && e.Args.ContainsKey("model") &&
                e.Args["model"] is DragonObjectModel)
            {
                TryAddView(
                    InitDragonView(
                        (DragonObjectModel) e.Args["model"],
                        v =>
                        {
                            TryAddView(v);
                            HandleChangeLocation(v);
                        }
                    ));
            }
        }
        else
        {
            var dragonView = viewModel as DragonObjectView;
            if (dragonView == null)
            {
                // An existing view for this event must be a dragon view.
                throw new Exception("Location changed is dragon only event");
            }

            HandleChangeLocation(dragonView);

            // For a view that is not yet initialised, location handling runs before Init.
            if (!dragonView.Initialized)
            {
                dragonView.Init(null);
            }
        }
    }

    private void TryAddView(IObjectView view)
    {
        if (view != null && this.Use<IMapView>().GetView(view.ViewId) == null)
        {
            this.Use<IMapView>().AddObjectView(view);
        }
    }


    private void ActivityChangedHandler(GameModelEvent _event)
    {
        var dragonModel = _event.Model as DragonObjectModel;
        if (dragonModel == null)
        {
            return;
        }

        // RecreateView returns null when the dragon is not visible, and that null is still passed
        // to SetDragon on the view at CurrentLocationId.
        var dragonView = RecreateView(dragonModel) as DragonObjectView;
        if (dragonView != null)
        {
            HideDragon(dragonView);
        }

        var locationView = this.Use<IMapView>().GetView(dragonModel.CurrentLocationId) as IDragonLocationView;
        if (locationView == null)
        {
            return;
        }

        locationView.SetDragon(dragonView);
    }

    private void HideDragon(DragonObjectView dragonView)
    {
        // A view whose game instance does not exist yet is left as it is.
        if (dragonView.GameInstance == null)
        {
            return;
        }

        dragonView.GameInstance.transform.parent = null;
        dragonView.GameInstance.SetActive(false);
    }
}

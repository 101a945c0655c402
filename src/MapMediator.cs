/*
 * Links the map model to the map view: each model creation builds, registers and initialises a
 * view, and each removal destroys the matching view. Before the view is built, creation also
 * schedules local notifications for timers still running on breeding places, buildings under
 * construction and filling habitats. For farm and nursery views it subscribes to their events so
 * timer visibility and egg or growth effects are passed on to the crop or dragon views they hold.
 * Both handlers are attached in the constructor, so events raised before construction are not
 * seen.
 */
using System;
using System.Collections.Generic;


public class MapMediator : ServiceBase
{
    private readonly IMapModel _mapModel;
    private readonly MapView _mapView;
    private readonly IMapFactory _factory;

    public MapMediator(IMapModel mapModel, MapView mapView, IMapFactory factory)
    {
        _mapModel = mapModel;
        _mapView = mapView;
        _factory = factory;

        _mapModel.OnObjectCreated += OnObjectCreated;
        _mapModel.OnObjectRemoved += OnObjectRemoved;
    }

    private void OnObjectCreated(GameModelEvent _event)
    {
        MapObjectModel model = _mapModel.GetObjectModel(_event.Id);

        // A breeding place in state 3 gets a notification for its remaining time. No notification
        // is made once the expiry has passed.
        if (model is BreedingPlaceMapObjectModel && model.StateId == 3)
        {
            double selectionTime = model.StateExpiresDate - TimeProvider.Instance.GetTime();
            if (selectionTime > 0)
            {
                NotificationManager.Instance.MakeNotification(NotificationManager.NotificationType.SELECTION_COMPLETE,
                    model.ItemId, null, selectionTime);
            }
        }
        // Buyable objects in state 0 get a notification for when their build time ends, labelled
        // with the definition name.
        if (model.Definition.Buyable && model.StateId == 0)
        {
            double buildingTime = model.StateExpiresDate - TimeProvider.Instance.GetTime();
            if (buildingTime > 0)
            {
                NotificationManager.Instance.MakeNotification(NotificationManager.NotificationType.BUILDING_COMPLETE,
                    model.ItemId, model.Definition.Name, buildingTime);
            }
        }
        if (model is HabitatMapObjectModel)
        {
            HabitatMapObjectModel habitat = model as HabitatMapObjectModel;
            // The time until full is computed only for habitats in state 2 or 3. A zero Rate
            // leaves the time at 0, so no notification is made.
            if (model.StateId == 2 || model.StateId == 3)
            {
                double time = 0.0;
                if (habitat.Rate != 0)
                {
                    // The missing cash divided by the rate is taken as minutes and converted to
                    // milliseconds after CashChangedTime. For example, MaxCash 100, TempCash 40
                    // and Rate 2 give 30 minutes, or 1,800,000 ms after CashChangedTime, minus the
                    // time already elapsed.
                    time = (habitat.CashChangedTime.AddMilliseconds(
                        (habitat.MaxCash - habitat.TempCash) / habitat.Rate * 60000d) - DateTime.Now).TotalMilliseconds;
                }
                if (time > 0)
                {
                    NotificationManager.Instance.MakeNotification(NotificationManager.NotificationType.HABITAT_FULL,
                        habitat.ItemId, habitat.Definition.Name, time);
                }
            }
        }

        MapObjectView mov = _factory.CreateView(model);

        // The view is added to the map view before Init, so lookups through _mapView.GetView can
        // find it during initialisation.
        _mapView.AddObjectView(mov);
        mov.Init(v =>
        {
            // Substitution dragons are set in the Init callback, after the obstacle view has
            // finished initialising.
            if (mov is DragonObstacleMapObjectView)
            {
                (mov as DragonObstacleMapObjectView).SetSubstitutionDragons();
            }
        });

        FarmMapObjectView farmView = mov as FarmMapObjectView;
        if(farmView != null)
        {
            farmView.OnTimerVisibilityChanged += (bool _visible) =>
            {
                FarmMapObjectModel farmModel = farmView.Model as FarmMapObjectModel;
                if (farmModel != null)
                {
                    int cropId = farmModel.CropId;
                    // A CropId of 0 means the farm holds no crop, so there is no crop view to
                    // update.
                    if (cropId == 0)
                    {
                        return;
                    }

                    CropObjectView cropView = _mapView.GetView(cropId) as CropObjectView;
                    if(cropView != null)
                    {
                        cropView.SetTimerVisible(_visible);
                    }
                }
            };
        }

        NurseryMapObjectView nurseryView = mov as NurseryMapObjectView;
        if (nurseryView != null)
        {
            nurseryView.OnTimerVisibilityChanged += (bool _visible) =>
            {
                NurseryMapObjectModel nurseryModel = nurseryView.Model;
                if (nurseryModel != null)
                {
                    List<int> dragonsId = nurseryModel.DragonsId;

                    // Timer visibility is copied to every dragon view in the nursery whose view
                    // currently exists.
                    foreach(int id in dragonsId)
                    {
                        ObjectView objView = _mapView.GetView(id);
                        if (objView != null)
                        {
                            objView.SetTimerVisible(_visible);
                        }
                    }
                }
            };

            nurseryView.OnViewEffectsCreated += () => 
            {
                NurseryMapObjectModel nurseryModel = nurseryView.Model;
                if(nurseryModel != null)
                {
                    List<int> dragonsId = nurseryModel.DragonsId;

                    bool findEgg = false;
                    foreach (int id in dragonsId)
                    {
                        ObjectView objView = _mapView.GetView(id);
                        if (objView != null)
                        {
                            // The egg effect is switched on when any held dragon's model is in
                            // state 1, and the growth effect when any is in state 0. This handler
                            // only turns the effects on.
                            findEgg |= objView.Model.StateId == 1;
                        }
                    }
                    if (findEgg)
                    {
                        nurseryView.SetEggEffect(true);
                    }

                    bool findBaby = false;
                    foreach (int id in dragonsId)
                    {
                        ObjectView objView = _mapView.GetView(id);
                        if (objView != null)
                        {
                            findBaby |= objView.Model.StateId == 0;
                        }
                    }
                    if(findBaby)
                    {
                        nurseryView.SetGrowthEffect(true);
                    }
                }

            };
        }
    }

    private void OnObjectRemoved(GameModelEvent _event)
    {
        ObjectView mov = _mapView.GetView(_event.Id);
        // The view is removed from the map view even when the lookup returned null, and it is
        // destroyed only when it exists.
        _mapView.RemoveObjectView(mov);
        if (mov != null)
        {
            mov.Destroy();
        }
    }

}

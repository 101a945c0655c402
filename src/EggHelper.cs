/*
 * Puts a dragon egg into a nursery or, when none has room, leads the player through dialogs toward
 * speeding up, upgrading, restoring or visiting a nursery elsewhere. PlaceEgg is the entry point:
 * it may first open the breeding cave screen, then picks the local nursery, another free nursery
 * or a dialog. Only the upgrade path keeps state: the callback and nursery id are saved once the
 * upgrade is confirmed, the upgrade-complete event starts a short timer, and the timer handler
 * runs the callback and clears both fields.
 */
using System;
using System.Linq;
using UnityEngine;

public class EggHelper : ServiceBase, IEggHelper
{
    /// <summary>
    /// Set only from the upgrade lambda in TryUpgradeNurcery and cleared after the timer runs it;
    /// while it is non-null, PlaceEgg throws.
    /// </summary>
    private Action<int> _savedCompleteAction;
    /// <summary>
    /// Nursery being upgraded; it is handed to the saved callback, then reset to -1.
    /// </summary>
    private int _nurceryId;

    /// <summary>
    /// False when the current archipelago has no nursery view or the view has no model; otherwise
    /// the definition's Upgradable flag.
    /// </summary>
    public bool CanUpgrade
    {
        get
        {
            var nursery = GetNurseryView(Use<INavigationService>().CurrentArchipelago);
            if (nursery == null)
                return false;
            if (nursery.Model == null)
                return false;

            return nursery.Model.Definition.Upgradable;
        }
    }

    public bool CanPlace
    {
        get
        {
            var nursery = GetNurseryView(Use<INavigationService>().CurrentArchipelago);
            if (nursery == null)
                return false;
            if (nursery.Model == null)
                return false;

            return nursery.Model.CanPlaceEgg;
        }
    }

    /// <summary>
    /// Checks the whole map, not just the current archipelago; only a positive nursery id counts as
    /// found.
    /// </summary>
    public bool CanPlaceEggAnywhere
    {
        get
        {
            return Use<ISharedLogicQuery>().Map.GetAvailableNurseryToPlaceEgg() > 0;
        }
    }

    public bool CanUpgradeIncubatorSomewhere
    {
        get
        {
            return Use<ISharedLogicQuery>().Map.GetAvailableToUpgradeNursery() > 0;
        }
    }

    public bool CanCleanRuinNursery
    {
        get
        {
            return Use<ISharedLogicQuery>().Map.GetAvailableRuinNursery(null) != null;
        }
    }

    private int? GetCurrentAvailableRuinNurceryId
    {
        get
        {
            return Use<ISharedLogicQuery>().Map.GetAvailableRuinNursery(Use<INavigationService>().CurrentArchipelago);
        }
    }

    /// <summary>
    /// complete may run at once with the local nursery's id, later after an upgrade or a confirmed
    /// dialog, or not at all; cancel is only passed to the upgrade flow. fromMarket skips the
    /// breeding-cave jump and the ruin dialog, and makes PlaceAnywhere ask first.
    /// </summary>
    public void PlaceEgg(Action<int> complete, Action cancel = null, bool fromMarket = false)
    {
        // A second call while an upgrade callback is pending fails rather than overwriting it.
        if (_savedCompleteAction != null)
            throw new Exception("Helper is busy");

        DebugLogs.D.Log("Common", "Place egg");

        var archipelago = Use<INavigationService>();

        // Opens the breeding cave screen first, except for market purchases and during an
        // archipelago switch.
        if (!fromMarket && !archipelago.IsSwithchingArchipelagoProcess)
        {
            GoToBreed(archipelago);
        }

        var nursery = GetNurseryView(archipelago.CurrentArchipelago);
        if (nursery != null && nursery.CanPlaceEgg)
        {
            complete(nursery.Model.ItemId);
        }
        else if (CanPlaceEggAnywhere)
        {
            // A free nursery anywhere on the map is preferred over upgrading or speeding up the
            // local one.
            PlaceAnywhere(complete, fromMarket);
        }
        else if (nursery == null)
        {
            NoNurceryProcess();
        }
        else
        {
            var nurceryModel = nursery.Model;

            // Full nursery: first offer to speed up eggs, then an upgrade, then a ruin elsewhere
            // or a plain notice.
            if (nurceryModel.IsAnyToSpeedUp)
            {
                AskNeedToSpeedupEggs(nursery);
            }
            else if (nurceryModel.Definition.Upgradable)
            {
                TryUpgradeNurcery(complete, cancel, nurceryModel, nursery);
            }
            else
            {
                if (!fromMarket && CanCleanRuinNursery)
                {
                    AskGotoAnotherArchipelago("need_nursery_restore_to_place");
                }
                else
                {
                    GoToBuilding(nursery);
                    Use<IGuiManager>().ShowDialog<DialogYesNoMediator>()
                                .InitOK(Locale.Instance.GetString("no_place_title"),
                                                Locale.Instance.GetString("not_enough_space_in_nursery_unupgradable"),
                                                "close");
                }
            }

        }
    }

    /// <summary>
    /// Takes the first breeding place whose map view exists and which the archipelago index lists
    /// under the current archipelago, then selects it and opens its screen; returns quietly if none
    /// is found or its view has no model.
    /// </summary>
    private void GoToBreed(INavigationService archipelago)
    {
        var index = Use<IDataCenter>().ArchipelagosIndex;
        var breedCave = Use<IDataCenter>()
                        .ModelsPool
                        .GetObjects<BreedingPlaceMapObjectModel>()
                        .FirstOrDefault(obj => obj.MapView != null && index.HasItem(archipelago.CurrentArchipelago, obj.ItemId));

        if (breedCave == null)
            return;

        var view = (BreedingPlaceMapObjectView)breedCave.MapView.GetView(breedCave.ItemId);

        if (view == null || view.Model == null)
            return;

        archipelago.SelectObject(breedCave.ItemId);

        GuiManager.I.ShowScreen<ScreenBreedingCaveMediator>().Init(view);
    }

    /// <summary>
    /// The fields are set and the event subscribed only inside the lambda given to InitUpgrade, so
    /// until MarketController calls it the helper stays free.
    /// </summary>
    private void TryUpgradeNurcery(Action<int> complete, Action cancel, NurseryMapObjectModel nurceryModel, NurseryMapObjectView nurseryView)
    {
        MarketController.I.InitUpgrade(nurceryModel, () =>
        {
            _savedCompleteAction = complete;
            _nurceryId = nurceryModel.ItemId;
            // NurseryUpgradeCompleteHandler removes this subscription itself, looking the model up
            // by _nurceryId.
            nurceryModel.OnUpgradeComplete += NurseryUpgradeCompleteHandler;

            GoToBuilding(nurseryView);

        }, null, cancel);
    }

    /// <summary>
    /// With a ruin nursery here, offers a speed-up if it is processing, else a restore. Without
    /// one, offers to jump to the first nursery outside this archipelago; if none exists, nothing
    /// is shown.
    /// </summary>
    private void NoNurceryProcess()
    {
        var ruinNursceryId = GetCurrentAvailableRuinNurceryId;

        if (ruinNursceryId != null)
        {
            var ruinNursery = Use<IDataCenter>().ModelsPool.GetObjectModel(ruinNursceryId.Value);

            if (ruinNursery.IsProcessing())
                AskNeedSpeedUpNurcery(ruinNursceryId.Value);
            else
                AskNeedBuildNursery();
        }
        else
        {
            IDataCenter dc = Container.Use<IDataCenter>();
            INavigationService nav = Container.Use<INavigationService>();
            ArchipelagosIndexModel index = dc.ArchipelagosIndex;
            NurseryMapObjectModel nursery = dc.ModelsPool.GetObjects<NurseryMapObjectModel>().FirstOrDefault((x) =>
            {
                return !index.HasItem(nav.CurrentArchipelago, x.ItemId);
            });
            if (nursery != null)
            {
                DialogYesNoMediator dlg = Use<IGuiManager>().ShowDialog<DialogYesNoMediator>();
                dlg.OnConfirm += (b) =>
                {
                    GoToNurseryAtAnotherArchipelagoAndTrySelect(nursery);
                };
                dlg.InitYesNo(Locale.Get("no_place_title"),
                                  Locale.Get("go_to_another_archipelago"),
                                  "go_to", "close");
            }
        }
    }
  
    /// <summary>
    /// Outside the market the id goes to the callback at once; from the market the callback runs
    /// only after the player confirms and the nursery is selected.
    /// </summary>
    private void PlaceAnywhere(Action<int> complete, bool fromMarket)
    {
        var nurseryId = Use<ISharedLogicQuery>().Map.GetAvailableNurseryToPlaceEgg();
        if (fromMarket)
        {
            var dlg = Use<IGuiManager>().ShowDialog<DialogYesNoMediator>();
            dlg.OnConfirm += (b) =>
            {
                GoToNurseryAtAnotherArchipelagoAndTrySelect(Use<IDataCenter>().ModelsPool.GetObjectModel(nurseryId) as MapObjectModel);
                complete(nurseryId);
            };
            dlg.InitYesNo(Locale.Get("no_place_title"),
                              Locale.Get("you_can_find_egg_at_another_archipelago"),
                              "go_to", "close");
        }
        else
        {
            complete(nurseryId);
        }
    }

    private void AskGotoAnotherArchipelago(string reasonKey)
    {
        var dlg = Use<IGuiManager>().ShowDialog<DialogYesNoMediator>();
        dlg.OnConfirm += (b) =>
        {
            GoToNurseryAtAnotherArchipelagoAndTryPlace();
        };
        dlg.InitYesNo(Locale.Get("no_place_title"),
                          Locale.Get(reasonKey),
                          "go_to", "close");
    }

    /// <summary>
    /// Centres the camera on the local nursery, or on a ruin nursery when there is none; the
    /// breeding is finished only if PlaceEgg's callback fires.
    /// </summary>
    public void TryUpgrade(int breedingCaveId, Action completeHandler = null)
    {
        var archipelago = Use<INavigationService>();

        var nursery = GetNurseryView(archipelago.CurrentArchipelago);
        var target = (IMapObjectView)nursery ?? GetRuinNursery();

        MoveCameraTo(target, true);

        PlaceEgg(
            (instance) =>
            {
                SharedLogicCommands.FinishBreeding(breedingCaveId);
                if (completeHandler != null)
                {
                    completeHandler();
                }
            });
    }

    /// <summary>
    /// Treats -1 from GetAvailableToUpgradeNursery as none and then falls back to a ruin nursery
    /// anywhere on the map.
    /// </summary>
    private void GoToNurseryAtAnotherArchipelagoAndTryPlace()
    {
        var id = Use<ISharedLogicQuery>().Map.GetAvailableToUpgradeNursery();

        if (id == -1)
        {
            var ruinNurceryId = Use<ISharedLogicQuery>().Map.GetAvailableRuinNursery(null);

            if (ruinNurceryId != null)
            {
                id = ruinNurceryId.Value;
            }
        }

        Use<INavigationService>().SelectObject(id);
        Use<INavigationService>().TryNavigateToMapObject();
    }

    private void GoToNurseryAtAnotherArchipelagoAndTrySelect(MapObjectModel model)
    {
        Use<INavigationService>().SelectObject(model.ItemId);
    }

    public void MoveToNursery()
    {
        GoToBuilding(GetNurseryView(string.Empty), true, false);
    }

    /// <summary>
    /// Null or empty means the current archipelago. Returns null when the map has no nursery there
    /// or its view is not a NurseryMapObjectView.
    /// </summary>
    private NurseryMapObjectView GetNurseryView(string archipelagoId)
    {
        if (string.IsNullOrEmpty(archipelagoId))
        {
            archipelagoId = Use<INavigationService>().CurrentArchipelago;
        }

        var nurceryId = Use<ISharedLogicQuery>().Map.TryFindNurseryInArhipelago(archipelagoId);

        if (!nurceryId.HasValue)
            return null;

        return Use<IMapView>().GetView(nurceryId.Value) as NurseryMapObjectView;
    }

    private void AskNeedToSpeedupEggs(NurseryMapObjectView view)
    {
        var gs = Use<IGuiManager>();

        var dlg = GuiManager.I.ShowDialog<DialogYesNoMediator>();

        dlg.InitYesNo(
            Locale.Instance.GetString("need_place"),
            Locale.Instance.GetString("need_place_in_nursery_max_level"),
            "go_to", "cancel_button");

        dlg.OnConfirm += (b) =>
        {
            gs.Dialog.CloseAll();
            GoToBuilding(view);
        };
    }

    private void AskNeedBuildNursery()
    {
        var mapView = Use<IMapView>();
        var camera = Use<IGameCamera>();
        var gs = Use<IGuiManager>();

        var dlg = GuiManager.I.ShowDialog<DialogYesNoMediator>();

        dlg.InitYesNo(
            Locale.Instance.GetString("need_nursery_restore"),
            Locale.Instance.GetString("need_nursery_restore_place_egg"),
            "yes", "no");

        dlg.OnConfirm += (b) =>
        {
            // The ruin is looked up by type id only when the player confirms, and the clean dialog
            // opens only if it is found.
            var nursery = mapView.FindByTypeId("ruin_nursery") as DragonObstacleMapObjectView;
            if (nursery != null)
                nursery.MoveCamera(camera);
            gs.Dialog.CloseAll();

            if (nursery != null)
                gs.ShowDialog<DialogObstacleCleanDragonSelectionMediator>(GuiManager.CurrentScreen).
                    Init(nursery.Model);
        };
    }

    private void AskNeedSpeedUpNurcery(int nurceryId)
    {
        var dlg = Use<IGuiManager>().ShowDialog<DialogYesNoMediator>();
        dlg.OnConfirm += (b) =>
        {
            var nursery = Use<IMapView>().GetView(nurceryId) as IMapObjectView;
            GoToBuilding(nursery);
        };
        dlg.InitYesNo(Locale.Get("no_place_title"),
                          Locale.Get("speed_up_build_incubator"),
                          "go_to", "close");
    }

    /// <summary>
    /// Does nothing for a null target; locateCamera picks LocateTo over MoveTo on the plane mover.
    /// </summary>
    private void MoveCameraTo(IMapObjectView target, bool locateCamera)
    {
        var cameraMover = Use<ICameraPlaneMover>();

        if (target == null)
            return;

        var position = target.CalcViewCenter();

        if (locateCamera)
            cameraMover.LocateTo(position);
        else
            cameraMover.MoveTo(position);
    }

    private IMapObjectView GetRuinNursery()
    {
        var id = Use<ISharedLogicQuery>().Map.GetAvailableRuinNursery(null);

        if (id == null)
        {
            return null;
        }

        return Use<IMapView>().GetView(id.Value) as IMapObjectView;
    }

    /// <summary>
    /// Does nothing for a null view. Dialogs close and the camera moves before the ownership check,
    /// so both happen even when the current screen already owns this view; only selection and the
    /// screen change are skipped then.
    /// </summary>
    public void GoToBuilding(IMapObjectView view, bool moveCamera = true, bool closeAllDialogs = true)
    {
        if (view != null)
        {
            var gs = Use<IGuiManager>();

            if (closeAllDialogs)
                gs.Dialog.CloseAll();

            var gameCamera = Use<IGameCamera>();

            if (moveCamera)
                view.MoveCamera(gameCamera);

            if (gs.Screen.Current is IScreenMapObject && (gs.Screen.Current as IScreenMapObject).IsOwnerOfView(view))
            {
                return;
            }

            view.Clickable.Select();

            // Nursery views open the nursery screen unless it is current; every other case falls
            // through to the obstacle screen unless that one is current.
            if (view is NurseryMapObjectView && !(gs.Screen.Current is ScreenNurseryMediator))
            {
                gs.ShowScreen<ScreenNurseryMediator>().Init(view);
            }
            else if (!(gs.Screen.Current is ScreenObstacleMediator))
            {
                gs.ShowScreen<ScreenObstacleMediator>().Init(view);
            }
        }
    }

    /// <summary>
    /// Runs once per confirmed upgrade and passes the callback to a timer instead of calling it
    /// inside the event.
    /// </summary>
    private void NurseryUpgradeCompleteHandler(MapObjectModelEvent _event)
    {
        var nurseryModel = Use<IDataCenter>().ModelsPool.GetObjectModel(_nurceryId) as NurseryMapObjectModel;
        // The handler unsubscribes through the nursery saved when the upgrade was confirmed.
        if (nurseryModel != null)
            nurseryModel.OnUpgradeComplete -= NurseryUpgradeCompleteHandler;

        var timer = Timer.Create<DummyTimer>();
        timer.OnTimeIsUp += OnTimerHandler;
        // Rate 0 sets the counter to the full 0.001 seconds, so OnTimeIsUp fires on the first
        // update whose accumulated delta reaches it.
        timer.SetTime(0.001f, 0f);
    }

    /// <summary>
    /// The timer unhooks and stops itself first. The fields are cleared only after the callback
    /// returns, so a PlaceEgg call made from inside the callback still sees the helper busy.
    /// </summary>
    private void OnTimerHandler(Timer source)
    {
        source.OnTimeIsUp -= OnTimerHandler;
        source.Stop();
        _savedCompleteAction(_nurceryId);
        _savedCompleteAction = null;
        _nurceryId = -1;
    }

}

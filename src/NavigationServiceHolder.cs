/*
 * Tracks the current archipelago and island, and moves the view to a map object, switching
 * archipelagos when the object lies in a different one. SelectObject stores a pending item id;
 * TryNavigateToMapObject later selects its view, either at once or after the view's OnInitDone
 * fires. Completing a selection clears the pending id. A switch sets
 * IsSwithchingArchipelagoProcess and the new archipelago name first, then clears the flag in the
 * callback after RecreateAll. UpdateCurrentIsland picks the island of the current archipelago
 * whose center is nearest the camera look point.
 */
using System.Linq;
using UnityEngine;

public class NavigationServiceHolder : ServiceBase, INavigationService
{
    public const string Default = "archipelago_1";

    private int _currentIslandId;
    private int? _itemIdToSelect;
    private string _highlightElementName;

    public NavigationServiceHolder()
    {
        CurrentArchipelago = Default;
        // -1 means no island is selected; IslandNotSelected tests for any negative id.
        CurrentIslandId = -1;
    }

    public bool IslandNotSelected { get { return CurrentIslandId < 0; } }
    public string CurrentArchipelago { get; private set; }

    public int CurrentIslandId
    {
        get { return _currentIslandId; }
        set { _currentIslandId = value; }
    }

    public bool IsDefaultArchipelago { get { return CurrentArchipelago == Default; } }

    #region SellablePlacesForQuestSelect

    /// <summary>
    /// Returns false when no item id is pending or no view exists for it. It returns true when the
    /// selection has run or has been deferred until the view finishes initializing.
    /// </summary>
    public bool TryNavigateToMapObject()
    {
        return _itemIdToSelect is int && SelectMapObject(_itemIdToSelect.Value);
    }

    private void SetTargetViewId(int? itemId)
    {
        _itemIdToSelect = itemId;
    }

    private bool SelectMapObject(int itemId)
    {
        var view = Use<IMapView>().GetView(itemId);
        if (view == null)
        {
            return false;
        }

        if (view.Initialized)
        {
            SelectMapObjectInternal(view);
        }
        else
        {
            // Deferred selection: the handler removes itself when it runs, so it fires only once
            // per subscription.
            view.OnInitDone += SelectMapObjectInternal;
        }
        return true;
    }

    private void SelectMapObjectInternal(IObjectView view)
    {
        view.OnInitDone -= SelectMapObjectInternal;
        Use<IQuestHintPool>().ShowMapObjectView(new[] { view }, true, _highlightElementName);
        // Clearing the pending id ends SelectInProgress and stops later TryNavigateToMapObject
        // calls from selecting the same object again.
        _itemIdToSelect = null;
    }

    public bool SelectInProgress { get { return _itemIdToSelect.HasValue; } }

    #endregion

    public bool BlockCameraMoveOnChangeScene { get; set; }

    public bool IsSwithchingArchipelagoProcess { get; private set; }

    public bool SelectObject(int? itemId, string highlightElementName = "")
    {
        // A null id also clears any earlier pending selection before returning false.
        SetTargetViewId(itemId);

        if (itemId == null)
        {
            return false;
        }

        _highlightElementName = highlightElementName;

        var navigationService = Use<INavigationService>();
        var archipelago = navigationService.CurrentArchipelago;
        // If the item belongs to the current archipelago, the map is closed and the object is
        // selected right away. Otherwise the method switches archipelagos and returns false, and
        // the selection is retried in the switch callback.
        var needSwitch = !Use<IDataCenter>().ArchipelagosIndex.HasItem(archipelago, itemId.Value);
        if (!needSwitch)
        {
            Use<IScreenMapServices>().CloseMap();
            return TryNavigateToMapObject();
        }

        var targetArc = Use<ISharedLogicQuery>().Map.GetArchipelagoIdByItemId(itemId.Value);
        var targetIslandId = Use<ISharedLogicQuery>().Map.GetIslandByItemId(itemId.Value);

        // Set before the switch starts, so the camera block and the target island are in place
        // while the scene is rebuilt. ClearCameraBlock resets the block.
        BlockCameraMoveOnChangeScene = true;
        navigationService.CurrentIslandId = targetIslandId;
        navigationService.SwitchArchipelago(targetArc, () => TryNavigateToMapObject());
        return false;
    }

    /// <summary>
    /// When the item lies in another archipelago, onTransfer runs only if the player confirms the
    /// yes/no dialog. Otherwise it runs at once.
    /// </summary>
    public void AskAboutArchipelagAndTransferToMapObject(int mapItem, System.Action onTransfer)
    {
        var need = !Use<IDataCenter>().ArchipelagosIndex.HasItem(CurrentArchipelago, mapItem);
        if (!need)
        {
            onTransfer();
            return;
        }

        var wnd = Use<IGuiManager>().ShowDialog<DialogYesNoMediator>();
        wnd.OnConfirm += o => onTransfer();
        wnd.InitYesNo(
            Locale.Instance.GetString("need_go_to_dragon_on_another_arch_title"),
            Locale.Instance.GetString("need_go_to_dragon_on_another_arch"),
            Locale.Instance.GetString("go_to"),
            Locale.Instance.GetString("close"));
    }

    public void InitArchipelago(string archipelago)
    {
        CurrentArchipelago = archipelago;
        CurrentIslandId = -1;
    }

    public void SwitchArchipelago(string typeId, System.Action callBack = null)
    {
        SwitchArchipelagoWithoutResettingView(typeId);
        // The flag stays true until RecreateAll calls back, and the callback runs only after the
        // loading dialog is closed.
        Use<IGameObjectsMediator>().RecreateAll(() =>
        {
            Use<ISharedController>().OnSwitchArchipelago();
            Use<IGuiManager>().CloseLoadingDialog();
            IsSwithchingArchipelagoProcess = false;
            if (callBack != null)
            {
                callBack();
            }
        });
    }

    public void SwitchArchipelagoWithoutResettingView(string typeId)
    {
        IsSwithchingArchipelagoProcess = true;
        CurrentArchipelago = typeId;
    }

    public void EndLoadingScene()
    {
        IsSwithchingArchipelagoProcess = false;
    }

    public void ClearCameraBlock()
    {
        BlockCameraMoveOnChangeScene = false;
    }

    public void UpdateCurrentIsland()
    {
        if (!Container.IsRegistred<IDataCenter>())
            return;

        var archsDefs = Use<IDataCenter>().Definitions.Archipelagos;

        var islands = Use<IDataCenter>().ModelsPool.Islands
            .Where(x => archsDefs[CurrentArchipelago].Contains(x.Definition)).ToArray();

        // Island centers are 2D and are compared in the XZ plane at height 0. The strict
        // comparison keeps the first island on a tie, and with no islands the current id is left
        // unchanged.
        var vec = Use<ICameraPlaneMover>().LookToPoint;
        var maxDist = float.MaxValue;
        IslandObjectModel nearestIsland = null;

        foreach (var island in islands)
        {
            var dist = Vector3.Distance(vec, new Vector3(island.Definition.Center.x, 0, island.Definition.Center.y));
            if (dist >= maxDist)
                continue;

            maxDist = dist;
            nearestIsland = island;
        }

        if (nearestIsland != null)
            _currentIslandId = nearestIsland.ItemId;
    }
}

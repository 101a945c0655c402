/*
 * Highlights with an "Arrow" effect every habitat or storage that could take a given dragon, and
 * moves the camera to one of them while the placement screen is shown. Start opens the tool-button
 * screen, collects matching item ids nearest first, attaches the effects and stores the ids in
 * _effectItems. Stop removes the effects by the same ids and clears the list. Start throws while
 * the list is set, so each Start must be paired with a Stop. CanUpgrade lets a full storage still
 * count when its next level can be built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Выделяет цветом объекты, в которых хватает места для дракона и ждет команду игрока
/// </summary>
public class DragonPlacingToolHelper
{
    private readonly IServiceContainer _container;

    /// <summary>
    /// Non-null exactly between Start and Stop; holds the highlighted item ids sorted by distance,
    /// and also serves as the "already started" flag.
    /// </summary>
    private IList<int> _effectItems;

    public DragonPlacingToolHelper(IServiceContainer container)
    {
        _container = container;
    }

    /// <summary>
    /// центрирует игровую камеру по объекту
    /// </summary>
    /// <param name="target">объект, по которому центрируем камеру</param>
    public void MoveCameraTo(IMapObjectView target)
    {
        target.MoveCamera(_container.Use<IGameCamera>());
    }

    /// <summary>
    /// Находим айдишники, которые надо выделить, показываем экран с кнопками тулов
    /// </summary>
    /// <param name="dragon">Модель дракона, который хочет лечь спать</param>
    public void Start(DragonObjectModel dragon)
    {
        // An instance shared by several tools refuses a second Start; Stop must run first, or the
        // first set of arrows would be lost from the list and never removed.
        if (_effectItems != null)
        {
            throw new Exception("Already started");
        }

        var view = GuiManager.I.ShowScreen<ScreenPlaceMapObjectMediator>();

        // ToolButton is a flag set: Cancel is always offered, and the archipelago button is OR-ed
        // in only when the dragon may move to the archipelago currently navigated to.
        var buttonCollection = ToolButton.CANCEL;
        var navigationService = _container.Use<INavigationService>();
        if (dragon.CanTransferTo(navigationService.CurrentArchipelago))
        {
            buttonCollection |= ToolButton.TO_ARCHIPELAGO;
        }

        view.Init(buttonCollection, dragon);

        IMapView mapView = _container.Use<IMapView>();

        // The list is assigned before any effect is shown, so a later Stop can find and remove
        // every effect, including those attached later through OnInitDone.
        _effectItems = FindEffectItems(mapView, dragon);

        if (_effectItems.Count > 0)
        {
            foreach (int itemId in _effectItems)
            {
                ShowEffectIn(itemId, "Arrow");
            }

            // The camera targets the nearest candidate, except that a nearest storage is passed
            // over in favour of the second nearest item when one exists; with a single storage
            // candidate the camera still goes to it.
            IMapObjectView objectView = mapView.GetView(_effectItems[0]) as IMapObjectView;
			if (objectView is StorageMapObjectView && _effectItems.Count > 1)
			{
				objectView = mapView.GetView(_effectItems[1]) as IMapObjectView;
			}
			if (objectView != null)
			{
				objectView.MoveCamera(_container.Use<IGameCamera>());
			}
        }
    }

    /// <summary>
    /// Отменяем выделение, показываем главный экран
    /// </summary>
    public void Stop()
    {
        // Stop is a no-op when nothing is started, so it may be called repeatedly, as ToolDone
        // does.
        if (_effectItems == null)
        {
            return;
        }

        foreach (int itemId in _effectItems)
        {
            DestroyEffect(itemId, "Arrow");
        }

        // Clearing the list before switching screens re-arms Start for the next dragon.
        _effectItems = null;
        GuiManager.I.Screen.ShowMainScreen();
    }

    /// <summary>
    /// Ищем объекты, в которые мы сможем положить указанного дракона
    /// </summary>
    /// <param name="mapView">Карта, в которой лежат объекты</param>
    /// <param name="dragon">Дракон, которого кладем в объект</param>
    /// <returns>Список мепоидов отсортированных по расстоянию от указанного дракона</returns>
    private List<int> FindEffectItems(IMapView mapView, IObjectModel dragon)
    {
        IDataCenter dataCenter = _container.Use<IDataCenter>();

        // When the dragon has a RandomDragonTypeId, its element types come from that definition
        // rather than the dragon's own.
        DragonDefinition dragonDef = (dragon as DragonObjectModel).RandomDragonTypeId == null 
			? dragon.GetDefinition<DragonDefinition>()
			: _container.Use<IDataCenter>().Definitions.GetDefinition<DragonDefinition>((dragon as DragonObjectModel).RandomDragonTypeId);

        // The dragon's current location is the distance origin and is itself excluded from the
        // results below.
        int dragonLocationId = ((DragonObjectModel)dragon).LocationId;

        // вычисляем центр объекта, где дракон лежит
        var habitat = mapView.GetView(dragonLocationId) as IMapObjectView;
        // When the current location has no map-object view, the first map item is used as origin
        // instead; if that has none either, the origin is the zero vector.
        if (habitat == null)
        {
            habitat = mapView.GetView(mapView.Items[0]) as IMapObjectView;
        }

        // Distances are measured between definition centers (position plus DefCenterOffset), not
        // between raw positions.
        var g1center = habitat == null ? new Vector3() : habitat.Position + habitat.Model.Definition.DefCenterOffset;

        List<KeyValuePair<float, int>> foundItems = new List<KeyValuePair<float, int>>();

        // проходим по всем объектам, ищем подходящие
        foreach (int itemId in mapView.Items)
        {
            var pair = mapView.GetView(itemId) as IMapObjectView;
            if (pair == null)
            {
                continue;
            }

            // проверяем, что объект это хабитат или хранилище
            if (!(pair.Model is HabitatMapObjectModel) && !(pair.Model is StorageMapObjectModel))
            {
                continue;
            }

            // Both accepted model types are treated as DragonLocationModel from here on, with
            // DragonLocationDefinition as their definition.
            var model = pair.Model as DragonLocationModel;
			DragonLocationDefinition def = (DragonLocationDefinition) model.Definition;

			// Objects whose StateId is below 2 are skipped.
			if (model.StateId < 2 ||
				model.ItemId == dragonLocationId)
			{
				continue;
			}

			// A storage that is already full still qualifies when its definition is upgradable and
			// CanUpgrade allows the next level; habitats get no such exception.
			bool isStorageCanBeUpgraded = false;
			if (model is StorageMapObjectModel)
			{
				var upgradableStorage = model as StorageMapObjectModel;
				isStorageCanBeUpgraded = def.DragonCapacity != null &&
										model.DragonsId.Count >= def.DragonCapacity.Value &&
										upgradableStorage.Definition.Upgradable &&
										CanUpgrade(upgradableStorage, dataCenter);
			}
			// A null DragonCapacity means no capacity limit, so such objects are never skipped for
			// being full.
			if (!isStorageCanBeUpgraded &&  def.DragonCapacity != null && model.DragonsId.Count >= def.DragonCapacity.Value)
			{
				continue;
			}

            // проверяем соответствие элементов дракона и объекта
			if (pair is HabitatMapObjectView)
			{
				HabitatDefinition habitatdef = (HabitatDefinition)def;

				// Element types are bit flags: any shared bit is enough. For example ElementType
				// 0b0101 with dragon types 0b0100 gives 0b0100 and passes, while 0b0010 gives 0
				// and is skipped.
				if ((habitatdef.ElementType & dragonDef.ElementTypes) == 0)
				{
					continue;
				}
			}

            // вычисляем растояние до объекта и кладем в массив
            float sqrMag = (pair.Position + pair.Model.Definition.DefCenterOffset - g1center).sqrMagnitude;
            // The squared magnitude is enough for ordering and avoids a square root; an object 3
            // units away stores 9 and one 2 units away stores 4.
            foundItems.Add(new KeyValuePair<float, int>(sqrMag, itemId));
        }

        List<int> indices = new List<int>();
        // Ascending sort puts the nearest first, so the 4 above comes before the 9; only the ids
        // are returned.
        foundItems.Sort((a, b) => a.Key.CompareTo(b.Key));
        foundItems.ForEach(obj => indices.Add(obj.Value));

        return indices;
    }

    /// <summary>
    /// Индикатор, показывающий, что в хранилище можно положить еще 1 дракона после апгрейда
    /// </summary>
    /// <param name="model">Модель хранилища</param>
    private static bool CanUpgrade(MapObjectModel model, IDataCenter dataCenter)
    {
        // Without a next-level definition there is nothing to upgrade to.
        MapObjectDefinition nextLevelDef = model.Definition.UpgradeTypeDef;
        if (nextLevelDef == null)
        {
            return false;
        }

        IPlayerModel playerModel = dataCenter.PlayerModel;

        if (nextLevelDef.Restrictions == null)
        {
            return model.IsInUpgradableState();
        }

        // у нас есть ограничения? проверяем
        if (nextLevelDef.Restrictions.MinAvailableLevel != null &&
            nextLevelDef.Restrictions.MinAvailableLevel > playerModel.Level)
        {
            return false;
        }

        // With no building requirements, only the level check above applies before the model's own
        // upgradable state is asked.
        if (nextLevelDef.Restrictions.NeedBuildings == null)
        {
            return model.IsInUpgradableState();
        }

        // Every required map type must exist at least once in the models pool; a single missing
        // type blocks the upgrade.
        bool notExist = nextLevelDef.Restrictions.NeedBuildings.Any(
            objectMapType => dataCenter.ModelsPool.NumObjectsOfMapType(objectMapType) == 0);

        if (notExist)
        {
            return false;
        }

        return model.IsInUpgradableState();
    }

    private void ShowEffectIn(int itemId, string effectId)
    {
        var objView = _container.Use<IMapView>().GetView(itemId);
        if (objView == null)
        {
            return;
        }

        // A view that is not initialized yet gets the effect later from its OnInitDone event
        // instead of immediately.
        if (!objView.Initialized)
        {
            objView.OnInitDone += (v) => InnerShowEffect(objView, effectId);
        }
        else
        {
            InnerShowEffect(objView, effectId);
        }
    }

    private void InnerShowEffect(IObjectView objView, string effectId)
    {
        Transform effectPoint = null;
        
		// Map-object views look for an "EffectPoint" child on their own instance only; other views
		// search upward through their parents until one is found.
		if (objView is IMapObjectView)
		{
			effectPoint = objView.CurrentInstance.transform.Find("EffectPoint");
		}
		else
		{
			for (var tr = objView.CurrentInstance.transform; effectPoint == null && tr != null; tr = tr.parent)
			{
				effectPoint = tr.Find("EffectPoint");
			}
		}

        if (effectPoint == null)
        {
			throw new Exception("No effect point for " + effectId);
        }

        // The prefab is fetched through ResourceStorage with a callback; the instance is created
        // under the effect point inside that callback, and a missing prefab throws there.
        ResourceStorage.Instance.Get<UnityEngine.Object>(
            effectId,
            effectPoint,
            _resource =>
                { 
                    if (_resource == null)
                    {
                        throw new Exception("No prefab \"" + effectId + "\" in storage");
                    }
                    _container.Use<Instantiator>().InstantiateAtParent(effectPoint, _resource); 
                });
    }

    private void DestroyEffect(int itemId, string effectId)
    {
        IObjectView objView = _container.Use<IMapView>().GetView(itemId);
        Transform effectPoint = null;
        if (objView == null)
        {
			DebugLogs.D.LogWarning( "Common", string.Format("objView ({0}) is null in DestroyEffect", itemId) );
			return;
        }
        // Unlike InnerShowEffect, removal works on GameInstance, and every missing piece only logs
        // a warning and returns rather than throwing.
        if (objView.GameInstance == null)
        {
			DebugLogs.D.LogWarning( "Common", string.Format("objView.GameView ({0}) is null in DestroyEffect", itemId) );
			return;
        }
			if (objView is IMapObjectView)
			{
				effectPoint = objView.GameInstance.transform.Find("EffectPoint");
			}
			else
			{
				// The loop body is empty: the iterator searches the current transform and then
				// steps to its parent, stopping once "EffectPoint" is found or the root is passed.
				for (var tr = objView.GameInstance.transform; effectPoint == null && tr != null; effectPoint = tr.Find("EffectPoint"), tr = tr.parent)
				{
                }
            }

        if (effectPoint == null)
        {
            DebugLogs.D.LogWarning("Common", string.Format("No effect point for '{0}'", effectId));
            return;
        }

        foreach (Transform child in effectPoint)
        {
            if (child.gameObject != null)
            {
                // Any child whose name contains the effect id is destroyed, so every matching
                // instance under the effect point goes, not just one.
                if (child.name.Contains(effectId))
                {
                    Object.Destroy(child.gameObject);
                }
            }
        }
    }
}

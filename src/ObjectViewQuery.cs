/*
 * Builds lists of object views through a fluent chain. A Get* call first fills the result from the
 * static models pool, the map view, or both, and then With* calls narrow it down. SetData stores
 * the pool, map view and definitions in static fields that every instance shares, so it has to run
 * before any query. Each With* step hands a predicate to Filter, which copies the matching
 * non-null views into a new list that replaces the result. The caller reads Result at the end of
 * the chain.
 */
using System;
using System.Collections.Generic;

public class ObjectViewQuery {

    /// <summary>
    /// Predicate type that Filter applies to each non-null view; returning true keeps the view.
    /// </summary>
    private delegate bool FilterDelegate(IObjectView _objectView);

    /// <summary>
    /// These are static and set only through SetData. The queries read them without null checks, so
    /// SetData has to be called first.
    /// </summary>
    private static IGameObjectsPool mModels;
    private static IMapView mMapView;
    private static Definitions mDefinitions;
    /// <summary>
    /// Working list that each chain step reads. The Get* starters clear it in place, and every
    /// With* step replaces it with a new list.
    /// </summary>
    private List<IObjectView> mResult = new List<IObjectView>();

    public Definitions Definitions {
        get {
            return mDefinitions;
        }
    }

    public ObjectViewQuery() {
    }

    /// <summary>
    /// Replaces all three references at once, so a later call changes what every existing query
    /// instance reads.
    /// </summary>
    public static void SetData(IGameObjectsPool _goModel, IMapView _mapView, Definitions _definitions) {
        mModels = _goModel;
        mMapView = _mapView;
        mDefinitions = _definitions;
    }

    /// <summary>
    /// Returns the live list. A later Get* call on the same instance clears a list that was already
    /// handed out, but a later With* call leaves it untouched.
    /// </summary>
    public List<IObjectView> Result {
        get {
            return mResult;
        }
    }

    /// <summary>
    /// Looks up the view for each model id in the pool and skips models that have no view.
    /// </summary>
    public ObjectViewQuery GetGameObjects() {
        mResult.Clear();
        foreach (var model in mModels.Items) {
            IObjectView objView = mMapView.GetView(model.ItemId);
            if (null != objView) {
                mResult.Add(objView);
            }
        }
        return this;
    }

    public ObjectViewQuery GetMapObjects() {
        mResult.Clear();
        foreach (var itemID in mMapView.Items) {
            IObjectView objView = mMapView.GetView(itemID);
            if (null != objView) {
                mResult.Add(objView);
            }
        }
        return this;
    }

    /// <summary>
    /// Runs the pool pass and then the map pass into one list. Nothing removes duplicates, so a
    /// view found both ways is listed twice.
    /// </summary>
    public ObjectViewQuery GetAllObjects() {
        mResult.Clear();
        foreach (var model in mModels.Items) {
            IObjectView objView = mMapView.GetView(model.ItemId);
            if (null != objView) {
                mResult.Add(objView);
            }
        }
        foreach (var itemID in mMapView.Items) {
            IObjectView objView = mMapView.GetView(itemID);
            if (null != objView) {
                mResult.Add(objView);
            }
        }
        return this;
    }

    public ObjectViewQuery GetAllDragons() {
        mResult.Clear();
        // Keeps only dragon models with a positive StateId that are not reward dragons.
        var dragons = mModels.GetObjects<DragonObjectModel>(x => x.StateId > 0 && !x.IsRewardDragon, null);
        foreach (var dragon in dragons) {
            IObjectView objView = mMapView.GetView(dragon.ItemId);
            if (null != objView) {
                mResult.Add(objView);
            }
        }
        return this;
    }

    public ObjectViewQuery WithItemId(int _itemId) {
        var result = Filter((IObjectView _objectView) => { return _objectView.Model.ItemId.Equals(_itemId); });
        mResult = result;
        return this;
    }

    public ObjectViewQuery WithTypeId(string _typeId) {
        var result = Filter((IObjectView _objectView) => { return _objectView.Model.TypeId.Equals(_typeId); });
        mResult = result;
        return this;
    }

    /// <summary>
    /// Every bit of the mask must be set in the dragon definition. For example, mask 5 (binary 101)
    /// matches element types 7 (111) but not 4 (100). Views whose definition is not a
    /// DragonDefinition are dropped.
    /// </summary>
    public ObjectViewQuery WithElementTypes(int _elementTypes) {
        var result = Filter((IObjectView _objectView) => {
            DragonDefinition dragonDef = _objectView.Model.DefinitionBase as DragonDefinition;
            return dragonDef != null && (dragonDef.ElementTypes & _elementTypes) == _elementTypes;
        });
        mResult = result;
        return this;
    }

    public ObjectViewQuery WithCategory(string _category) {
        var result = Filter((IObjectView objectView) => { return objectView.Model.DefinitionBase.Category.Equals(_category); });
        mResult = result;
        return this;
    }

    public ObjectViewQuery WithMapItemType(string mapItemType) {
        var result = Filter((IObjectView objectView) => {
            MapObjectDefinition def = objectView.Model.DefinitionBase as MapObjectDefinition;
            return def != null && def.MapItemType == mapItemType;
        });
        mResult = result;
        return this;
    }

    /// <summary>
    /// The states are copied to a list for Contains; if no states are passed, nothing passes the
    /// filter.
    /// </summary>
    public ObjectViewQuery WithStates(params int[] _states) {
        List<int> states = new List<int>(_states);
        var result = Filter((IObjectView objectView) => { return states.Contains(objectView.Model.StateId); });
        mResult = result;
        return this;
    }

    /// <summary>
    /// With no count, keeps habitats that hold at least one dragon. With a count, keeps only
    /// habitats holding exactly that many, so WithDragons(0) selects empty habitats. Models that
    /// are not habitats are dropped.
    /// </summary>
    public ObjectViewQuery WithDragons(int? _dragonCount = null) {
        var result = Filter((IObjectView objectView) => {
            HabitatMapObjectModel dragonHabitatObject = objectView.Model as HabitatMapObjectModel;
            return dragonHabitatObject != null && ((dragonHabitatObject.DragonsId.Count == _dragonCount && _dragonCount.HasValue) || (!_dragonCount.HasValue && dragonHabitatObject.DragonsId.Count > 0));
        });
        mResult = result;
        return this;
    }

    /// <summary>
    /// With one argument the query matches one exact level, so WithLevel(3) keeps level 3. A max of
    /// -1 removes the upper bound, so WithLevel(3, -1) keeps level 3 and above. WithLevel(3, 5)
    /// keeps levels 3 through 5 inclusive.
    /// </summary>
    public ObjectViewQuery WithLevel(int _min, int? _max = null) {
        if (!_max.HasValue)
        {
            _max = _min;
        }
        var result = Filter((IObjectView _objectView) => {
            DragonObjectModel dragonObjectModel = _objectView.Model as DragonObjectModel;
            if (dragonObjectModel != null) {
                return (_max == -1 && _max.HasValue) ? dragonObjectModel.Level >= _min : (_max.HasValue && !(dragonObjectModel.Level > _max.Value) && !(dragonObjectModel.Level < _min));
            }

            return false;
        });
        mResult = result;
        return this;
    }

    public ObjectViewQuery WithActivity(DragonObjectModel.Activity? _activity) {
        var result = Filter((IObjectView _objectView) => {
            DragonObjectModel dragonObjectModel = _objectView.Model as DragonObjectModel;
            if (dragonObjectModel != null) {
                return dragonObjectModel.ActivityType == _activity;
            }
            return false;
        });
        mResult = result;
        return this;
    }

    /// <summary>
    /// A definition whose Filter is null or empty never matches, even when the argument is empty.
    /// </summary>
    public ObjectViewQuery WithFilter(string _filter) {
        var result = Filter((IObjectView _objectView) => {
            var definition = _objectView.Model.DefinitionBase;
            return !string.IsNullOrEmpty(definition.Filter) && definition.Filter.Equals(_filter);
        });
        mResult = result;
        return this;
    }

    /// <summary>
    /// Tests the type of the view object itself, not of its model.
    /// </summary>
    public ObjectViewQuery WithTypeOf<T>() {
        var result = Filter((IObjectView _objectView) => { return _objectView is T; });
        mResult = result;
        return this;
    }

    /// <summary>
    /// Keeps farm views that have a nonzero CropId. When a type id is given, the crop's model is
    /// looked up in the static pool and its definition's TypeId must match.
    /// </summary>
    public ObjectViewQuery WithGrowingCrop(string _typeId = null) {
        var result = Filter((IObjectView _objetView) => {
            if (_objetView is FarmMapObjectView) {
                bool result = false;
                FarmMapObjectModel farmModel = _objetView.Model as FarmMapObjectModel;
                if (farmModel.CropId != 0) {
                    result = _typeId == null || mModels.GetObjectModel(farmModel.CropId).DefinitionBase.TypeId == _typeId;
                }
                return result;
            }
            return false;
        });
        mResult = result;
        return this;
    }

    /// <summary>
    /// Keeps farm views whose CropId is zero; any other view is dropped.
    /// </summary>
    public ObjectViewQuery WithoutGrowingCrop() {
        var result = Filter((IObjectView _objetView) => {
            if (_objetView is FarmMapObjectView) {
                FarmMapObjectModel farmModel = _objetView.Model as FarmMapObjectModel;
                return farmModel.CropId == 0;
            }
            return false;
        });
        mResult = result;
        return this;
    }

    /// <summary>
    /// Keeps farm views whose FarmDefinition has the given type id as a key in Crops.
    /// </summary>
    public ObjectViewQuery WithGrowingCropAbility(string _typeId) {
        var result = Filter((IObjectView _objetView) => {
            if (_objetView is FarmMapObjectView) {
                var definition = _objetView.Model.DefinitionBase as FarmDefinition;
                return definition.Crops.ContainsKey(_typeId);
            }
            return false;
        });
        mResult = result;
        return this;
    }

    /// <summary>
    /// Walks the current result in order, skips nulls, and returns a new list of the views the
    /// predicate accepts, leaving the old list as it was.
    /// </summary>
    private List<IObjectView> Filter(FilterDelegate _filterDelegate) {
        var result = new List<IObjectView>();
        foreach (var objectView in mResult) {
            if (null == objectView) {
                continue;
            }
            if (_filterDelegate(objectView)) {
                result.Add(objectView);
            }
        }
        return result;
    }
}

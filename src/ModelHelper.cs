/// <summary>
/// Decides whether a map object can be upgraded, using the map and player models that SetData must
/// store first. It returns false when there is no upgrade definition, when the player's Level is
/// below MinAvailableLevel, or when any NeedBuildings type has zero objects on the map. Otherwise
/// the model's IsInUpgradableState decides.
/// </summary>
public class ModelHelper
{
    private static IGameObjectsPool _mapModel;
    private static IPlayerModel _playerModel;

    public ModelHelper()
    {
    }

    public static void SetData(IGameObjectsPool mapModel, IPlayerModel playerModel)
    {
        _mapModel = mapModel;
        _playerModel = playerModel;
    }

    public static bool CanUpgrade(MapObjectModel model)
    {
        var mapObjectDef = model.Definition.UpgradeTypeDef;
        
        if (mapObjectDef == null)
            return false;
        if (mapObjectDef.Restrictions != null)
        {
            if (mapObjectDef.Restrictions.MinAvailableLevel.HasValue && mapObjectDef.Restrictions.MinAvailableLevel.Value > _playerModel.Level)
                return false;
            if (mapObjectDef.Restrictions.NeedBuildings != null)
                foreach (var needBuilding in mapObjectDef.Restrictions.NeedBuildings)
                    if (_mapModel.NumObjectsOfMapType(needBuilding) == 0)
                        return false;
        }
        return model.IsInUpgradableState();
    }
}

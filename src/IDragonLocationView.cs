/// <summary>
/// Map object view that takes a dragon view and can restore its dragons.
/// </summary>
public interface IDragonLocationView : IMapObjectView, IObjectView
{
    void SetDragon(DragonObjectView dragon);

    void RestoreDragons();
}

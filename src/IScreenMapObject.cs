/// <summary>
/// Map-screen item identified by ItemId, with a default action and a view-ownership check.
/// </summary>
public interface IScreenMapObject
{
    int ItemId { get; }

    void MakeDefaultAction();

    bool IsOwnerOfView(IMapObjectView view);
}

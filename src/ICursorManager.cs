/// <summary>
/// Cursor service that binds and unbinds map object views, sets and reports the Cursors value, and
/// tracks which map object is moving.
/// </summary>
public interface ICursorManager : IResettable, IServiceBase
{
    void Init();

    void BindObject(IMapObjectView _view);

    void UnbindObject(IMapObjectView _view);

    Cursors CurrentCursor { get; }

    void SetCursor(Cursors _cursorType);

    bool IsMapObjectMoving(IMapObjectView _view);

    IMapObjectView GetMovingMapObject();
}

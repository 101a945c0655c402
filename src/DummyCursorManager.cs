/*
 * Stands in for the cursor manager with no behaviour. It always reports the Default cursor, no
 * moving map object and never being disposed, and it ignores every binding and SetCursor call.
 */
using UnityEngine;

public class DummyCursorManager : ICursorManager
{
    public DummyCursorManager()
    {
    }

    #region Implementation of IServiceBase

    public void SetContainer(IServiceContainer container)
    {
    }

    public void OnContainerSet()
    {
    }

    #endregion

    #region IResettable implementation
    public bool IsDisposed
    {
        get { return false; }
    }
    #endregion
    #region Implementation of ICursorManager

    public void BindObject(IMapObjectView _view)
    {
    }

    public void UnbindObject(IMapObjectView _view)
    {
    }

    /// <summary>
    /// Always Default, whatever SetCursor was given.
    /// </summary>
    public Cursors CurrentCursor { get { return Cursors.Default; } }

    public void SetCursor(Cursors _cursorType)
    {
        // Do nothing
    }

    public bool IsMapObjectMoving(IMapObjectView _view)
    {
        return false;
    }

    public IMapObjectView GetMovingMapObject()
    {
        return null;
    }

    public void Init()
    {
    }

    public void Reset()
    {
    }

    #endregion
}

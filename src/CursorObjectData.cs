/*
 * Pairs a bound cursor with its map object model and decides, at hover time, whether that cursor
 * currently applies.
 */
using UnityEngine;

/// <summary>
/// Описывает данные, которые требуются для определения какой курсор надо поставить, с учетом состояния зданий
/// </summary>
class CursorObjectData
{
    public readonly Cursors Cursor;
    public readonly IMapObjectModel Model;

    public CursorObjectData(Cursors _cursor, IMapObjectModel _model)
    {
        Model = _model;
        Cursor = _cursor;
    }

    /// <summary>
    /// Habitats are decided by HabitatCheck whatever their cursor is. A Watch cursor applies only
    /// while the state can be sped up, and any other cursor always applies.
    /// </summary>
    public bool IsCursorActive
    {
        get
        {
            if (Model is HabitatMapObjectModel)
                return HabitatCheck();
            
            if (Cursor == Cursors.Watch)
                return CanSpeedUp;

            return true;
        }
    }

    public bool CanSpeedUp { get { return Model != null && Model.CanSpeedUpState(); } }

    /// <summary>
    /// True once the current money reaches MaxCash. With MaxCash 100, money 100 makes Coin active
    /// and money 99 does not.
    /// </summary>
    private bool HabitatCheck()
    {
        var habitatMapObjectModel = Model as HabitatMapObjectModel;

        return habitatMapObjectModel != null && !(habitatMapObjectModel.GetCurrentMoney() < habitatMapObjectModel.MaxCash);
    }
}

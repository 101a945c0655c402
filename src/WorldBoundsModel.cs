using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Модель границ острова
/// </summary>
public class WorldBoundsModel : ServiceBase, IModelService, IWorldBoundsModel
{
    /// <summary>
    /// Ширина области в которой растет трава
    /// </summary>
    public const int RegionWidth = 32;

    /// <summary>
    /// Высота области в которой растет трава
    /// </summary>
    public const int RegionHeight = 32;

    public void OnIslandSummoned(ObjectModelEvent model)
    {
        var islandModel = (IslandObjectModel) model.Model;
        // Islands that are hidden count only in state 2; other hidden islands leave the bounds
        // unchanged.
        if (!islandModel.IsVisible && islandModel.StateId != 2)
        {
            return;
        }

        NewIslandAddedToMap(islandModel.Squares);
    }

    private bool _initialBoundsSetuped;

    /// <summary>
    /// Задает границы на карте в соответтвии с добавленными объектами.
    /// </summary>
    /// <param name="squares">Список координат островов</param>
    public void NewIslandAddedToMap(IEnumerable<string> squares)
    {
        ProcessModelSquares(squares);
        UpdateAvailableArea();

        // Bounds only grow; squares already seen are never removed, and a later ReinitWorldBounds
        // republishes the stored area.
        _initialBoundsSetuped = true;

        PublishEvent();
    }

    /// <summary>
    /// Вызывается при обновлении RelatedSquares на сервере, публикует событие обновления границ.
    /// </summary>
    public void ReinitWorldBounds()
    {
        // initial data not yet recieved
        if (!_initialBoundsSetuped)
        {
            return;
        }

        PublishEvent();
    }


    private void PublishEvent()
    {
        var zeppelinMover = this.Use<IZeppelinMover>();
        if (zeppelinMover != null)
        {
            zeppelinMover.UpdateWorldBounds(CenterOfAvailableArea, RadiusOfAvailableArea);
        }

        var cameraKeyboardMover = this.Use<ICameraPlaneMover>().MoveZone;
        cameraKeyboardMover.UpdateWorldBounds(CenterOfAvailableArea, RadiusOfAvailableArea);
    }

    private int _xMaxValue;
    private int _xMinValue;
    private int _yMaxValue;
    private int _yMinValue;


    private void UpdateAvailableArea()
    {
        // Non-negative indices are shifted by one before scaling, so index 0 maps to 32. Example:
        // x from -2 to 3 gives -64 and 128, so the centre x is 32.
        var min = new Vector2(
            (_xMinValue >= 0 ? _xMinValue + 1 : _xMinValue) * RegionWidth,
            (_yMinValue >= 0 ? _yMinValue + 1 : _yMinValue) * RegionHeight);

        var max = new Vector2(
            (_xMaxValue >= 0 ? _xMaxValue + 1 : _xMaxValue) * RegionWidth,
            (_yMaxValue >= 0 ? _yMaxValue + 1 : _yMaxValue) * RegionHeight);

        CenterOfAvailableArea = (min + max) / 2f;
        // The radius is half the diagonal of the min–max box, so the circle encloses the whole
        // rectangle.
        RadiusOfAvailableArea = Vector3.Distance(min, max) / 2f;
    }

    /// <summary>
    /// Центр доступной для перемещния зоны
    /// </summary>
    public Vector2 CenterOfAvailableArea { get; private set; }

    /// <summary>
    /// Радиус доступной для перемещния зоны
    /// </summary>
    public float RadiusOfAvailableArea { get; private set; }

    private void ProcessModelSquares(IEnumerable<string> squares)
    {
        foreach (var square in squares)
        {
            // Each square is "XxY", such as "3x-2"; a missing part or a non-number throws.
            var splitted = square.Split('x');

            var x = System.Convert.ToInt32(splitted[0]);
            var y = System.Convert.ToInt32(splitted[1]);

            // Map bound's recalculation
            if (x < _xMinValue)
            {
                _xMinValue = x;
            }
            else if (x > _xMaxValue)
            {
                _xMaxValue = x;
            }

            if (y < _yMinValue)
            {
                _yMinValue = y;
            }
            else if (y > _yMaxValue)
            {
                _yMaxValue = y;
            }
        }
    }
}

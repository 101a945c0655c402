/*
 * A view service that raises synthetic click, double-click, drag, scroll and press input events.
 */
using UnityEngine;

namespace GameInput
{
public interface IInputAdapter : IViewService, IServiceBase
{
    void GenerateClickEvent();

    void GenerateDragEvent(Vector2 delta);

    void GenerateScrollEvent(float delta);

    void GenerateDoubleClickEvent();

    void GeneratePressEvent(bool isDown);
}
}

/*
 * Plane camera mover that adds a look point, a target look point, a default field of view and a
 * move zone. It moves by position with an optional speed or by drag, and also offers LocateTo and
 * ResetState.
 */
using UnityEngine;

public interface ICameraPlaneMover : IViewService, ICameraMover, IServiceBase
{
    Vector3 LookToPoint { get; }

    float DefaultFov { get; }

    MoveZone MoveZone { get; }

    void MoveTo(Vector3 _position, float speed);

    void MoveTo(Vector3 _position);

    void Move(GameInput.InputDetection.Drag value);

    void LocateTo(Vector3 _position);

    void ResetState();

    Vector3 targetLookPoint { get; }
}

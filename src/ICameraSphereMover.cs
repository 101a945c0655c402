/*
 * Sphere camera mover whose only addition is setting the center point.
 */
using UnityEngine;

public interface ICameraSphereMover : IViewService, ICameraMover, IServiceBase
{
    void SetCenter(Vector3 center);
}

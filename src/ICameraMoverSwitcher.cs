/*
 * Switches the camera between a plane mover and a sphere mover around a center point.
 * GoToSphereMover also takes a target transform and ids to except, and separate calls enable or
 * disable screen input and the current mover.
 */
using UnityEngine;

public interface ICameraMoverSwitcher : IViewService, IServiceBase
{
    void SetPlaneMover();

    void SetSphereMover(Vector3 center);

    void GoToSphereMover(Transform target, Vector3 center, params int[] exceptedIds);

    void GoBackToPlaneMover();

    void DisableCurrentScreenInput();

    void DisableCurrentCameraMover();

    void EnableCurrentScreenInput();

    void EnableCurrentCameraMover();

    void FinishCameraAnimation();
}

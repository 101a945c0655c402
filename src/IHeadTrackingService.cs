/// <summary>
/// Head tracking hooks for an ICameraMover or the sphere mover, plus a device capability flag.
/// </summary>
public interface IHeadTrackingService : IServiceBase
{
	void CameraMoverHeadTracking(ICameraMover cam);

	bool IsDeviceWithHeadtracking { get; }

	void CameraSphereMoverHeadTracking();
}

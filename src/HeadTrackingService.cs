/// <summary>
/// Head tracking for devices whose camera follows the player's head. This device has no head
/// tracker, so the camera movers are left where the input put them.
/// </summary>
public class HeadTrackingService : ServiceBase, IHeadTrackingService
{
	public bool IsDeviceWithHeadtracking
	{
		get { return false; }
	}

	public void CameraMoverHeadTracking(ICameraMover cam)
	{
	}

	public void CameraSphereMoverHeadTracking()
	{
	}
}

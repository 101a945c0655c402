/// <summary>
/// The device bridge as the service resolved while the scene updater is created.
/// </summary>
public interface IDeviceBridgeService : IDeviceBridge
{
}

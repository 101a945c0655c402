/// <summary>
/// On start, after the base start runs, passes the remote notification service's token to the
/// hardware info service's WriteDeviceToken.
/// </summary>
public class SetHardwareTokenTask : ContainerTask
{
  public override void Start()
  {
    base.Start();

    this.Container.Use<IHardwareInfo>().WriteDeviceToken(this.Container.Use<IRemoteNotificationService>().GetToken());
  }
}

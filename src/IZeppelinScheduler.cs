/// <summary>
/// Is told when a zeppelin journey on a given route type completes.
/// </summary>
public interface IZeppelinScheduler : IServiceBase
{
    void OnJourneyComplete(ZeppelinRouteType mCurrentZeppelinRouteType);
}

/// <summary>
/// The dragon preview scene object, registered as a service once instantiated.
/// </summary>
public interface IDragonPreview : IViewService, IServiceBase
{
}

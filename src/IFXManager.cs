/// <summary>
/// Sound effects player (FxManager).
/// </summary>
public interface IFXManager : ISoundManager, IViewService
{
}

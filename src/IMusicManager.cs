/// <summary>
/// Music player (MusicManager).
/// </summary>
public interface IMusicManager : ISoundManager, IViewService
{
}

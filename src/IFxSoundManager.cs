/// <summary>
/// Groups the effects and music managers and starts music by theme.
/// </summary>
public interface IFxSoundManager : IViewService, IServiceBase
{
	IFXManager SoundManager { get; }

	IMusicManager MusicManager { get; }

	void PlayMusic(MusicTheme theme);
}

/*
 * Maps each music theme to a resource path and switches playback through the music manager taken
 * from the container. When the container is set, it publishes itself as the static Instance and
 * fills the map. PlayMusic leaves a theme that is already playing alone; otherwise it stops
 * everything first.
 */
using System.Collections.Generic;
using System.Reflection;
using Tools;

[InstantiateAtRegister]
public class FxSoundManager : ServiceBase, IViewService, IFxSoundManager
{
    private static FxSoundManager _mFxSoundManager;

    public FxSoundManager()
    {
    }
    #region Properties

    private Dictionary<MusicTheme, string> _musicList = new Dictionary<MusicTheme, string>();

    public static FxSoundManager Instance
    {
        get { return _mFxSoundManager; }
    }

    public IFXManager SoundManager
    {
        get { return Use<IFXManager>(); }
    }

    public IMusicManager MusicManager
    {
        get { return Use<IMusicManager>(); }
    }

    #endregion

    private void FillMusic()
    {
        var t = typeof (MusicTheme);
        // The public static members of an enum type are its values, so each member name parses
        // back to its MusicTheme and that member's resource path attribute becomes the entry.
        t.GetMembers(BindingFlags.Static | BindingFlags.Public).ForEach(a =>
            _musicList[(MusicTheme)System.Enum.Parse(t, a.Name)] = ResourcePathAttribute.GetResourcePath(a)
            );
    }

    public void PlayMusic(MusicTheme theme)
    {
        if (MusicManager.IsPlayingNow(_musicList[theme]))
            return;

        MusicManager.StopAll();
        MusicManager.Play(_musicList[theme], null, true, true, false);
    }

    public override void OnContainerSet()
    {
        base.OnContainerSet();
        _mFxSoundManager = this;
        FillMusic();
    }
}

/*
 * Plays and stops named clips, lists the playing audio sources, and controls volume, mute, pause
 * and theme clip names.
 */
using UnityEngine;

public interface ISoundManager : IResettable, IServiceBase
{
    string Id { get; }

    AudioSource[] NowPlaying { get; }

    float Volume { get; set; }

    bool Mute { get; set; }

    bool Pause { get; set; }

    void SetThemes(string[] themes);

    void StopAll();

    void Stop(string clipName);

    /// <summary>
    /// Parent defaults to null, and the loop, theme and ignore flags default to false.
    /// </summary>
    void Play(string clipName, Transform parent = null, bool loop = false, bool isTheme = false, bool _isIgnorePlayingClips = false);
    bool IsPlayingNow( string clipId);
	void ClearAudioSources();
}

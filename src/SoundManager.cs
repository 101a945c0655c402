/*
 * Subclasses supply only Id, which names the PlayerPrefs volume key and the source objects the
 * manager creates. Play looks up a clip, which is cached after its first Resources load. It then
 * takes an idle source under the requested parent, or makes a new one, and starts it unless
 * paused. Volume, Mute and Pause then act on every pooled source. Sources leave the pool only
 * through ClearAudioSources or Reset.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays named clips (loaded from Resources "Sounds/&lt;name&gt;") on pooled audio sources, with
/// one volume, mute and pause for all of them. The volume is kept in PlayerPrefs under the
/// manager's Id. FxManager and MusicManager are its two instances.
/// </summary>
public abstract class SoundManager : ServiceBaseMonoBehaviour, ISoundManager
{
    private const string SOUNDS_PATH = "Sounds/";

    private readonly List<AudioSource> _sources = new List<AudioSource>();
    private readonly Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();
    private string[] _themes = new string[0];
    /// <summary>
    /// -1 marks the volume as not loaded yet; the getter reads PlayerPrefs on first use, with 1 as
    /// the default.
    /// </summary>
    private float _volume = -1f;
    private bool _mute;
    private bool _pause;

    public abstract string Id { get; }

    public AudioSource[] NowPlaying
    {
        get { return _sources.Where(x => x != null && x.isPlaying).ToArray(); }
    }

    public float Volume
    {
        get
        {
            if (_volume < 0f)
            {
                _volume = PlayerPrefs.GetFloat(Id + "_volume", 1f);
            }
            return _volume;
        }
        set
        {
            // Clamp01 keeps the stored value within 0..1, so 1.5 is saved as 1 and the -1 marker
            // can never be written back.
            _volume = Mathf.Clamp01(value);
            PlayerPrefs.SetFloat(Id + "_volume", _volume);
            ApplyVolume();
        }
    }

    public bool Mute
    {
        get { return _mute; }
        set
        {
            _mute = value;
            ApplyVolume();
        }
    }

    public bool Pause
    {
        get { return _pause; }
        set
        {
            if (_pause == value)
            {
                return;
            }
            _pause = value;
            foreach (AudioSource source in _sources.Where(x => x != null && x.clip != null))
            {
                // A paused source keeps its clip and resumes from Play.
                if (_pause)
                {
                    source.Stop();
                }
                else if (source.loop)
                {
                    source.Play();
                }
            }
        }
    }

    public void SetThemes(string[] themes)
    {
        _themes = themes ?? new string[0];
    }

    public void StopAll()
    {
        foreach (AudioSource source in _sources.Where(x => x != null))
        {
            source.Stop();
            // Clearing the clip also removes the source from Pause handling, which only touches
            // sources that hold a clip.
            source.clip = null;
        }
    }

    public void Stop(string clipName)
    {
        foreach (AudioSource source in _sources.Where(x => x != null && x.clip != null && x.clip.name == clipName))
        {
            source.Stop();
            source.clip = null;
        }
    }

    public void Play(string clipName, Transform parent = null, bool loop = false, bool isTheme = false, bool _isIgnorePlayingClips = false)
    {
        if (string.IsNullOrEmpty(clipName))
        {
            return;
        }
        // A looping clip (or a theme) that is already playing goes on as it is.
        if ((loop || isTheme) && !_isIgnorePlayingClips && IsPlayingNow(clipName))
        {
            return;
        }

        AudioClip clip = GetClip(clipName);
        if (clip == null)
        {
            DebugLogs.D.LogWarning("Sound", "No clip: " + clipName);
            return;
        }

        // The reused source may still hold an old clip; assigning the new clip replaces it.
        AudioSource source = GetFreeSource(parent);
        source.clip = clip;
        source.loop = loop || isTheme;
        source.volume = _mute ? 0f : Volume;
        if (!_pause)
        {
            source.Play();
        }
    }

    public bool IsPlayingNow(string clipId)
    {
        return _sources.Any(x => x != null && x.isPlaying && x.clip != null && x.clip.name == clipId);
    }

    /// <summary>
    /// Destroys the sources that play nothing now.
    /// </summary>
    public void ClearAudioSources()
    {
        // ToList takes a snapshot so the pool can be changed inside the loop; sources whose
        // objects were already destroyed compare equal to null and are dropped afterwards.
        foreach (AudioSource source in _sources.Where(x => x != null && !x.isPlaying).ToList())
        {
            _sources.Remove(source);
            Destroy(source.gameObject);
        }
        _sources.RemoveAll(x => x == null);
    }

    public void Reset()
    {
        StopAll();
        ClearAudioSources();
        _clips.Clear();
    }

    private AudioClip GetClip(string clipName)
    {
        AudioClip clip;
        // A cached entry that now compares equal to null is loaded again. A name with no clip is
        // never cached, so every Play of that name tries Resources again.
        if (!_clips.TryGetValue(clipName, out clip) || clip == null)
        {
            clip = Resources.Load<AudioClip>(SOUNDS_PATH + clipName);
            if (clip != null)
            {
                // Renaming the clip to the requested name lets Stop and IsPlayingNow match sources
                // by clip.name.
                clip.name = clipName;
                _clips[clipName] = clip;
            }
        }
        return clip;
    }

    private AudioSource GetFreeSource(Transform parent)
    {
        Transform owner = parent != null ? parent : transform;
        // A source is reused only if it is both idle and under the same parent, so a source is
        // never moved between parents; with no parent given, the manager's own transform is used.
        AudioSource source = _sources.FirstOrDefault(x => x != null && !x.isPlaying && x.transform.parent == owner);
        if (source == null)
        {
            GameObject go = new GameObject(Id + "_source");
            go.transform.parent = owner;
            source = go.AddComponent<AudioSource>();
            _sources.Add(source);
        }
        return source;
    }

    private void ApplyVolume()
    {
        foreach (AudioSource source in _sources.Where(x => x != null))
        {
            source.volume = _mute ? 0f : Volume;
        }
    }
}

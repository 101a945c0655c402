/// <summary>
/// Music themes, each tagged with a ResourcePath naming its resource.
/// </summary>
public enum MusicTheme
{
    [ResourcePath("theme_battle", false)]
    Battle,
    [ResourcePath("theme_1_2", false)]
    Common
}

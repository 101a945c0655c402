/// <summary>
/// Holder exposing a guild Emblem as read-only.
/// </summary>
public interface IEmblemHolder
{
    Guilds.Models.Emblem Emblem { get; }
}

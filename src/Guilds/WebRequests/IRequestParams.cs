namespace Guilds.WebRequests
{
    /// <summary>
    /// Parameters of a guild web request; they are sent serialized to JSON.
    /// </summary>
    public interface IRequestParams
    {
    }
}

namespace Guilds.WebRequests
{
    /// <summary>
    /// Marks an object sent as the JSON "params" field of a guild or user info request.
    /// </summary>
    public interface IRequestParams
    {
    }
}

// Stand-in for the Facebook Unity SDK's HttpMethod (SDK not available): the verb of a Graph API call.
namespace Facebook.Unity
{
    public enum HttpMethod
    {
        GET,
        POST,
        DELETE,
    }
}

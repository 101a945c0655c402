// Stand-in for the Facebook Unity SDK's result interfaces (SDK not available): what an SDK call answers.
namespace Facebook.Unity
{
    /// <summary>
    /// The SDK's IResult also offers ResultDictionary, which this stub leaves out.
    /// </summary>
    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
    }

    public interface IAppInviteResult : IResult
    {
    }

    public interface IAccessTokenRefreshResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    internal class Result : ILoginResult, IGraphResult, IAppRequestResult, IAppInviteResult, IAccessTokenRefreshResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }
        public AccessToken AccessToken { get; set; }
    }
}

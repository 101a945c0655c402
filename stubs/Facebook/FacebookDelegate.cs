// Stand-in for the Facebook Unity SDK's FacebookDelegate (SDK not available): the callback of an SDK call.
namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
}

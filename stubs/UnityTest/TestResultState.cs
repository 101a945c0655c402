// Stand-in for Unity Test Tools' TestResultState (library not available): the outcome of a test.
namespace UnityTest
{
    public enum TestResultState
    {
        Success,
        Failure,
        Error,
        Ignored,
    }
}

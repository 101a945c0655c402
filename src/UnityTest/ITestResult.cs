namespace UnityTest
{
    /// <summary>
    /// Result for a test.
    /// </summary>
    public interface ITestResult
    {
        /// <summary>
        /// Result of the test.
        /// </summary>
        TestResultState ResultState { get; }

        /// <summary>
        /// Message in case of error
        /// </summary>
        string Message { get; }
        string Logs { get; }
        bool Executed { get; }

        string Name { get; }
        string FullName { get; }
        string Id { get; }

        /// <summary>
        /// IsSuccess and IsIgnored are separate flags from ResultState.
        /// </summary>
        bool IsSuccess { get; }
        /// <summary>
        /// Duration is a double.
        /// </summary>
        double Duration { get; }
        string StackTrace { get; }
        bool IsIgnored { get; }
    }
}

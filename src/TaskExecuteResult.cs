/// <summary>
/// State of a task run: still running, succeeded or failed.
/// </summary>
public enum TaskExecuteResult
{
    RUNNING,
    SUCCEDED,
    FAILED
}

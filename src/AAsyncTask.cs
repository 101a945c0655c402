/// <summary>
/// Base for tasks that run asynchronously and can be stopped.
/// </summary>
public abstract class AAsyncTask : ATask
{
    public abstract void Stop();
}

/// <summary>
/// An async task of priority 1 that completes only after both Start and Stop have run, in either
/// order; if Stop comes first, Start completes it.
/// </summary>
public class ManualTaskCompleter : AAsyncTask
{
    private bool mStarted;
    private bool mStoped;

    public override void Start()
    {
        base.Start();

        mStarted = true;

        if (mStoped)
        {
            Stop();
        }
    }

    public override int Priority
    {
        get { return 1; }
    }

    public override void Stop()
    {
        mStoped = true;

        if (mStarted)
        {
            CallComplete();
        }
    }
}

/// <summary>
/// Loads the resource given by Name through ResourceLoader when started, and completes when the
/// loader invokes CallComplete as its callback. ToString appends the name in parentheses.
/// </summary>
public class LoadingResourceSubTask : ContainerAsyncTask
{
    public string Name { get; private set; }

    public LoadingResourceSubTask(string name)
    {
        Name = name;
    }

    public override string ToString()
    {
        return base.ToString() + string.Format(" ({0})", Name);
    }

    public override void Stop()
    {
        base.Stop();
    }

    public override void Start()
    {
        base.Start();
        Container.Use<ResourceLoader>().LoadResource(Name, null, CallComplete);
    }

    protected override void CallComplete()
    {
        base.CallComplete();
    }
}

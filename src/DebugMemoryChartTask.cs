/// <summary>
/// Initializes the SimpleLineChart that PrepareMainSceneTask registers from the scene.
/// </summary>
public class DebugMemoryChartTask : ContainerTask
{
    public DebugMemoryChartTask()
    {

    }

    public override void Start()
    {
        base.Start();
        Container.Use<SimpleLineChart>().Init();
    }
}

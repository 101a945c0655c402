/// <summary>
/// Points at mtu/, but its SendUserEvent is empty, so events routed here produce no request.
/// </summary>
public class MtuVerticaSender : UserEventRequest
{
    public MtuVerticaSender(IServiceContainer container)
        : base(container)
    {
        EndPoint = EndPoint + "mtu/";
    }

    protected override void SendUserEvent(UserEventType evtType, string data, float? value = null, params string[] @params)
    {
    }

    /// <summary>
    /// Turns "a" = "b";\n} into "a": "b"\n} by swapping the separators and then dropping the
    /// trailing comma.
    /// </summary>
    private string ConvertToJson(string data)
    {
        //data to json
        data = data.Replace("\" = \"", "\": \"");
        data = data.Replace(';', ',');
        data = data.Replace(",\n}", "\n}");
        return data;
    }
}

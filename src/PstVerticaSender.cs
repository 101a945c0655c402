/// <summary>
/// Posts pst/ requests for pst events with the hashed user id as s and stream type, mapping params
/// 0 to 2 to u, st1 and st2. Fewer than three params throws on indexing.
/// </summary>
public class PstVerticaSender : UserEventRequest
{
    public PstVerticaSender(IServiceContainer container)
        : base(container)
    {
        EndPoint = EndPoint + "pst/";
    }

    protected override void SendUserEvent(UserEventType evtType, string data, float? value = null, params string[] @params)
    {
        if (evtType == UserEventType.pst)
        {
            Parameters.Clear();
            Parameters.Add("sid", UserEventLog.SessionId.ToString());
            Parameters.Add("s", GetUserId());//user ID
            Parameters.Add("created_at", _container.Use<ITimeProvider>().GetTime().ToString());
            Parameters.Add("tu", "stream");
            Parameters.Add("u", @params[0]);//inner id of the resource (m)
            Parameters.Add("st1", @params[1]);//was sent
            Parameters.Add("st2", @params[2]);//have received
            SendRequest();
        }
    }
}

/// <summary>
/// Posts psr/ requests for psr events with stream type, mapping params 0 to 3 to u, i, st1 and st2.
/// Unlike pst, the hashed user id goes under r, and fewer than four params throws.
/// </summary>
public class PsrVerticaSender : UserEventRequest
{
	public PsrVerticaSender(IServiceContainer container)
		:base(container)
	{
        EndPoint = EndPoint + "psr/";
	}

    protected override void SendUserEvent(UserEventType evtType, string data, float? value = null, params string[] @params)
    {
        if (evtType == UserEventType.psr)
        {
            Parameters.Clear();
            Parameters.Add("sid", UserEventLog.SessionId.ToString());
            Parameters.Add("r", GetUserId());//user ID
            Parameters.Add("created_at", _container.Use<ITimeProvider>().GetTime().ToString());
            Parameters.Add("tu", "stream");
            Parameters.Add("u", @params[0]);//inner id of the resource (m)
            Parameters.Add("i", @params[1]);//msg id
            Parameters.Add("st1", @params[2]);//was sent
            Parameters.Add("st2", @params[3]);//have received
            SendRequest();
        }
    }
}

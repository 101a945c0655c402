/// <summary>
/// Posts inr/ requests for inr events only, sending params[0] as u, params[1] as i and params[2] as
/// r along with the session id and the provider time. Fewer than three params throws on indexing.
/// </summary>
public class InrVerticaSender : UserEventRequest
{
	public InrVerticaSender(IServiceContainer container)
		:base(container)
	{
        EndPoint = EndPoint + "inr/";
	}

    protected override void SendUserEvent(UserEventType evtType, string data, float? value = null, params string[] @params)
    {
        if (evtType == UserEventType.inr)
        {
            Parameters.Clear();
            Parameters.Add("sid", UserEventLog.SessionId.ToString());
            Parameters.Add("r", @params[2]); //receiver
            Parameters.Add("created_at", _container.Use<ITimeProvider>().GetTime().ToString());
            Parameters.Add("u", @params[0]);  // user asking for resources (m)
            Parameters.Add("i", @params[1]);   // request_id
            SendRequest();
        }
    }
}

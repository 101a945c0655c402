/// <summary>
/// Posts pgr/ requests for pgr events outside combat, carrying only the user hash, the session id
/// and the provider time. Unlike other senders, the user id here has no 0 fallback.
/// </summary>
public class PageRequestLogSender : UserEventRequest
{
    public PageRequestLogSender(IServiceContainer container)
        : base(container)
    {
        EndPoint = EndPoint + "pgr/";
    }

    protected override void SendUserEvent(UserEventType evtType, string data, float? value = null, params string[] @params)
    {
        if ((evtType != UserEventType.pgr) || Locator.InCombat)
            return;

        var ident = GetUserId();

        Parameters.Clear();
        Parameters.Add("s", ident);
        Parameters.Add("sid", UserEventLog.SessionId.ToString());
        Parameters.Add("created_at", _container.Use<ITimeProvider>().GetTime().ToString());

        SendRequest();
    }
}

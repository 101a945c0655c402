/*
 * Sends the apa user event to the base endpoint plus "apa/", carrying the session id, the user id,
 * the current time from ITimeProvider and up to two optional extra values.
 */
using UnityEngine;

public class ApaVerticaSender : UserEventRequest
{
    public ApaVerticaSender(IServiceContainer container)
        : base(container)
    {
        EndPoint = EndPoint + "apa/";
    }

    public override bool IsMatchToType(UserEventType type)
    {
        return type == UserEventType.apa;
    }


    protected override void SendUserEvent(UserEventType evtType, string data, float? value = null, params string[] @params)
    {
        // Parameters is shared instance state, so it is cleared before each send. The first two
        // params go out as su and u, and each one is skipped when it is missing or null.
        Parameters.Clear();
            
        Parameters.Add("sid", UserEventLog.SessionId.ToString());
        Parameters.Add("s", GetUserId());
        Parameters.Add("created_at", _container.Use<ITimeProvider>().GetTime().ToString());
        if (@params != null)
        {
            if (@params.Length > 0 && @params[0] != null)
            {
                Parameters.Add("su", @params[0]);
            }
            if (@params.Length > 1 && @params[1] != null)
            {
                Parameters.Add("u", @params[1]);
            }
        }

        SendRequest();
    }
}

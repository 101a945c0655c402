/*
 * Posts ins/ requests for ins events. Every param except the last is a receiver, and the receivers
 * are joined by commas into r; the last param is the request id, sent as u.
 */
using System;

public class InsVerticaSender : UserEventRequest
{
    public InsVerticaSender(IServiceContainer container)
        : base(container)
    {
        EndPoint = EndPoint + "ins/";
    }

    protected override void SendUserEvent(UserEventType evtType, string data, float? value = null, params string[] @params)
    {
        if (evtType == UserEventType.ins)
        {
            // For ["a","b","req"], arLength is 2, giving r=a,b and u=req. An empty array makes the
            // length -1, and the array allocation fails.
            var arLength = @params.Length - 1;
            var receivers = new string[arLength];
            Array.Copy(@params, receivers, arLength);
            var reqId = @params[arLength];
            var arReceivers = string.Join(",", receivers);

            Parameters.Clear();
            Parameters.Add("sid", UserEventLog.SessionId.ToString());
            Parameters.Add("s", GetUserId());
            Parameters.Add("created_at", _container.Use<ITimeProvider>().GetTime().ToString());
            Parameters.Add("u", reqId); // request_id
            Parameters.Add("r", arReceivers); // array of receivers
            SendRequest();
        }
    }
}

/*
 * Reports first-interaction and tutorial-end events to the "evt/" endpoint, with the milliseconds
 * that have passed since the Facebook frame receiver recorded its frame start time. The override
 * works out that delay from Time.realtimeSinceStartup and passes it to the public overload. That
 * overload fills the parameters and sends the request.
 */
using System;
using UnityEngine;

public class ConversionVerticaSender : UserEventRequest
{
    const string ConvertionEvtName = "appstart";
    public ConversionVerticaSender(IServiceContainer container)
        : base(container)
    {
        EndPoint = EndPoint + "evt/";
	}	
	
    protected override void SendUserEvent(UserEventType evtType, string data, float? value = null, params string[] @params)
    {
        // Both times are in seconds. For example, 12.5 minus 10.0 gives 2.5 s, which is sent as
        // 2500 ms, and the cast drops any fraction of a millisecond.
        var msFromStartFrameSent = (long)((Time.realtimeSinceStartup - _container.Use<IiFrameFacebookReceiver>().FrameStartSentTime) * 1000);
        SendUserEvent(evtType, msFromStartFrameSent);
    }

    public override bool IsMatchToType(UserEventType type)
    {
        return type == UserEventType.first_interaction_required ||
            type == UserEventType.first_interaction_completed ||
            type == UserEventType.tutorial_ended;
    }

    public void SendUserEvent(UserEventType evtType, long msFromStartFrameSent)
    {
        var name = Enum.GetName(typeof(UserEventType), evtType);

        Parameters.Clear();
        // n carries the enum member name and v carries the delay. The same provider user id is
        // sent hashed as s and unhashed as data.
        Parameters.Add("n", name);
        Parameters.Add("st1", ConvertionEvtName);
        Parameters.Add("st2", _container.Use<IiFrameFacebookReceiver>().FirstOrReturning);
        Parameters.Add("v", msFromStartFrameSent.ToString());
        Parameters.Add("s", UserEventRequest.GetIdFromMD5Hash(_container.Use<IiFrameFacebookProvider>().UserId));
        Parameters.Add("data", _container.Use<IiFrameFacebookProvider>().UserId);

        SendRequest();
        
        Debug.Log("Convertion info sendend for " + name);
    }
}

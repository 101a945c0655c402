/*
 * Sends funnel steps to evt/ as n=event name, st1=Funnel, st2=funnel object, an optional
 * st3=group, and v=1. IsMatchToType returns false, so UserEventLog.LogEvent skips this sender. It
 * can still be driven through CheckAndSendUserEvent, whose object[] path here reads a
 * FunnelEventType from params[0], or through SendFunnelEvent directly.
 */
using System;
using UnityEngine;

public class FunnelVerticaSender : UserEventRequest
{
    private const string ConvertionEvtName = "appstart";

    public FunnelVerticaSender(IServiceContainer container)
        : base(container)
    {
        EndPoint = EndPoint + "evt/";
    }

    protected override void SendUserEvent(UserEventType evtType, string data, float? value = null, params string[] @params)
    {
        // The object[] override below does not forward here, so this throws only when the string[]
        // overload is called directly.
        throw new ArgumentException("Params must be of FunnelEventType instead of String");
    }

    protected override void SendUserEvent(UserEventType evtType, string data, float? value = null, params object[] @params)
    {
        // Non-Web builds return before any params check, so bad params pass silently there.
        // SendFunnelEvent itself has no build check.
        if (_container.Use<IConfig>().BuildTypeId != Garsatia.Core.Config.BuildType.Web) return;

        if (@params == null)
            throw new ArgumentException("The given params is null");

        // An empty array throws IndexOutOfRangeException here, and a first element that is not a
        // FunnelEventType becomes null.
        FunnelEventType funnelEvent = @params[0] as FunnelEventType;

        if (funnelEvent == null || !(funnelEvent is FunnelEventType))
            throw new ArgumentException("Couldn't convert given params to FunnelEventType");

        SendFunnelEvent(evtType, funnelEvent);
    }

    public override bool IsMatchToType(UserEventType type)
    {
        return false;
    }

    public void SendFunnelEvent(UserEventType evtType, FunnelEventType fevent)
    {
        var evtTypeString = Enum.GetName(typeof(UserEventType), evtType);

        Parameters.Clear();

        Parameters.Add("n", fevent.EventName);
        Parameters.Add("st1", "Funnel");
        Parameters.Add("st2", fevent.FunnelObject.ToString());
        if(fevent.FunnelGroup != null)
            Parameters.Add("st3", fevent.FunnelGroup.ToString());
        Parameters.Add("v", "1");

        SendRequest();

        Debug.Log("Funnel info sent for " + evtTypeString);
    }
}

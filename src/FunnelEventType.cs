using System;

/// <summary>
/// Describes user funnel event
/// </summary>
public class FunnelEventType
{
    /// <summary>
    /// funnelGroup is optional; null means the st3 field is not sent.
    /// </summary>
    public FunnelEventType(FunnelObject funnelObject, string eventName, string funnelGroup = null)
    {
        FunnelObject = funnelObject;
        FunnelGroup = funnelGroup;
        EventName = eventName;
    }

    /// <summary>
    /// Object of funnel
    /// </summary>
    public FunnelObject FunnelObject { get; private set; }

    /// <summary>
    /// User group (acquisition channel)
    /// </summary>
    public string FunnelGroup { get; private set; }

    /// <summary>
    /// Event name
    /// </summary>
    public string EventName { get; private set; }
}

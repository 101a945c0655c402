/*
 * Measures startup. app_load_start stores the current time, and app_load_end sends two prf/
 * metrics through SendMetric: the elapsed whole seconds and the heap memory in MB. Events during
 * combat are ignored, including the start mark. Each metric request also carries the user,
 * session, level, build, screen size and a device string.
 */
using System;
using UnityEngine;

public class PerformanceStatSender : UserEventRequest
{
    private DateTime mAppStartTime;
    public PerformanceStatSender(IServiceContainer container)
        : base(container)
    {
        EndPoint = EndPoint + "prf/";
    }

    public void SendMetric(string name, string value)
    {
        var userId = GetUserId();
        if (string.IsNullOrEmpty(userId))
            userId = "0";

        string level = "0";
        if (UserEventLog.Player != null)
            level = UserEventLog.Player.Level.ToString();

        Parameters.Clear();
        Parameters.Add("s", userId);
        Parameters.Add("sid", UserEventLog.SessionId.ToString());
        Parameters.Add("l", level);
        Parameters.Add("b", _container.Use<IConfig>().BuildNumber);
        Parameters.Add("sw", GuiSystem.Width.ToString());
        Parameters.Add("sh", GuiSystem.Height.ToString());
        Parameters.Add("n", name);
        Parameters.Add("v", value);

        var r = SystemInfo.operatingSystem;
        var devices = r.Split(' ');
        // With three or more space-separated parts, the string becomes the lowercased first part
        // plus the third, so "iPhone OS 8.1" gives "iphone8.1" before the model. Otherwise the
        // model is appended to the whole string.
        if (devices.Length > 2) //IOS
        {
            r = devices[0].ToLower() + devices[2] + SystemInfo.deviceModel;
        }
        else//Android
        {
            r += SystemInfo.deviceModel;
        }
        Parameters.Add("r", r);
        SendRequest();
    }

    protected override void SendUserEvent(UserEventType evtType, string data, float? value = null, params string[] @params)
    {
        if (Locator.InCombat)
            return;

        if (evtType == UserEventType.app_load_start)
        {
            mAppStartTime = DateTime.Now;
        }
        else if (evtType == UserEventType.app_load_end)
        {
            // The int cast drops fractions, so 12.8 seconds is sent as 12.
            SendMetric("startup_time", ((int)(DateTime.Now - mAppStartTime).TotalSeconds).ToString());
            SendMetric("mem", ToolHelper.GetUsedMemoryMb(_container.Use<IResourcesUsageUtility>().GetHeapAllocatedSize()).ToString());
        }
    }
}

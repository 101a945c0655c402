/*
 * Base for all event senders. The constructor points EndPoint at AppURL plus collector/ and the
 * VerticaKey, which subclasses extend or replace. CheckAndSendUserEvent is the public entry: it
 * skips admin configs and routes object params to the string overload. Each subclass clears and
 * fills the shared Parameters, and SendRequest then turns them into a query string for the static
 * LogSender, which must be assigned before any send.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using Garsatia.SocialManagement;
using UnityEngine;

public abstract class UserEventRequest
{
    protected readonly IServiceContainer _container;
	protected NameValueCollection Parameters = new NameValueCollection();

	protected UserEventRequest(IServiceContainer container)
	{
        _container = container;

        var vKey = _container.Use<IConfig>().VerticaKey;

        EndPoint = string.Format("{0}collector/{1}/", _container.Use<IConfig>().AppURL, vKey);
	}

    /// <summary>
    /// Filled by Init; until then, GetUserId returns null for every sender.
    /// </summary>
    private static string mUserIdHash = null;
	protected string EndPoint { get; set; }

    public static LogSender LogSender { get; set; }

    public void CheckAndSendUserEvent(UserEventType evtType, string data, float? value = null, params object[] @params)
	{
        if (_container.Use<IConfig>().IsAdmin)
            return;

		SendUserEvent(evtType, data, value, @params);
	}

    protected virtual void SendUserEvent(UserEventType evtType, string data, float? value = null, params object[] @params)
    {
        // Each element's ToString becomes a string param, and a null element throws here.
        SendUserEvent(evtType, data, value, @params.Select(a => a.ToString()).ToArray());
    }

    protected abstract void SendUserEvent(UserEventType evtType, string data, float? value = null, params string[] @params);

    public static void Init(IServiceContainer container)
    {
        // UserHybridId takes priority, and the authentication manager's LastId is used only when
        // it is null or empty.
        string socialID = container.Use<IConfig>().UserHybridId;
        if (string.IsNullOrEmpty(socialID))
            socialID = container.Use<ISocialNetworkAuthenticateManager>().LastId;

        mUserIdHash = GetIdFromMD5Hash(socialID);
    }

    public static string GetIdFromMD5Hash(string id)
    {
        string uid = string.Empty;
        if (string.IsNullOrEmpty(id))
            return string.Empty;

        using (MD5 md5 = MD5.Create())
        {
            var hash = GetMd5Hash(md5, id);
            // The first 10 hex characters (40 bits) are parsed as a long and printed in decimal,
            // so a hash starting 00000000ff gives 255.
            uid = long.Parse(hash.Substring(0, 10), System.Globalization.NumberStyles.HexNumber).ToString();
        }
        return uid;
    }

    public virtual bool IsMatchToType(UserEventType type)
    {
        return true;
    }

    // Create MD5 for input string
    public static string GetMd5Hash(MD5 md5Hash, string input)
    {
        if (string.IsNullOrEmpty(input))
            return string.Empty;
        byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

        var sBuilder = new StringBuilder();

        for (int i = 0; i < data.Length; i++)
        {
            sBuilder.Append(data[i].ToString("x2"));
        }
        return sBuilder.ToString();
    }

    public static string GetStringMd5(string source)
    {
        // Unlike GetMd5Hash, an empty source is hashed as 0 instead of returning empty.
        if (string.IsNullOrEmpty(source))
            source = "0";

        string hashString;
        using (MD5 md5 = MD5.Create())
        {
            hashString = GetMd5Hash(md5, source);
        }

        return hashString;
    }

    public static string GetUniqueID()
    {
        var sCode = DateTime.Now.Ticks.ToString();
        // Two calls within the same tick return the same 16-character id.
        return GetStringMd5(sCode).Substring(0, 16);
    }

    protected string GetUserId()
    {
        return mUserIdHash;
    }

    protected string GetEventName(UserEventType eventType, int? param = null)
    {
        string evtName = Enum.GetName(typeof(UserEventType), eventType);
        if (param != null)
        {
            // For example, level_up with 5 becomes level_up_5.
            evtName = evtName + "_" + param;
        }

        return evtName;
    }

    protected void SendRequest(Action<bool> done = null)
    {        
        Parameters.Add("direct", "true");

        SendRequestInternal(done);
    }

    protected void SendRequestInternal(Action<bool> done)
    {
        // Set replaces the value that Add stored, so direct appears once even when SendRequest has
        // already added it.
        Parameters.Set("direct", "true");

        string url = EndPoint + "?" + String.Join("&", UWP.UWPWrapper.ConvertAll(Parameters.AllKeys, 
                                                      key => string.Format("{0}={1}", key, WWW.EscapeURL(Parameters[key]))).ToArray());

        LogSender.SendUserEvent(url, done);
    }
}

/*
 * Sends error reports to the "err/" endpoint. SendUserEvent builds the error name and collects the
 * user, session, device, level, build and platform fields. It then builds an attachment from the
 * params and common debug info, cuts a copy short enough for the URL into st, and sends the full
 * text through Send. Errors whose first param is batch_error are stored in preferences when the
 * send fails. The constructor logs them again the next time this sender is created.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Garsatia.Core.Config;
using UWP;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class ErrorLogSender : UserEventRequest
{
    private readonly IErrorNameBuilder _errorNameBuilder = new ErrorNameBuilder();
	
	public ErrorLogSender(IServiceContainer container): base (container)
    {
        EndPoint = EndPoint + "err/";
        // Replays an error that failed to send earlier. Only the first two '%'-separated parts of
        // the stored value are used; a missing second part is sent as empty.
        if (PlayerPrefs.HasKey("batch_error"))
        {
            string s = PlayerPrefs.GetString("batch_error");
            string[] p = s.Split('%');
		    UserEventLog.LogEvent(UserEventType.error, null, p[0], p.Length > 1 ? p[1] : string.Empty);
        }
	}

	/// <summary>
	/// Maps the configured build type to a platform label. Any build type not matched here yields
	/// "IOS".
	/// </summary>
	private string PlatformName
	{
		get
		{
            if (_container.Use<IConfig>().BuildTypeId == BuildType.Amazon)
			{
				return "amazon";
			}
			if (_container.Use<IConfig>().BuildTypeId == BuildType.Android || _container.Use<IConfig>().BuildTypeId == BuildType.Android_INT)
			{
				return "android";
			}
			if (_container.Use<IConfig>().BuildTypeId == BuildType.Web)
			{
				return "web";
			}
            if (_container.Use<IConfig>().BuildTypeId == BuildType.Wp || _container.Use<IConfig>().BuildTypeId == BuildType.Wp_INT)
			{
				return "wp";
			}
			return "IOS";
		}
	}

    protected override void SendUserEvent(UserEventType evtType, string data, float? value = null, params string[] @params)
    {
        if (evtType != UserEventType.error)
            return;

        if (@params == null || @params.Length == 0)
            return;

        // An empty user id becomes "0". Further down, "0" is replaced by a hardware id: Odin, or
        // Idfa when OperatingSystemVersion is 7. That id is MD5-hashed before it is sent.
        var userId = GetUserId();
        if (string.IsNullOrEmpty(userId))
            userId = "0";

        var iLevelLocal = "0";

        if (UserEventLog.Player != null)
            iLevelLocal = UserEventLog.Player.Level.ToString(CultureInfo.InvariantCulture);

        var error = _errorNameBuilder.Build(@params[0], @params.Skip(1));

        CheckForOutOfMemory(error);

        Parameters.Clear();

        if (userId == "0")
        {
            userId = _container.Use<IHardwareInfo>().Odin;

            bool isIOS7 = _container.Use<IHardwareInfo>().OperatingSystemVersion == 7;
            if(isIOS7)
            {
                userId = _container.Use<IHardwareInfo>().Idfa;
            }
            userId = GetIdFromMD5Hash(userId);   
        }

        Parameters.Add("s", userId);
        Parameters.Add("sid", UserEventLog.SessionId.ToString(CultureInfo.InvariantCulture));
        Parameters.Add("st2", error);
        Parameters.Add("st3", SystemInfo.deviceModel);
        Parameters.Add("l", iLevelLocal);
        Parameters.Add("n", ProcessErrorMessage(error));
        Parameters.Add("b", GetBuildNumber(data));
        Parameters.Add("st1", PlatformName);
        Parameters.Add("os", SystemInfo.operatingSystem);

		var sb = new System.Text.StringBuilder();
		// Params are copied into the attachment only when there are at least two. A single param
		// adds only the common debug info.
		if (@params.Length >= 2)
		{
			for (int i = 0; i < @params.Length; i++)
			{
				sb.AppendLine(@params[i]);
			}
		}

        sb.AppendLine(DebugLogs.CommonDebugInfo.GetCommonDebugInfo(_container));

        var attachmentBody = sb.ToString();
        var url = GetUrl();
        var attachment = string.Empty;
        // The room for st is 999 minus the URL length, measured before st is added. For example, a
        // 700-character URL leaves 299 characters, and a URL of 999 or more leaves st empty.
        int maxAttachmentLength = 999 - url.Length;
        if (maxAttachmentLength > 0)
        {
            attachment = attachmentBody.Length > maxAttachmentLength ? attachmentBody.Substring(0, maxAttachmentLength) : attachmentBody;
        }

        Parameters.Add("st", attachment);

        // For batch_error, a failed send stores all params joined with '%' under the batch_error
        // key so the constructor can log them again. A successful send deletes that key. In both
        // cases the preferences are then saved.
        if (@params[0].Equals("batch_error"))
        {
            Send(
                attachmentBody,
                (result) =>
                {
                    if (!result)
                    {
                        string s = String.Join("%", @params);
                        PlayerPreferences.SetPreference("batch_error", s);
                    }
                    else
                        PlayerPrefs.DeleteKey("batch_error");
                    PlayerPrefs.Save();
                }
            );
        }
        else
            Send(attachmentBody);
    }

    /// <summary>
    /// The caller's data, when not empty, overrides the configured build number.
    /// </summary>
    string GetBuildNumber(string data)
    {
        if (!string.IsNullOrEmpty(data))
            return data;
        
        return _container.Use<IConfig>().BuildNumber;
    }

    void CheckForOutOfMemory(string errorText)
    {
        if (errorText.StartsWith("Could not allocate memory"))
        {
            _container.Use<IHardwareInfo>().RegisterMemoryWarning();
        }
    }

    /// <summary>
    /// Builds the query string from every parameter set so far, with each value URL-escaped.
    /// </summary>
    string GetUrl()
    {
        return EndPoint + "?" + 
            string.Join("&", UWPWrapper.ConvertAll<string, string>(Parameters.AllKeys, key => string.Format("{0}={1}", key, WWW.EscapeURL(Parameters[key]))));
    }

    /// <summary>
    /// An empty attachment goes through the base SendRequest. Otherwise direct=true is added, and
    /// the URL and attachment are handed to the log sender service together with done.
    /// </summary>
    protected void Send(string attachment, Action<bool> done = null)
    {
        if (string.IsNullOrEmpty(attachment))
        {
            SendRequest();
        }
        else
        {
            Parameters.Add("direct", "true");
            _container.Use<ILogSenderService>().SendLogWithAttachment(GetUrl(), attachment, done);
        }
    }

    /// <summary>
    /// Applies each pattern in Constants.REGEXES in list order, replacing every match with "?".
    /// Each later pattern works on the output of the earlier ones.
    /// </summary>
    public string ProcessErrorMessage(string text)
    {
        string res = text;
        foreach (var regex in Constants.REGEXES)
        {
            res = Regex.Replace(res, regex, "?");
        }

        return res;
    }
}

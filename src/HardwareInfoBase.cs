/*
 * Shared base for the per-platform hardware services. Subclasses supply wake lock and clipboard
 * and may override identifiers, rate-us, alerts and device checks, while most defaults here only
 * log that a function is unsupported. Memory warnings are throttled and mirrored into
 * PlayerPreferences. Native answers arrive as string methods (IdentifiersReturn,
 * HandleRateUsResult, Accepted, Canceled), which pass results to the callbacks stored in
 * OnIdentifiersAreReady and OnDialogClose. Registering with the IMGUI drawing service draws a
 * Reload button that, like the no-internet dialog, raises ApplicationNeedReload.
 */
using Garsatia.Core.Config;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UWP;

public abstract class HardwareInfoBase : ServiceBase, IHardwareInfo, IPluginInterface, IGuiDrawer, IServiceBase
{
    /// <summary>
    /// Seconds after the last accepted warning before UpdateWarningPrefs clears the flag.
    /// </summary>
    private const float MemWarningResetTime = 60f;
    /// <summary>
    /// Minimum seconds between two accepted memory warnings.
    /// </summary>
    private const float MemWarningDelayTime = 10f;

    /// <summary>
    /// Cached address or identifier; an empty value means it has not been read yet.
    /// </summary>
    protected string _macAddress;

    private bool _memInited;
    private bool _isLow;

    /// <summary>
    /// Set by subclass GetIdentifiers and invoked by IdentifiersReturn when native code answers.
    /// </summary>
    protected Action<Dictionary<IdentifierType, string>> OnIdentifiersAreReady;

    private bool _receivedWarning;

    private float _memWarningTime;

    public event Action<bool> ApplicationNeedReload;

    public event Action<bool> OnDialogClose;

	public HardwareInfoBase()
	{
		_receivedWarning = false;
		_memWarningTime = 0f;
	}

	public void OpenURL(string _url)
	{
        Application.OpenURL(_url);
	}

	public override void OnContainerSet()
	{
		base.OnContainerSet();
		this.Use<IIMGuiDrawingService>().Subscribe(this);
	}

	public abstract void WakeLock();

    public abstract void WakeUnlock();

    public abstract void CopyToClipboard(string info);

    public virtual string ReturnMacAddress()
    {
        if (!string.IsNullOrEmpty(_macAddress))
        {
            return _macAddress;
        }

        // The default uses SystemInfo.deviceUniqueIdentifier in place of a MAC address and keeps
        // it for later calls.
        _macAddress = SystemInfo.deviceUniqueIdentifier;
        return _macAddress;
    }

    public virtual string ReturnOdin()
    {
        return "null";
    }

    public virtual bool IsLowDevice()
    {
        // The result is worked out once and cached in _isLow; later calls skip the memory query
        // and the logging.
        if (_memInited)
        {
            return _isLow;
        }
        _memInited = true;
        double memAvailable = Use<IResourcesUsageUtility>().GetAvailableMemory();
        // memAvailable is in bytes, so two divisions give megabytes, e.g. 262144000 bytes is 250
        // MB, which is under 300 and marks a low device.
        double mem = memAvailable / 1024d / 1024d;
        // A reading of zero or less counts as high, not low.
        _isLow = mem < 300 && memAvailable > 0;
        UserEventLog.LogEvent(UserEventType.custom_evt, null, _isLow ? "low_device" : "high_device");
        // The stored preference changes only when its key already exists and disagrees, with a
        // switch event logged first.
        if (PlayerPrefs.HasKey("is_low_device"))
        {
            if (_isLow != PlayerPreferences.IsLowDevice)
            {
                UserEventLog.LogEvent(UserEventType.custom_evt, null, _isLow ? "switched_to_low_device" : "switched_to_high_device");
                PlayerPreferences.IsLowDevice = _isLow;
            }
        }
        DebugLogs.D.Log("Common", "Free Mem SIZE:" + memAvailable / 1024d + "kb. " + mem + "Mb");
        return _isLow;
    }

    public virtual bool FacebookAppInstalled
    {
        get
        {
            LogNotSupportedMessage("FacebookAppInstalled");
            return false;
        }
    }

    public virtual string AdvertisingId
    {
        get { return "EDITOR"; }
    }

    public virtual void NotifyPluginBridgeEnabled()
    {
    }

    public void UpdateWarningPrefs()
    {
        // Clears the flag, in memory and in prefs, once 60 seconds have passed since the last
        // accepted warning; it needs to be called repeatedly to take effect.
        if (_receivedWarning && Time.time - _memWarningTime >= MemWarningResetTime)
            PlayerPreferences.ReceivedMemoryWarning = _receivedWarning = false;
    }

    public void HandleMemoryWarning(string param)
    {
        RegisterMemoryWarning();
    }

    public void RegisterMemoryWarning()
    {
        // Drops warnings within 10 seconds of the last accepted one; because _memWarningTime
        // starts at 0, warnings in the first 10 seconds of game time are dropped as well.
        if (_memWarningTime + MemWarningDelayTime > Time.time)
            return;

        PlayerPreferences.ReceivedMemoryWarning = _receivedWarning = true;

        DebugLogs.D.Log("Common", "HandleMemoryWarning : " + Use<IResourcesUsageUtility>().GetHeapAllocatedSize());
        UWPWrapper.UnloadUnusedAssets(this);

        _memWarningTime = Time.time;
    }

    public virtual void PutStringIntoBuffer(string inputString)
    {
        LogNotSupportedMessage("PutStringIntoBuffer");
    }

    public virtual void ShowRateUsDialog()
    {
        LogNotSupportedMessage("ShowRateUsDialog");
    }
    
    public virtual void ClearDeviceCache()
    {
        LogNotSupportedMessage("ClearDeviceCache");
    }

    public void WriteDeviceToken(string deviceToken)
    {
        PlayerPreferences.PushNotificationsToken = deviceToken;
    }

    public virtual void ShowNotificationDialog()
    {
        LogNotSupportedMessage("ShowNotificationDialog");
    }

    public virtual string Odin
    {
        get
        {
            LogNotSupportedMessage("Odin");
            return string.Empty;
        }
    }

    public virtual string Idfa
    {
        get
        {
            LogNotSupportedMessage("Idfa");
            return string.Empty;
        }
    }

    public virtual string MacAdress
    {
        get
        {
            LogNotSupportedMessage("MacAdress");
            return string.Empty;
        }
    }

    public virtual void GetIdentifiers(Action<Dictionary<IdentifierType, string>> onIdentifiersAreReady)
    {
        LogNotSupportedMessage("GetIdentifiers");
    }

    public void IdentifiersReturn(string identififersString)
    {
        Dictionary<IdentifierType, string> identifiers = new Dictionary<IdentifierType, string>();

        // Position decides the key: the first comma-separated value becomes IdentifierType 0, the
        // second 1 and so on, so "a,b,c" maps to enum values 0, 1 and 2.
        string[] rawIdentifiers = identififersString.Split(new[] { ',' });
        for (int i = 0; i < rawIdentifiers.Length; i++)
        {
            identifiers.Add((IdentifierType)i, rawIdentifiers[i]);
        }

        if (OnIdentifiersAreReady != null)
        {
            OnIdentifiersAreReady(identifiers);
        }
    }

    public void HandleRateUsResult(string rateUsResult)
    {
        // "0" and "1" push the next rate-us date to int.MaxValue so it is not reached, "1" also
        // opens the store view, and "2" or any other value changes nothing.
        switch (rateUsResult)
        {
            case "0":
                PlayerPreferences.DateForRateUsDialog = int.MaxValue;
                break;
            case "1":
                PlayerPreferences.DateForRateUsDialog = int.MaxValue;
                OpenRateUsView();
                break;
            case "2":
                break;
        }
    }

    public virtual void OpenRateUsView()
    {
        LogNotSupportedMessage("OpenRateUsView");
    }

    #region ActionListener

    public void SetDialogCallback(Action<bool> onDialogClose)
    {
        OnDialogClose = onDialogClose;
    }

    public virtual void SetSceneLoadedFlag()
    {
    }

    //			Iphone Actions

    public void ShowOkAlert(string title, string message, string yesButtonText, Action<bool> onDialogClose)
    {
        SetDialogCallback(onDialogClose);
        ShowAlert(title, message, yesButtonText, string.Empty, IosDialogType.OkDialog);
    }

    public void ShowYesNoAlert(string title, string message, string yesButtonText, string noButtonText, Action<bool> onDialogClose)
    {
        SetDialogCallback(onDialogClose);
        ShowAlert(title, message, yesButtonText, noButtonText, IosDialogType.YesNoDialog);
    }

    public virtual void ShowAlert(string title, string message, string yesButtonText, string noButtonText, IosDialogType type)
    {
        // The base alert shows nothing and reports true at once, so callers of ShowOkAlert and
        // ShowYesNoAlert still get their callback.
        OnDialogClosed(true);
    }

    public void Accepted(string buttonId)
    {
        // buttonId is not read; which of Accepted or Canceled is called decides the result.
        OnDialogClosed(true);
        DebugLogs.D.Log("Common", "OK Message catched");
    }

    public void Canceled(string buttonId)
    {
        OnDialogClosed(false);
        DebugLogs.D.Log("Common", "Cancel Message catched");
    }

    /// <summary>
    /// The callback is cleared before it is invoked, so each dialog reports its result at most once.
    /// </summary>
    private void OnDialogClosed(bool result)
    {
        if (OnDialogClose != null)
        {
            Action<bool> callback = OnDialogClose;
            OnDialogClose = null;
            callback(result);
        }
    }

	#endregion

	#region OperatingSystemExtendedVersion

	private void LogNotSupportedMessage(string fName)
	{
		DebugLogs.D.Log("Common", "This functions not supported on this platfotm : " + fName);
	}

	public virtual string OperatingSystemExtendedVersion
	{
		get
		{
			string version = string.Empty;
			try
			{
				version = SystemInfo.operatingSystem;
				// Keeps the last space-separated token, e.g. "Mac OS X 10.15" gives "10.15"; an
				// exception leaves the empty string.
				string[] temp = version.Split(' ');
				version = temp[temp.Length - 1];
			}
			catch (Exception)
			{
			}
			return version;
		}
	}

	public virtual int OperatingSystemVersion
	{
		get
		{
			// Takes the first run of digits as an integer, e.g. "iOS 12.4" gives 12; a string with
			// no digits gives 0.
			MatchCollection matchCollection = Regex.Matches(SystemInfo.operatingSystem, @"\d+");
			return matchCollection.Count == 0 ? 0 : int.Parse(matchCollection[0].Value);
		}
	}

	#endregion

	public bool CheckInternetConnection()
	{
		// Returns false at once; the reload happens later, when the dialog's OK is pressed and
		// ApplicationNeedReload has subscribers.
		if (!IsConnectedToTheInternet)
		{
			Locator.DialogManager.ActionListener.ShowOkDialog(string.Empty, "Internet connection error", "Ok", _okPressed => InvokeApplicationNeedReload());
			return false;
		}
		return true;
	}

	public virtual bool RunFullTest()
	{
		return CheckInternetConnection();
	}

    private void InvokeApplicationNeedReload()
    {
        if (ApplicationNeedReload != null)
        {
            DebugLogs.D.Log("Loading", "Reloading app from HardwareManager");
            ApplicationNeedReload(true);
        }
    }

    public void OnGui()
    {
        // Drawn through the IMGUI service subscription made in OnContainerSet.
        if (GUILayout.Button("Reload"))
        {
            InvokeApplicationNeedReload();
        }
    }

    private bool IsConnectedToTheInternet
    {
        get
        {
            // Counts as connected when the device is reachable over a local area network or a
            // carrier data network; NotReachable fails.
            bool is4GReachable = Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
            bool is3GReachable = Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;
            return is4GReachable || is3GReachable;
        }
    }
}

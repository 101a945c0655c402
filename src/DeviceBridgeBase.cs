/*
 * Bridges platform dialogs, device identifiers and memory warnings to the game. The base behaviour
 * logs each unsupported feature and returns empty or placeholder values, for platform subclasses
 * to override. Native results arrive as strings through HandleMemoryWarning, IdentifiersReturn,
 * HandleRateUsResult, Accepted and Canceled, and become preference writes or calls to stored
 * callbacks. RegisterMemoryWarning sets the shared warning state, and UpdateWarningPrefs must be
 * polled to clear it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class DeviceBridgeBase : ServiceBase, IPluginInterface, IDeviceBridge, IDeviceBridgeService
{
    /// <summary>
    /// Seconds after the last handled warning before UpdateWarningPrefs clears the flag.
    /// </summary>
    private const float MemWarningResetTime = 60f;
    private bool _receivedWarning = false;
    private float _memWarningTime = 0f;
    /// <summary>
    /// Minimum gap in seconds between handled warnings; RegisterMemoryWarning drops closer ones.
    /// </summary>
    private const float MemWarningDelayTime = 10f;
    /// <summary>
    /// Set by platform overrides of GetIdentifiers; IdentifiersReturn invokes it with the parsed
    /// result.
    /// </summary>
    protected Action<Dictionary<IdentifierType, string>> OnIdentifiersAreReady;

    public event Action<bool> OnDialogClose;

    public virtual bool FacebookAppInstalled
    {
        get
        {
            LogNotSupportedMessage();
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
        // A warning handled at Time.time 100 stays flagged until the first call at or after 160.
        if(_receivedWarning && Time.time - _memWarningTime >= MemWarningResetTime)
        {
            // The chained assignment clears the stored preference and the local flag together.
            PlayerPreferences.ReceivedMemoryWarning =
            _receivedWarning = false;
        }
    }

    public void HandleMemoryWarning(string param)
    {
        RegisterMemoryWarning();
    }

    public void RegisterMemoryWarning()
    {
        // With the last warning at 100, a call at 105 returns early (110 > 105), while a call at
        // 110 is handled.
        if (_memWarningTime + MemWarningDelayTime > Time.time)
            return;
        
        PlayerPreferences.ReceivedMemoryWarning =
        _receivedWarning = true;
        DebugLogs.D.Log("Common","HandleMemoryWarning : " +
                       this.Use<IResourcesUsageUtility>().GetHeapAllocatedSize());
        Resources.UnloadUnusedAssets();
        _memWarningTime = Time.time;
    }

    public virtual void PutStringIntoBuffer(string inputString)
    {
        LogNotSupportedMessage();
    }

    public virtual void ShowRateUsDialog()
    {
        LogNotSupportedMessage();
    }

    public virtual void ClearDeviceCache()
    {
        LogNotSupportedMessage();
    }

    public void WriteDeviceToken(string deviceToken)
    {
        PlayerPreferences.PushNotificationsToken = deviceToken;
    }

    public virtual void ShowNotificationDialog()
    {
        LogNotSupportedMessage();
    }

    public virtual string Odin
    {
        get
        {
            LogNotSupportedMessage();
            return string.Empty;
        }
    }

    public virtual string Idfa
    {
        get
        {
            LogNotSupportedMessage();
            return String.Empty;
        }
    }

    public virtual string MacAdress
    {
        get
        {
            LogNotSupportedMessage();
            return String.Empty;
        }
    }

    public virtual void GetIdentifiers(System.Action<Dictionary<IdentifierType, string>> onIdentifiersAreReady)
    {
       LogNotSupportedMessage();
    }

    public void IdentifiersReturn(string identififersString)
    {
        Dictionary<IdentifierType, string> identifiers = new Dictionary<IdentifierType, string>();
        // Values are positional, so "a,b" yields IdentifierType 0 -> "a" and 1 -> "b", and the
        // sender's order must match the enum's numbering.
        string[] vals = identififersString.Split(',');

        for (int i = 0; i < vals.Length; ++i)
        {
            identifiers.Add((IdentifierType) i, vals[i]);
        }

        if (OnIdentifiersAreReady != null)
            OnIdentifiersAreReady(identifiers);
    }

    public void HandleRateUsResult(string rateUsResult)
    {
        // Codes "0" and "1" both push the stored date to Int32.MaxValue, and "1" also opens the
        // rating view; "2" or any other string changes nothing.
        switch (rateUsResult)
        {
            case "0"://SendMail
                PlayerPreferences.DateForRateUsDialog = Int32.MaxValue;
                break;
            case "1"://AppStore
                PlayerPreferences.DateForRateUsDialog = Int32.MaxValue;
                OpenRateUsView();
                break;
            case "2"://Next time
                break;
        }
    }

    public virtual void OpenRateUsView()
    {
        LogNotSupportedMessage();
    }

    /// <summary>
    /// Replaces any pending callback, so an earlier alert's callback is dropped without being
    /// invoked.
    /// </summary>
    public void SetDialogCallback(Action<bool> onDialogClose)
    {
        OnDialogClose = onDialogClose;
    }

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

    /// <summary>
    /// The base version closes at once as accepted, so the stored callback runs synchronously. An
    /// override that shows a native dialog relies on Accepted or Canceled to deliver the result.
    /// </summary>
    public virtual void ShowAlert(string title, string message, string yesButtonText, string noButtonText, IosDialogType type)
    {
        OnDialogClosed(true);
    }

    /// <summary>
    /// buttonId is ignored; only the entry point chosen decides the result.
    /// </summary>
    public void Accepted(string buttonId)
    {
        OnDialogClosed(true);
        DebugLogs.D.Log("Common","OK Message catched");
    }

    public void Canceled(string buttonId)
    {
        OnDialogClosed(false);
        DebugLogs.D.Log("Common","Cancel Message catched");
    }

    private void OnDialogClosed(bool result)
    {
        if (OnDialogClose != null)
        {
            // Cleared, then invoked once, so repeated Accepted or Canceled calls do nothing; a
            // callback set from inside the handler is kept.
            Action<bool> callback = OnDialogClose;
            OnDialogClose = null;
            callback(result);
        }
    }

    private void LogNotSupportedMessage()
    {
        DebugLogs.D.Log("Common","This functions not supported on this platfotm ");
    }
}

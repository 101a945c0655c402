/*
 * Routes the common listener calls to the iOS hardware-info service, which shows native alerts and
 * rate-us screens. Both dialog methods go through ShowAlert, which registers the result callback
 * with the service before showing the alert. The OK variant sends an empty label for the second
 * button. Results arriving through OnDialogClosed go to the OnDialogClose field, which is separate
 * from the callback handed to the service.
 */
using System;

/// <summary>
/// Listener interface used in IosPluginManager.
/// Note: invokes only from native plugin, you can not call them from within Unity.
/// </summary>
public class IosListener : ICommonListener
{
    public event System.Action<bool> OnClose;
    public event System.Action<string> MOkClicked;
    public event System.Action<string> MCancelClicked;
    public event System.Action<bool> MCloseClicked;
    public event System.Action<bool> DialogClosed;

    private IHardwareInfo _hardwareInfo;

    /// <summary>
    /// Callback to be used in IosPluginManager
    /// </summary>
    public Action<bool> OnDialogClose;

    public IosListener(IHardwareInfo iosPluginManager)
    {
        _hardwareInfo = iosPluginManager;
    }

    private void ShowAlert(string title, string message, string yesButtonText, string noButtonText, IosDialogType type, System.Action<bool> onDialogClose)
    {
        // The callback is set before the alert is shown, so a result that arrives at once still
        // has a receiver.
        _hardwareInfo.SetDialogCallback(onDialogClose);
        _hardwareInfo.ShowAlert(title, message, yesButtonText, noButtonText, type);
    }

    public void ShowOkDialog(string title, string message, string yesButtonText, System.Action<bool> onDialogClosed)
    {
        ShowAlert(title, message, yesButtonText, string.Empty, IosDialogType.OkDialog, onDialogClosed);
    }

    public void ShowYesNoDialog(string title, string message, string yesButtonText, string noButtonText, System.Action<bool> onDialogClosed)
    {
        ShowAlert(title, message, yesButtonText, noButtonText, IosDialogType.YesNoDialog, onDialogClosed);
    }

    public void ShowRateUsDialog()
    {
        _hardwareInfo.ShowRateUsDialog();
    }

    public void OpenRateUsView()
    {
        _hardwareInfo.OpenRateUsView();
    }

    /// <summary>
    /// Called from Xcode
    /// </summary>
    public void OnDialogClosed(bool result)
    {
        // When no callback is assigned, the result is dropped.
        if (OnDialogClose != null)
        {
            OnDialogClose(result);
        }
    }

    public void OkClicked(string message)
    { }

    public void CancelClicked(string message)
    { }

    public void CloseClicked(bool result)
    { }
}

/*
 * Adapts native Windows dialogs to the listener interface. Each Show method hands its text to
 * WSANativeDialog, and the native result comes back through OnDialogClosed, which fires the
 * DialogClosed subscribers once and then clears them. ShowOkDialog also raises MOkClicked just
 * before closing. The rate-us dialog reports nothing through DialogClosed. The remaining entry
 * points log and raise their matching event.
 */
using GALVENO.WSANative.Dialogs;
using DebugLogs;
using System;
using UnityEngine;

public class WpListener : ICommonListener
{
    public WpListener(IHardwareInfo hardwareInfo)
    {
        D.Log("Todo Win10", "Device info : " + hardwareInfo.Idfa);
    }

    public event Action<bool> OnClose;
    public event Action<string> MOkClicked;
    public event Action<string> MCancelClicked;
    public event Action<bool> MCloseClicked;
    public event Action<bool> DialogClosed;

    public void ShowOkDialog(string title, string message, string okButtonText, Action<bool> onDialogClosed)
    {
        // Removing the delegate before adding it means a handler passed on two calls is held once,
        // so it fires once.
        DialogClosed -= onDialogClosed;
        DialogClosed += onDialogClosed;

        WSANativeDialog.ShowDialog(title, message, okButtonText, result =>
        {
            // The empty argument doesn't matter, because OkClicked always sends "OK" to its
            // subscribers.
            OkClicked(string.Empty);
            OnDialogClosed(true);
        });
    }

    public void ShowYesNoDialog(string title, string message, string yesButtonText, string noButtonText, Action<bool> onDialogClosed)
    {
        DialogClosed -= onDialogClosed;
        DialogClosed += onDialogClosed;
        WSANativeDialog.ShowDialogWithOptions(title,
          message,
          result =>
          {
              // This is true only when the pressed label matches the yes text, ignoring case. For
              // example, yes text "Yes" and a result of "yes" gives true, and any other button
              // gives false.
              OnDialogClosed(string.Equals(yesButtonText, result.ButtonPressed, StringComparison.OrdinalIgnoreCase));
          },
          yesButtonText,
          noButtonText
      );
    }

    public void ShowRateUsDialog()
    {
        var title = string.Empty;
        var message = Locale.Get("rate_our_game_message");
        var winDialogCommands = new System.Collections.Generic.List<WSADialogCommand>() {
            new WSADialogCommand(Locale.Get("rate_us_dialog_never")),
            new WSADialogCommand(Locale.Get("rate_us_dialog_ok"))
        };
        WSANativeDialog.ShowDialogWithOptions(title,
               message,
               winDialogCommands,
               1,
               0,
               result =>
               {
                   // Labels are compared as exact strings taken again from Locale. The "never"
                   // branch does nothing.
                   if (result.ButtonPressed == Locale.Get("rate_us_dialog_never"))
                   {
                   }
                   else if (result.ButtonPressed == Locale.Get("rate_us_dialog_ok"))
                   {
                       // The stored date is set to int.MaxValue, the largest value an int holds,
                       // before the review page opens.
                       PlayerPreferences.DateForRateUsDialog = int.MaxValue;
                       UWP.UWPWrapper.ReviewApp();
                   }
               }
      );

        D.Log("Todo Win10", "ShowRateUsDialog");

        // MCloseClicked is raised once the show call returns, not from the dialog's callback.
        // Unlike CloseClicked, this path keeps its subscribers.
        if (MCloseClicked != null)
        {
            MCloseClicked(true);
        }
    }

    public void OpenRateUsView()
    {
        D.Log("Todo Win10", "OpenRateUsView");
        if (MCloseClicked != null)
        {
            MCloseClicked(true);
        }
    }

    public void OkClicked(string message)
    {
        D.Log("Todo Win10", "OkClicked");
        if (MOkClicked != null)
        {
            // Subscribers always receive "OK", whatever message was passed.
            MOkClicked("OK");
        }
    }

    public void CancelClicked(string message)
    {
        D.Log("Todo Win10", "MCancelClicked");
        if (MCancelClicked != null)
        {
            // As with OkClicked, the message argument is not forwarded.
            MCancelClicked("OK");
        }
    }

    public void CloseClicked(bool result)
    {
        D.Log("Todo Win10", "CloseClicked");
        // Close listeners are dropped before the call, so one added by a listener stays for the
        // next close event.
        Action<bool> closeCallback = MCloseClicked;
        MCloseClicked = null;
        if (closeCallback != null)
        {
            closeCallback(result);
        }
    }

    public void OnDialogClosed(bool result)
    {
        D.Log("Todo Win10", "OnDialogClosed");
        // Handlers fire once per dialog; they are cleared before the call, so a Show made by a
        // handler keeps its new subscription.
        Action<bool> callback = DialogClosed;
        DialogClosed = null;
        if (callback != null)
        {
            callback(result);
        }
    }
}

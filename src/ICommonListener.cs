/*
 * Dialog listener whose Show methods open OK, yes-no or rate-us dialogs, with the first two
 * reporting through an Action<bool> callback. The OkClicked, CancelClicked, CloseClicked and
 * OnDialogClosed methods take click and close results, each beside an event of matching name and
 * parameter type that listeners can subscribe to.
 */
using System;

public interface ICommonListener
{
    event Action<bool> OnClose;

    event Action<string> MOkClicked;

    event Action<string> MCancelClicked;

    event Action<bool> MCloseClicked;

    event Action<bool> DialogClosed;

    void ShowOkDialog(string title, string message, string yesButtonText, Action<bool> onDialogClosed);

    void ShowYesNoDialog(string title, string message, string yesButtonText, string noButtonText, Action<bool> onDialogClosed);

    void ShowRateUsDialog();

    void OpenRateUsView();

    void OkClicked(string message);

    void CancelClicked(string message);

    void CloseClicked(bool result);

    void OnDialogClosed(bool result);
}

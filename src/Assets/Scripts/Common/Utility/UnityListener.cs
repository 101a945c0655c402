/*
 * Shows OK and Yes/No prompts as Unity GUI dialogs and treats rate-us requests as unsupported in
 * the Unity player. Both show methods store their callback as DialogClosed, so OnDialogClosed can
 * later pass a result to it. They then get a dialog from GetDialog, which builds and sets up the
 * mediator, and wire its cancel and confirm events to the same callback. The rate-us method only
 * moves the stored schedule for the next prompt forward.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Common.Utility
{
    internal class UnityListener : ICommonListener
    {
        #region Implementation of ICommonListener

        public event Action<bool> OnClose;

        public event Action<string> MOkClicked;

        public event Action<string> MCancelClicked;

        public event Action<bool> MCloseClicked;

        public event Action<bool> DialogClosed;

        public void ShowOkDialog(string title, string message, string yesButtonText, Action<bool> onDialogClosed)
        {
            // Stored first, so OnDialogClosed still reaches this callback when no dialog could be
            // created.
            DialogClosed = onDialogClosed;
            IDialogYesNoMediator dialog = GetDialog();
            if (dialog == null)
            {
                return;
            }
            dialog.InitOK(title, message, yesButtonText, true);
            dialog.CloseAsCancel = true;
            // Cancel reports true here, unlike the Yes/No dialog, where cancel reports false.
            dialog.OnCancel += () => onDialogClosed(true);
            dialog.OnConfirm += onDialogClosed;
        }

        public void ShowYesNoDialog(string title, string message, string yesButtonText, string noButtonText, Action<bool> onDialogClosed)
        {
            DialogClosed = onDialogClosed;
            IDialogYesNoMediator dialog = GetDialog();
            if (dialog == null)
            {
                return;
            }
            dialog.InitYesNo(title, message, yesButtonText, noButtonText);
            dialog.OnCancel += () => onDialogClosed(false);
            dialog.OnConfirm += onDialogClosed;
        }

        private IDialogYesNoMediator GetDialog()
        {
            IDialogYesNoMediator mediator = null;
            // The DialogYesNo prefab from ResourceStorage is preferred; when it is not available,
            // the start-error dialog prefab is loaded from Resources instead.
            GameObject dialog = ResourceStorage.Instance.Get<GameObject>("DialogYesNo");

            if (dialog != null)
            {
                mediator = GuiManager.I.AddToDialog<DialogYesNoMediator>(dialog);
            }
            else
            {
                dialog = Resources.Load("Content/Prefabs/GUI/Loading/DialogStartError") as GameObject;
                mediator = GuiManager.I.AddToDialog<DialogStartErrorMediator>(dialog);
            }

            if (mediator != null)
            {
                mediator.OnCreate();

                // Closing disposes the mediator and destroys its game object, so each call to
                // GetDialog builds a new dialog.
                mediator.CloseHandler = _dialog =>
                    {
                        _dialog.Dispose();
                        if (_dialog.gameObject != null)
                        {
                            UnityEngine.Object.Destroy(_dialog.gameObject);
                        }
                    };

                mediator.CloseAsCancel = true;
                // A panel depth of 10000 places the dialog above panels with a lower depth.
                mediator.gameObject.GetComponent<UIPanel>().depth = 10000;
            }
            else
            {
                DebugLogs.D.LogError("Common", "Can't load Dialog");
            }

            return mediator;
        }

        public void ShowRateUsDialog()
        {
            // The next prompt time is this divided timestamp plus the interval in days converted
            // to seconds, and then the interval doubles. For example, an interval of 3 adds 259200
            // and leaves 6 for next time.
            var date = (int)(ToolHelper.DateTimeToUnix(DateTime.Now) / 1000);
            PlayerPreferences.DateForRateUsDialog = date + PlayerPreferences.DaysIntervalForRateUs * 24 * 60 * 60;
            PlayerPreferences.DaysIntervalForRateUs *= 2;

            DebugLogs.D.Log("Common", "ShowRateUsDialog not supported in unity player");
        }

        public void OpenRateUsView()
        {
            DebugLogs.D.Log("Common", "OpenRateusView not supported in unity player");
        }

        public void OnDialogClosed(bool result)
        {
            // The null check covers calls made before any dialog was shown.
            if (DialogClosed != null)
            {
                DialogClosed(result);
            }
        }

        public void OkClicked(string message)
        {
        }

        public void CancelClicked(string message)
        {
        }

        public void CloseClicked(bool result)
        {
        }

        #endregion
    }
}

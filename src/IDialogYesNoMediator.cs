/*
 * Internal mediator for OK and yes-no dialogs. InitOK or InitYesNo fill the title, text and
 * labels, with defaults for the labels, and OnCancel and OnConfirm report the outcome. Settable
 * CloseHandler and CloseAsCancel members sit beside them.
 */
using System;

internal interface IDialogYesNoMediator : IDisposable
{
    event Action OnCancel;

    event Action<bool> OnConfirm;

    Action<ViewBase> CloseHandler { get; set; }

    bool CloseAsCancel { get; set; }

    void InitOK(string _title, string _simpleText, string _okLabel = "close", bool _useGreenOk = false);

    void InitYesNo(string _title, string _simpleText, string _yesLabel = "yes", string _noLabel = "no");

    void OnCreate();

    UnityEngine.GameObject gameObject { get; }
}

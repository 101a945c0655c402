/*
 * Internal contract for calls exchanged with a plugin layer. Identifier, device-token, rate-us and
 * memory-warning results arrive as strings, and buttons report cancel or accept by id. Yes/no and
 * OK alerts report their closing through a bool callback.
 */
using System;
using UnityEngine;
using Guilds.Models;
using Guilds.Parsing;

#pragma warning disable 0108
internal interface IPluginInterface {
    void IdentifiersReturn(string identififersString);

    void WriteDeviceToken(string deviceToken);

    void HandleRateUsResult(string rateUsResult);

    void PutStringIntoBuffer(string inputString);

    bool FacebookAppInstalled { get; }

    void Canceled(string buttonId);

    void Accepted(string buttonId);

    void ShowYesNoAlert(
        string title,
        string message,
        string yesButtonText,
        string noButtonText,
        Action<bool> onDialogClose);

    void ShowOkAlert(
        string title,
        string message,
        string yesButtonText,
        Action<bool> onDialogClose);

    void HandleMemoryWarning(string param);
}
#pragma warning restore 0108

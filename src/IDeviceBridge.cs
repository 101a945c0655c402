/*
 * Contract for a device bridge exposing identifiers and a Facebook-installed flag, memory-warning
 * handling, a string buffer, rate-us and notification dialogs, device token and cache handling,
 * and alerts.
 */
using System;
using System.Collections.Generic;

public interface IDeviceBridge : IServiceBase
{
	bool FacebookAppInstalled { get; }
	String Odin { get; }
	String Idfa { get; }
	String MacAdress { get; }
	String AdvertisingId { get; }
	void NotifyPluginBridgeEnabled();
	void UpdateWarningPrefs();
	void HandleMemoryWarning(string param);
	void RegisterMemoryWarning();
	void PutStringIntoBuffer(string inputString);
	void ShowRateUsDialog();
	void ClearDeviceCache();
	void WriteDeviceToken(string deviceToken);
	void ShowNotificationDialog();
	/// <summary>
	/// GetIdentifiers delivers a dictionary keyed by IdentifierType to its callback, while
	/// IdentifiersReturn takes the identifiers as one string.
	/// </summary>
	void GetIdentifiers(Action<Dictionary<IdentifierType, String>> onIdentifiersAreReady);
	void IdentifiersReturn(String identififersString);
	void HandleRateUsResult(String rateUsResult);
	void OpenRateUsView();

	/// <summary>
	/// Alert results arrive as a bool through the callback given to an alert method, through
	/// SetDialogCallback, or through OnDialogClose.
	/// </summary>
	void SetDialogCallback(Action<bool> onDialogClose);
	void ShowOkAlert(String title, String message, String yesButtonText, Action<bool> onDialogClose);
	void ShowYesNoAlert(String title, String message, String yesButtonText, String noButtonText, Action<bool> onDialogClose);
	void ShowAlert(String title, String message, String yesButtonText, String noButtonText, IosDialogType type);
	void Accepted(String buttonId);
	void Canceled(String buttonId);

	event Action<bool> OnDialogClose;
}

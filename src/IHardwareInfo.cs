/*
 * Device and platform contract, which also extends IGuiDrawer. Device identifiers, the OS version,
 * a low-end device check and Facebook app presence are exposed as properties or queries. Native
 * alerts take close callbacks, and there are Accepted and Canceled handlers that receive button
 * ids. Wake lock, clipboard, memory warnings, the rate-us flow and a connectivity check are
 * declared here too.
 */
using System;
using System.Collections.Generic;

public interface IHardwareInfo : IGuiDrawer, IServiceBase
{
	event Action<bool> OnDialogClose;

	event Action<bool> ApplicationNeedReload;

	bool FacebookAppInstalled { get; }

	string Odin { get; }

	string Idfa { get; }

	string MacAdress { get; }

	string AdvertisingId { get; }

	void OpenURL(string _url);

	void WakeLock();

	void WakeUnlock();

	string ReturnMacAddress();

	string ReturnOdin();

	void CopyToClipboard(string info);

	bool IsLowDevice();

	void NotifyPluginBridgeEnabled();

	void UpdateWarningPrefs();

	void HandleMemoryWarning(string param);

	void RegisterMemoryWarning();

	void PutStringIntoBuffer(string inputString);

	string OperatingSystemExtendedVersion { get; }

	int OperatingSystemVersion { get; }

	void ShowRateUsDialog();

	void ClearDeviceCache();

	void WriteDeviceToken(string deviceToken);

	void ShowNotificationDialog();

	void GetIdentifiers(Action<Dictionary<IdentifierType, string>> onIdentifiersAreReady);

	/// <summary>
	/// Takes identifiers as one string, while GetIdentifiers delivers them as a dictionary keyed by
	/// IdentifierType.
	/// </summary>
	void IdentifiersReturn(string identififersString);

	void HandleRateUsResult(string rateUsResult);

	void OpenRateUsView();

	void SetDialogCallback(Action<bool> onDialogClose);

	void SetSceneLoadedFlag();

	/// <summary>
	/// ShowOkAlert and ShowYesNoAlert take an Action&lt;bool&gt; for the close result, while
	/// ShowAlert takes an IosDialogType and no callback.
	/// </summary>
	void ShowOkAlert(string title, string message, string yesButtonText, Action<bool> onDialogClose);

	void ShowYesNoAlert(string title, string message, string yesButtonText, string noButtonText, Action<bool> onDialogClose);

	void ShowAlert(string title, string message, string yesButtonText, string noButtonText, IosDialogType type);

	void Accepted(string buttonId);

	void Canceled(string buttonId);

	bool RunFullTest();

	bool CheckInternetConnection();
}

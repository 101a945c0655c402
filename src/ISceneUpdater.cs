/*
 * Service that reloads the app, switches game scenes, and shows error and reload dialogs. It
 * exposes the current and previous scene and raises a reload event.
 */
using System;
using UnityEngine;

public interface ISceneUpdater : IViewService {

	event EventHandler OnReloadApp;

	bool SkipAuthentication { get; set; }

	void ReloadApp(ReloadResaon reason, bool resetDlfVisitId = true, params string[] additionaVerticaData);

	GameScene CurrentScene { get; }
	GameScene PreviousScene { get; }

	void SwitchGameMode(GameScene mode, EventOnBattleSceneStart? state=null);

	void GameDataLoaderOnReload (string message);

    void ShowErrorDialog(string text, string title, ServerError errorCode, Action onOkPressedAction);

	void RegisterLogHandler();

	void ErrorDialogOkPressedHandler();

	/// <summary>
	/// Title and error code are optional; the code defaults to SERVER_REQUEST_FAILED.
	/// </summary>
	void GameDataReload(string text, string title = null, ServerError errorCode = ServerError.SERVER_REQUEST_FAILED);

	void IapPurchaseSucceededHandler(string data, string transactionId, string productId, string additionalData);

	PerformanceStatSender PerformanceStatSender{get;set;}

}

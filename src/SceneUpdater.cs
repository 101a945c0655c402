/*
 * Persistent scene-level MonoBehaviour that drives per-frame updates and handles pause, resume and
 * quit. It also shows server error dialogs and reloads the game by switching to the Main scene. On
 * pause it saves and resets the game data loader, stops the tick scheduler and records the pause
 * time. On resume it checks ad rewards, then either re-authenticates silently or reloads when the
 * pause exceeded a scene-dependent limit. Successful store purchases are sent as Payment service
 * calls, whose completion clears stored purchase info and logs the payment.
 */
using Assets.Scripts.GameData.Definitions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Core;
using Garsatia.Core;
using Garsatia.Core.Config;
using Garsatia.Core.Log;
using Guilds.Models;
using Guilds.Parsing;
using Network.WebRequestBridge;
using UWP;
using UnityEngine;

[CreateMonoObject("SceneUpdater", true)]
public class SceneUpdater : ServiceBaseMonoBehaviour, ISceneUpdater
{
	#region Fields and Propertys

		/// <summary>
		/// Set by Pause when a crash report was ready to send; NoNeedReloadAfterPause uses it to
		/// restore the ready flag on a short resume.
		/// </summary>
		private bool _savedCrashReportState;
		private bool _shouldReloadApp;
		/// <summary>
		/// Seconds until the next performance sample. It starts at zero, so the first Update with a
		/// sender set samples at once, then waits 60 seconds.
		/// </summary>
		private float _timeLeft;
		/// <summary>
		/// Holds the construction time until Pause first records a real pause start.
		/// </summary>
		private DateTime _pauseStart = DateTime.Now;
		public event EventHandler OnReloadApp;
		
		public bool SkipAuthentication { get; set; }

		public PerformanceStatSender PerformanceStatSender { get; set; }
		
		public GameScene CurrentScene { get { return Use<IScenesController>().CurrentScene; } }

		public GameScene PreviousScene { get { return Use<IScenesController>().PreviousScene; } }

		#endregion

		public override void OnContainerSet()
		{		
			// A pending crash report gets the current logs saved before the log handler is
			// registered.
			if (Assets.Scripts.Core.UncaughtExceptionReporter.HasCrashInfo)
			{
				Assets.Scripts.Core.UncaughtExceptionReporter.SaveLog(Use<ILoggerEx>().ReadLogs());
			}

			RegisterLogHandler();
		}

		public void RegisterLogHandler()
		{
			// Removing before adding keeps the handler attached once if this runs again.
			Application.logMessageReceived -= Use<ILoggerEx>().LogHandler;
			Application.logMessageReceived += Use<ILoggerEx>().LogHandler;
		}

		protected override void OnDispose()
		{
			Application.logMessageReceived -= Use<ILoggerEx>().LogHandler;
			base.OnDispose();
		}

		public void Start()
		{
			// Keeps this object and its lifecycle callbacks alive across the scene switches made
			// by ReloadApp.
			DontDestroyOnLoad(gameObject);
			Use<IHardwareInfo>().ApplicationNeedReload += ReloadApp;
		}

	private void OnApplicationQuit()
	{
	    DebugLogs.D.Log("Loading", "OnApplicationQuit");
	    Container.Use<IGameDataLoader>().SaveGameDataImmidiately(false);
        Use<ILoggerEx>().Dispose();	
        // Quit counts as paused before exit; OnApplicationPause overwrites this flag on every
        // pause change.
        PlayerPreferences.ApplicationPausedBeforeExit = true;
	}

	private void OnApplicationPause(bool pause)
	{
		DebugLogs.D.Log("Loading", "OnApplicationPause : " + pause);
		PlayerPreferences.ApplicationPausedBeforeExit = pause;
		// During scene loading a pause or resume only updates the flag above: nothing is saved,
		// reset or reloaded.
		if (IsLoading()) return;
		// Runs on both pause and resume: game data is saved, then the loader is reset in the
		// container.
		UninitTransport();
		if (!pause) CheckReward();
		
		if (pause) 
			Pause();
		else if (Use<IConfig>().ReloadOnError) 
			RealodIfNeed();		
	}

		#region pause/resume

		private void RealodIfNeed()
		{
            // Example: on Main, a 45 second pause is under the 60 second limit and only
            // re-authenticates. On other scenes, up to 300 seconds may pass before a reload.
            int limit = Use<IScenesController>().CurrentScene == GameScene.Main ? 60 : 300;
			double pause = (DateTime.Now - _pauseStart).TotalSeconds;
			// A negative span is handled like an overlong pause. The reload is skipped while a
			// payment is in progress, but the scheduler restart below still runs.
			if (pause < limit && pause >= 0)
				NoNeedReloadAfterPause();
			else 
				if (!Use<IConfig>().PaymentInProgress) RealodIfNotInPayment();
		    Use<ITickController>().StartScheduler();        
		}

		private void NoNeedReloadAfterPause() {
			Use<ISocialUser>().SilentAuth();	// Account or Guest
			SocialManager.Instance.FBLoginInProgress = false;
			// Uncaught crash report block
			if (_savedCrashReportState) {
				if (PlayerPreferences.CrashedWithUncaughtException) 
					PlayerPreferences.ReadyToSendUncaughtException = true;
				_savedCrashReportState = false;
			}
		}

	/// <summary>
	/// На паузу нужно загружать или не 
	/// </summary>
		private void RealodIfNotInPayment() {
			UserEventLog.LogEvent(UserEventType.loading_evt, null, EvtLoadingSender.LoadingEvent._020_unload_bundles.ToString(), "000", "0");
			TimeTracker.Instance.Start(EvtLoadingSender.LoadingEvent._020_unload_bundles.ToString());
			Locator.VisitUserHybridId = Use<ISocialManager>().MapOwnerId;
			DLFTournament.TournamentInitializationPassed = false;
			DLFBattleManagerViewController.TournamentBattlesOnSession = 0;
			var shared = Use<ISharedController>();
			// When the map owner differs from the configured user id, the owner is reset to that
			// id before reloading.
			if (shared != null && Use<ISocialManager>().MapOwnerId != Use<IConfig>().UserId)
			{
				Use<ISocialManager>().SetNewMapOwner(Use<IConfig>().UserId);
			}
			ReloadApp(ReloadResaon.PauseTimeLimit, true);
		}

		private void Pause() {
			// Holds back a pending crash report for the duration of the pause.
			if (PlayerPreferences.CrashedWithUncaughtException && PlayerPreferences.ReadyToSendUncaughtException) {
				_savedCrashReportState = true;
				PlayerPreferences.ReadyToSendUncaughtException = false;
			}
			PlayerPreferences.WasAuthenticatedBeforePause = Use<ISocialUser>().AuthenticatedInGameCenter;
			
			Use<ISocialUser>().DismissDialogs();	// To prevent appearing 'Auth error' pop-up when resuming
			
			Use<ITickController>().StopScheduler();

			// RealodIfNeed measures the pause length from this time on resume.
			_pauseStart = DateTime.Now;
		}

		#endregion

		private void UninitTransport() {
			Container.Use<IGameDataLoader>().SaveGameDataImmidiately(false);
			Container.Reset<IGameDataLoader>();
		}

		private void CheckReward() {
			// Rewards are requested only outside the old tutorial and once a hybrid id is known.
			if (!TutorialModel.InTutorialOld) {
				if (Use<IConfig>().UserHybridId != null) {
					var rewards = Use<IAdReward>();
					if (rewards != null) rewards.GetReward();
				}
			}
		}

		private bool IsLoading() { 
			return Use<IScenesController>().State == LoadingSceneSate.Loading; 
		}

		public void GameDataLoaderOnReload(string text)
		{
			GameDataReload(text, null, ServerError.SERVER_REQUEST_FAILED);
        }

		public void GameDataReload(string text, string title = null, ServerError errorCode = ServerError.SERVER_REQUEST_FAILED)
		{
			// With ReloadOnError off the error is ignored: no log is sent and no dialog is shown.
			if(!Use<IConfig>().ReloadOnError) return;
		
			Use<ILoggerEx>().SendLog();
			
			ShowNativeErrorDialog(text, title, errorCode, ErrorDialogOkPressedHandler);
			Use<IStartBattleProxy>().ClearZoomMode();
			Use<IGameStateService>().OpenBattleSceneWindowType = EventOnBattleSceneStart.NONE;
		}

		public void ShowErrorDialog(string text, string title, ServerError errorCode, Action onOkPressedAction)
		{
			ShowNativeErrorDialog(text, title, errorCode, onOkPressedAction);
		}

		private void ShowNativeErrorDialog(string text, string title, ServerError errorCode, Action onOkPressedAction)
		{
			// HasError is set below and makes later calls return early, so only the first error
			// dialog is shown while the flag stays set.
			if (Locator.HasError) return;
			string okButton = string.Empty;
			// Example: a null title becomes the key server_error_title. It is localized when
			// Locale is ready, and replaced by the literal "Server error" otherwise.
			title = String.IsNullOrEmpty(title) ? "server_error_title" : title;

			// Localization failures are only logged; the dialog is still shown with whatever
			// strings were set before the failure.
			try
			{
				if (Locale.IsInitialized)
				{
					title = Locale.Instance.GetString(title);
					if (!String.IsNullOrEmpty(text))
					{
						text = Locale.Instance.GetString(text);
					}
					okButton = Locale.Instance.GetString("ok_button");
				}
				else
				{
					title = "Server error";
					okButton = "OK";
				}
			}
			catch (Exception e)
			{
				DebugLogs.D.LogWarning("Common", e.Message);
			}

			// Any code other than NONE is prefixed as its integer value on its own line above the
			// text.
			if(errorCode != ServerError.NONE)
				text = (int) errorCode + "\n" + text;

		Locator.HasError = true;

		// The dialog result is ignored; pressing OK only runs the given action.
		Locator.DialogManager.ActionListener.ShowOkDialog(title, text, okButton, (_result)=> onOkPressedAction());
		}

		public void ErrorDialogOkPressedHandler()
		{
			ReloadApp(ReloadResaon.NativeDialogErrorAccepted);
		}

		public void Update()
		{
			// The game data loader is updated only after the shared controller reports that it is
			// initialized.
			if (Use<ISharedController>().IsInitialized)
			{
				Container.Use<IGameDataLoader>().Update();
			}

			Use<IHardwareInfo>().UpdateWarningPrefs();
			// Загружаем объекты для карты асинхронно
			AsyncMgr.Instance.Update();
			// Посылаем статистику по FPS и Mem один раз в минуту
			if(PerformanceStatSender != null)
			{
				_timeLeft -= Time.deltaTime;
				if(_timeLeft <= 0)
				{
					var f = HUDFPS.Fps;
					// FPS is capped at 60, and a reading of zero or below is not sent.
					if (f > 60) f = 60f;
					if(f > 0f)
						PerformanceStatSender.SendMetric("fps", f.ToString());
					double heapSize = Use<IResourcesUsageUtility>().GetHeapAllocatedSize();
					// Heap size is sent in megabytes; for example, 52428800 bytes gives "50".
					string m = (heapSize / (1024.0 * 1024)).ToString();
					PerformanceStatSender.SendMetric("mem", m);
					_timeLeft = 60f;
				}
			}

			CheckUserIdToClipboard();
		}
		
		public void IapPurchaseSucceededHandler(string data, string transactionId, string productId, string additionalData) {
		    DebugLogs.D.Log("Common", "IAP: IapPurchaseSucceededHandler, productId=" + productId + ", receipt=" + !String.IsNullOrEmpty(data));
            // In the editor, purchases are not reported to the server.
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
				return;

			PaymentServiceCall call;
			// Wp builds send the receipt, transaction id and product id, and iPhone players send
			// the receipt and transaction id. Every other platform sends the receipt as ASCII
			// bytes encoded in Base64, which PaymentServiceCall takes as a bare string receipt.
			if (Use<IConfig>().BuildTypeId == BuildType.Wp_INT || Use<IConfig>().BuildTypeId == BuildType.Wp) {
				Dictionary<string, string> parameters = new Dictionary<string, string> {
					{"receipt", data},
					{"transactionId", transactionId},
					{"productId", productId}
				};
				call = Locator.Services.Execute(CustomService.Payment, parameters) as PaymentServiceCall;
			} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
				Dictionary<string, string> parameters = new Dictionary<string, string> {
					{"receipt", data},
					{"transactionId", transactionId}
				};
				call = Locator.Services.Execute(CustomService.Payment, parameters) as PaymentServiceCall;
			} else {
				var dataBytes = Encoding.ASCII.GetBytes(data);
				var dataBase64 = Convert.ToBase64String(dataBytes);
				call = Locator.Services.Execute(CustomService.Payment, dataBase64) as PaymentServiceCall;
			}
			// Throws when Execute returns null or something other than a PaymentServiceCall.
			if (call == null) {
				throw new Exception("call must be PaymentServiceCall in IapPurchaseSucceededHandler");
			}
			// Both handlers are declared before assignment, so each lambda can unsubscribe both
			// and nothing stays attached after complete or cancel.
			Action<ATask> serviceCompleteHandler = null;
			Action<ATask> serviceErrorHandler = null;

			serviceCompleteHandler = task => {
				var paymentCall = task as PaymentServiceCall;
				if (paymentCall == null) {
					throw new Exception("call must be PaymentServiceCall in serviceCompleteHandler");
				}
				// Stored purchase info for this receipt is removed only when the call completes;
				// on cancel it is kept.
				PlayerPreferences.RemoveIapInfo(data, Container);
				PlayerPreferences.RemoveIapInfoIOS(data, Container);
				paymentCall.OnComplete -= serviceCompleteHandler;
				paymentCall.OnCancel -= serviceErrorHandler;
				
				if (Application.isWebPlayer || Application.platform == RuntimePlatform.Android) 
				{					
                    // Price stays 0 when the product id is empty or has no cost. The donation
                    // event logs the price in cents: 4.99 gives 499.
                    float iapProductPrice = 0;
 					if (!string.IsNullOrEmpty(productId))
					{
					    float? itemCost = Locator.Def.ProductsTable.GetItemCostByProductId(productId);
					    iapProductPrice = itemCost.HasValue ? itemCost.Value : 0;
				        EventTracker.SendPaymentEvent(iapProductPrice, "USD", 1);
					}

                    UserEventLog.LogEvent(UserEventType.donation, data, Mathf.Round(iapProductPrice * 100f), productId);
				}
				
				if (Application.isWebPlayer) {
					FBProduct fbProduct = Locator.Def.ProductsTable.GetFbProduct(productId);
					string evtStr = Locator.Def.ProductsTable.GetEventStrProductIAP(fbProduct.TypeId, "payment");
					UserEventLog.LogEvent(UserEventType.Funnel, 1f, "Shop", evtStr);
				}

				if (Application.platform == RuntimePlatform.IPhonePlayer) {
					try
					{
						if (!string.IsNullOrEmpty(productId))
						{
						    float? itemCost = Locator.Def.ProductsTable.GetItemCostByProductId(productId);
						    float iapProductPrice = itemCost.HasValue ? itemCost.Value : 0;

						    // Only the part after the last dot is logged; for example, a.b.pack1
						    // gives pack1.
						    string[] productIdParts = productId.Split('.');
							string productVerticaId = productIdParts.Length > 0
								? productIdParts[productIdParts.Length - 1]
								: productId;
							DebugLogs.D.Log("InApp", "IapPurchaseSucceededHandler.productId=" + productId +
													 ", verticaProductId=" +
													 productVerticaId + ", price=" + iapProductPrice);
							EventTracker.SendPaymentEvent(iapProductPrice, "USD", 1);

							UserEventLog.LogEvent(UserEventType.donation, additionalData, Mathf.Round(iapProductPrice * 100f), productId);
						}
					}
					
					catch (Exception ex)
					{
						DebugLogs.D.LogError("Common", "iAP parse error : " + ex.Message + " productid : " + productId + " trace : " + ex.StackTrace + " data " + data);
					}
				}
			};

			serviceErrorHandler = t => {
				var paymentCall = t as PaymentServiceCall;
				if (paymentCall == null) {
					throw new Exception("call must be PaymentServiceCall in serviceErrorHandler");
				}
				paymentCall.OnComplete -= serviceCompleteHandler;
				paymentCall.OnCancel -= serviceErrorHandler;
			};

			call.OnComplete += serviceCompleteHandler;
			call.OnCancel += serviceErrorHandler;
		}

		private void CheckUserIdToClipboard()
		{
		}

		public void ReloadApp(ReloadResaon reason, bool resetDlfVisitId = true, params string[] additionaVerticaData) 
		{
			string mes = MessageAttribute.GetMessageByEnum(reason);
			// A null message throws here. A reason member without a MessageAttribute already
			// throws inside GetMessageByEnum.
			if(mes == null) 
				throw new ArgumentException("must have reason for reload");
			// Example: a reason message "Paused" with extra data x and y becomes "Paused. x.y."
			if (additionaVerticaData != null && additionaVerticaData.Any())
			{
				var sb = new StringBuilder();
				sb.Append(mes);
				sb.Append(". ");
				foreach (var s in additionaVerticaData)
				{
					sb.Append(s);
					sb.Append(".");
				}
				mes = sb.ToString();
			}			 
			UserEventLog.LogEvent(UserEventType.ReloadApp, mes, null, "reload");
			DebugLogs.D.Log("Loading", "ReloadApp, reason: " + mes);
			ReloadApp(resetDlfVisitId);
		}
		
        private void ReloadApp(bool resetDlfVisitId = true) {
			// OnReloadApp subscribers run before the visit id reset and the switch to Main.
			if (OnReloadApp != null) OnReloadApp(this, EventArgs.Empty);
			
			if (resetDlfVisitId) {
				Locator.VisitUserHybridId = UserId.Empty;
			}
			var scenesController = Use<IScenesController>();
			if(scenesController==null){
				DebugLogs.D.Log("CHECK", Environment.StackTrace);
				throw new Exception ("IScenesController is null. Please check!");
			}
			scenesController.SwitchSceneTo(GameScene.Main);
		}
		
		public void SwitchGameMode(GameScene mode, EventOnBattleSceneStart? state = null) {
			// A battle scene window type is stored before the switch only when one is given.
			if (state != null)
				Use<IGameStateService>().OpenBattleSceneWindowType = (EventOnBattleSceneStart) state;
			Use<IScenesController>().SwitchSceneTo(mode);
		}
}

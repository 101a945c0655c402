/*
 * Runs the tutorial as a sequence of quest stages. When a tutorial quest is accepted, it picks the
 * first stage whose completion screen is not already open and applies that stage's locks,
 * highlights, camera moves and dialogs through ITutorialService. It then advances when a
 * configured screen opens or closes, or when a configured button is clicked. Context events that
 * arrive before StartOrContinue are cloned, queued and replayed once it runs. The in-tutorial flag
 * and its change event are static and shared by every instance. Completing or skipping the last
 * tutorial quest clears that flag and defers the reward and rename work until the shared
 * controller finishes processing.
 */
using System;
using System.Collections.Generic;
using Garsatia;
using Garsatia.Core;
using Garsatia.Core.Log;
using GameCurrencyResources;
using Scripts.Common.Helpers;
using UnityEngine;

public class TutorialModel : QuestModel, IResettable
{
	/// <summary>
	/// Holds one queued context event. The value is cloned and protected through the config factory
	/// so it stays usable until replay, and it is released again when replaced, disposed or
	/// finalized.
	/// </summary>
	private class ContextData : IDisposable
	{
		private readonly IServiceContainer _container;

		private AJSValue _propertyValue;

		public string[] SplitPropertyName { get; set; }

		public AJSValue PropertyValue
		{
			get
			{
				return _propertyValue;
			}
			set
			{
				// Releases any clone already held before storing the new one, so reassigning does
				// not leave a protected object behind.
				UnInit();
				_propertyValue = JsHelper.JSValueUtil(_container.Use<IConfig>().Factory).Clone(value);
				_container.Use<IConfig>().Factory.ProtectObject(_propertyValue);
			}
		}

		public ContextData(IServiceContainer container)
		{
			_container = container;
		}

		~ContextData()
		{
			// Catches instances that were never disposed; UnInit swallows exceptions, so a failing
			// release cannot escape the finalizer.
			UnInit();
		}

		public void Dispose()
		{
			GC.SuppressFinalize(this);
			UnInit();
		}

		private void UnInit()
		{
			try
			{
				if (_propertyValue != null)
				{
					_container.Use<IConfig>().Factory.ReleaseObject(_propertyValue);
				}
				_propertyValue = null;
			}
			catch (Exception)
			{
			}
		}
	}

	/// <summary>
	/// Set to false once the tutorial is completed or skipped; while false, the quest accepted and
	/// completed handlers do nothing. Clear sets it back to true.
	/// </summary>
	private bool _shouldFireEventOnComplete = true;

	private DummyTimer _sendPlayingFriendsCountTimer;

	/// <summary>
	/// False until StartOrContinue runs; while false, HandleContextEvent queues events instead of
	/// handling them.
	/// </summary>
	private bool _started;

	/// <summary>
	/// Static, so every TutorialModel instance reads and writes one shared in-tutorial state.
	/// </summary>
	private static bool _inTutorialOld;

	private readonly List<ContextData> _handleContextDataList = new List<ContextData>();

	public event Action<TutorialStageDefinition> OnStageInit;

	private static event Action<bool> OnTutorialActivityChangeOld;

	/// <summary>
	/// Forwards to the static delegate, so a handler added through any instance hears every change
	/// of the shared flag until it is removed.
	/// </summary>
	public event Action<bool> OnTutorialActivityChange
	{
		add
		{
			TutorialModel.OnTutorialActivityChangeOld = (Action<bool>)Delegate.Combine(TutorialModel.OnTutorialActivityChangeOld, value);
		}
		remove
		{
			TutorialModel.OnTutorialActivityChangeOld = (Action<bool>)Delegate.Remove(TutorialModel.OnTutorialActivityChangeOld, value);
		}
	}

	public bool InTutrotial
	{
		get
		{
			return InTutorialOld;
		}
		set
		{
			InTutorialOld = value;
		}
	}

	public static bool InTutorialOld
	{
		get
		{
			return _inTutorialOld;
		}
		private set
		{
			// Listeners fire only on an actual change; for example, Clear setting true while the
			// flag is already true notifies nobody.
			if (_inTutorialOld != value)
			{
				_inTutorialOld = value;
				if (TutorialModel.OnTutorialActivityChangeOld != null)
				{
					TutorialModel.OnTutorialActivityChangeOld(value);
				}
			}
		}
	}

	public ITutorialService TutorialHelper
	{
		get
		{
			// Resolved from the container on every access rather than cached.
			return this.Use<ITutorialService>();
		}
	}

	public QuestModel.Quest CurrentQuest { get; private set; }

	public int CurrentStageId { get; private set; }

	public bool ScreenSystemReady { get; set; }

	public TutorialModel(IServiceContainer container)
		: base(container)
	{
		base.OnStateAccepted += QuestAccepted;
		base.OnStateCompleted += QuestCompleted;
		// Starts in tutorial mode; completing or skipping the tutorial, or context data for a
		// finished last tutorial quest, turns it off.
		TutorialModel.InTutorialOld = true;
	}

	/// <summary>
	/// Undoes stage state, window subscriptions and any pending friends-count timer. It leaves
	/// _started and the tutorial flags alone; Clear resets those.
	/// </summary>
	public void Reset()
	{
		if (CurrentQuest != null)
		{
			UninitTutorialState();
		}
		if (_started)
		{
			this.TutorialHelper.UnsubscribeOnWindowActions();
		}
		if (_sendPlayingFriendsCountTimer != null)
		{
			_sendPlayingFriendsCountTimer.OnTimeIsUp -= OnTimerComplete;
			_sendPlayingFriendsCountTimer.Stop();
			_sendPlayingFriendsCountTimer = null;
		}
	}

	public override void Clear()
	{
		base.Clear();
		_started = false;
		_shouldFireEventOnComplete = true;
		TutorialModel.InTutorialOld = true;
	}

	public void StartOrContinue()
	{
		// Set before the replay so that replayed events are handled directly instead of being
		// queued again.
		_started = true;
		if (_handleContextDataList.Count > 0)
		{
			using (List<ContextData>.Enumerator enumerator = _handleContextDataList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ContextData current = enumerator.Current;
					HandleContextEvent(current.SplitPropertyName, current.PropertyValue);
				}
			}
			// Emptying the queue after replay stops a later call from applying the same events
			// twice.
			_handleContextDataList.Clear();
		}
		this.TutorialHelper.SubscribeOnWindowActions(OnSetWindow, OnRemovedWindow);
		if (InTutrotial)
		{
			DisableBuyConfirmations();
		}
	}

	/// <summary>
	/// Turns buy confirmations off and registers a handler that turns them back on the first time
	/// the in-tutorial flag becomes false, then removes itself.
	/// </summary>
	private void DisableBuyConfirmations()
	{
		PlayerPreferences.BuyConfirmation = false;
		// Declared before it is assigned so the lambda can refer to itself when unsubscribing.
		Action<bool> inTutorialChanged = null;
		inTutorialChanged = delegate(bool inTut)
		{
			if (!inTut)
			{
				OnTutorialActivityChange -= inTutorialChanged;
				PlayerPreferences.BuyConfirmation = true;
			}
		};
		OnTutorialActivityChange += inTutorialChanged;
	}

	/// <summary>
	/// Calling this while already on the last stage only resets the stage state and keeps the
	/// current stage id.
	/// </summary>
	private void SetNextStage()
	{
		DebugLogs.D.Log("Common", "Tutorial next stage");
		UninitTutorialState();
		List<TutorialStageDefinition> tutorialStages = CurrentQuest.Definition.TutorialStages;
		// Example: with 5 stages and CurrentStageId 3, stage 4 is initialised; at CurrentStageId 4
		// the method returns right after the reset.
		int nextStageId = CurrentStageId + 1;
		if (nextStageId >= tutorialStages.Count)
		{
			return;
		}
		CurrentStageId = nextStageId;
		TutorialStageDefinition stage = tutorialStages[nextStageId];
		InitTutorialStage(stage);
	}

	/// <summary>
	/// True when the stage exists and names a completion screen that is already open, so callers
	/// can skip stages whose goal is already met. Out-of-range ids and stages with no completion
	/// screen give false, which ends the callers' skip loops.
	/// </summary>
	private bool CheckIfStageShouldBeComplete(QuestModel.Quest quest, int stageId)
	{
		if (quest.Definition.TutorialStages.Count <= stageId)
		{
			return false;
		}
		TutorialStageDefinition tutorialStageDefinition = quest.Definition.TutorialStages[stageId];
		if (string.IsNullOrEmpty(tutorialStageDefinition.CompleteScreenOpened))
		{
			return false;
		}
		return this.TutorialHelper.WindowExists(tutorialStageDefinition.CompleteScreenOpened);
	}

	private void OnSetWindow(string prefabName)
	{
		// Window events are ignored entirely once the tutorial has ended.
		if (!TutorialModel.InTutorialOld)
		{
			return;
		}
		ISharedController sharedController = this.Use<ISharedController>();
		// Reports the screen change to shared logic only when the controller is not in the middle
		// of executing.
		if (sharedController != null && !sharedController.Executing)
		{
			Dictionary<string, object> args = new Dictionary<string, object>
			{
				{ "screen", prefabName },
				{ "name", "screen_set" }
			};
			sharedController.OnAction("fake", args);
		}
		if (CurrentQuest != null && CurrentQuest.Definition.TutorialStages[CurrentStageId].CompleteScreenOpened == prefabName)
		{
			// Skips following stages whose completion screens are already open; SetNextStage then
			// moves one past the last skipped stage. Example: at stage 2, with stage 3's screen
			// open but stage 4's not, the id becomes 3 and stage 4 is initialised.
			while (CheckIfStageShouldBeComplete(CurrentQuest, CurrentStageId + 1))
			{
				CurrentStageId++;
			}
			SetNextStage();
		}
	}

	private void OnRemovedWindow(string prefabName)
	{
		if (!TutorialModel.InTutorialOld)
		{
			return;
		}
		ISharedController sharedController = this.Use<ISharedController>();
		if (sharedController != null && !sharedController.Executing)
		{
			Dictionary<string, object> args = new Dictionary<string, object>
			{
				{ "screen", prefabName },
				{ "name", "screen_removed" }
			};
			sharedController.OnAction("fake", args);
		}
		// Unlike the open handler, this also ignores empty prefab names and stages that have no
		// close trigger before comparing names.
		if (CurrentQuest != null && !string.IsNullOrEmpty(prefabName) && CurrentQuest.Definition.TutorialStages[CurrentStageId].CompleteScreenClosed != null && CurrentQuest.Definition.TutorialStages[CurrentStageId].CompleteScreenClosed == prefabName)
		{
			while (CheckIfStageShouldBeComplete(CurrentQuest, CurrentStageId + 1))
			{
				CurrentStageId++;
			}
			SetNextStage();
		}
	}

	private void QuestAccepted(QuestModel.Quest quest)
	{
		// Skipped entirely after completion or skip, so quests accepted later do not restart
		// tutorial stages.
		if (!_shouldFireEventOnComplete)
		{
			return;
		}
		CurrentStageId = 0;
		CurrentQuest = quest;
		// A resumed session lands on the first stage whose completion screen is not already open.
		while (CheckIfStageShouldBeComplete(quest, CurrentStageId))
		{
			CurrentStageId++;
		}
		UninitTutorialState();
		InitTutorialStage(quest.Definition.TutorialStages[CurrentStageId]);
		if (quest.Definition.NpcDialogs.Length > 0)
		{
			// Quest-level NPC dialogs are shown with the flag true and no texts, while stage
			// dialogs in InitTutorialStage pass false with localized texts.
			this.TutorialHelper.ShowNpcDialog(quest.Definition, true, new string[0]);
		}
		UserEventLog.LogEvent(UserEventType.tutorial_stage_accepeted, null, CurrentQuest.Id);
		if (quest.Definition.TypeId == "first_tutor_quest")
		{
			// The start tracking event is sent only while the tutor_start preference is empty; the
			// preference is then set and saved at once.
			if (string.IsNullOrEmpty(PlayerPrefs.GetString("tutor_start")))
			{
				EventTracker.SendTutorialStartEvent();
				PlayerPreferences.SetPreference("tutor_start", "true");
				PlayerPrefs.Save();
			}
			ISharedController sharedController = this.Use<ISharedController>();
			// Renaming waits until the shared controller finishes its current event;
			// EventTutorialStart unsubscribes itself.
			sharedController.OnEventProcessingComplete += EventTutorialStart;
		}
	}

	private void QuestCompleted(QuestModel.Quest quest)
	{
		if (_shouldFireEventOnComplete)
		{
			UninitTutorialState();
			GC.Collect();
			UserEventLog.LogEvent(UserEventType.tutorial_stage_completed, null, CurrentQuest.Id);
			// Only the quest typed last_tutor_quest ends the tutorial; other tutorial quests just
			// clear their stage state.
			if (quest.Definition.TypeId == "last_tutor_quest")
			{
				HandleTutorialCompletedOrSkipped(true);
			}
		}
	}

	/// <summary>
	/// Common end path for completion and skip. Clearing the flag also fires the handler from
	/// DisableBuyConfirmations, which turns buy confirmations back on. The path then stops the
	/// quest handlers, drops window subscriptions and the hint, and logs the end.
	/// </summary>
	private void HandleTutorialCompletedOrSkipped(bool isCompleted)
	{
		TutorialModel.InTutorialOld = false;
		_shouldFireEventOnComplete = false;
		GuiManager.I.Screen.RecreateScreenAvailable = true;
		this.TutorialHelper.UnsubscribeOnWindowActions();
		this.TutorialHelper.RemoveHintDialog();
		if (isCompleted)
		{
			this.TutorialHelper.AfterTutorialComplete(isCompleted);
		}
		UserEventLog.LogEvent(UserEventType.tutorial_comleted);
		UserEventLog.LogEvent(UserEventType.tutorial_ended);
		EventTracker.SendTutorialEndEvent(isCompleted);
		ISharedController sharedController = this.Use<ISharedController>();
		// While the shared controller is executing, the completion work waits for
		// OnEventProcessingComplete; otherwise it runs now with null arguments.
		if (sharedController.Executing)
		{
			sharedController.OnEventProcessingComplete += EventTutorialComplete;
		}
		else
		{
			EventTutorialComplete(null, null);
		}
	}

	public void NeedAchievementsUpdateEventHandler(IPlayerModel playerModel)
	{
		// When the last tutorial quest is already complete, queues the completion work for the end
		// of the current shared-controller event.
		if (IsQuestComplete("last_tutor_quest"))
		{
			ISharedController sharedController = this.Use<ISharedController>();
			sharedController.OnEventProcessingComplete += EventTutorialComplete;
		}
	}

	/// <summary>
	/// Unsubscribes itself first so it runs once per subscription. It then tells shared logic the
	/// tutorial is completed and queues a gift dialog only if the invite reward has a positive game
	/// or real balance. Last, it renames the dragon and claims the ad reward.
	/// </summary>
	private void EventTutorialComplete(string name, Dictionary<string, object> _params)
	{
		ISharedController sharedController = this.Use<ISharedController>();
		sharedController.OnEventProcessingComplete -= EventTutorialComplete;
		Dictionary<string, object> args = new Dictionary<string, object>
		{
			{ "tutorial_completed", true },
			{ "command_name", "is_tutorial_completed" }
		};
		sharedController.OnAction("fake", args);
		GameCurrency inviteGiftReward = this.Use<ISharedLogicQuery>().GetInviteGiftReward();
		Dictionary<string, string> inviteGiftData = this.Use<ISharedLogicQuery>().GetInviteGiftData();
		if (inviteGiftReward != null && (GameCurrencyTools.GetGameBalane(inviteGiftReward) > 0 || GameCurrencyTools.GetRealBalane(inviteGiftReward) > 0))
		{
			GuiManager.I.ShowDialog<DialogQuestCompleteMediator>(null, null, ShowMethod.Queued, delegate(DialogQuestCompleteMediator dialog)
			{
				dialog.InitGiftReciever(GameCurrencyTools.GetRealBalane(inviteGiftReward), GameCurrencyTools.GetGameBalane(inviteGiftReward), inviteGiftData);
			});
		}
		this.TutorialHelper.RenameDragon();
		this.Use<IAdReward>().GetReward();
	}

	private void EventTutorialStart(string name, Dictionary<string, object> _params)
	{
		ISharedController sharedController = this.Use<ISharedController>();
		sharedController.OnEventProcessingComplete -= EventTutorialStart;
		this.TutorialHelper.RenameDragon();
	}

	private void InitTutorialStage(TutorialStageDefinition stage)
	{
		// Screen recreation stays off while a stage is active; HandleTutorialCompletedOrSkipped
		// turns it back on.
		GuiManager.I.Screen.RecreateScreenAvailable = false;
		this.TutorialHelper.ResetMissClickCounter();
		this.TutorialHelper.SetHintVisibility(!stage.HideTutorHint);
		// If the required screen is not open, the stage is skipped without its hint, locks,
		// highlights or OnStageInit. This can chain through several stages in a row.
		if (stage.NeedScreen != null && !this.TutorialHelper.WindowExists(stage.NeedScreen))
		{
			SetNextStage();
			return;
		}
		if (stage.Hint != null)
		{
			this.TutorialHelper.SetHintText(stage.Hint);
		}
		if (stage.LockCamera)
		{
			this.TutorialHelper.DisableCameraInput();
		}
		if (stage.LockView)
		{
			// A null exception list locks every view; otherwise the listed views stay interactive.
			if (stage.LockExceptionsView == null)
			{
				this.TutorialHelper.DisableAllViewInputExcept();
			}
			else
			{
				this.TutorialHelper.DisableAllViewInputExcept(stage.LockExceptionsView);
			}
		}
		if (stage.LockGui)
		{
			if (stage.LockExceptionsGui == null)
			{
				this.TutorialHelper.DisableAllUiInput();
			}
			else
			{
				// Each window key gets its own lock call with the element names it still allows.
				foreach (KeyValuePair<string, List<string>> exception in stage.LockExceptionsGui)
				{
					this.TutorialHelper.DisableAllUiInputExcept(exception.Key, exception.Value.ToArray());
				}
			}
		}
		if (stage.MarketItemId != null)
		{
			this.TutorialHelper.ShowMarketItem(stage.MarketItemId);
		}
		if (stage.MarketItemPosition.HasValue)
		{
			this.TutorialHelper.SetBuyToolDefoultPosition(stage.MarketItemPosition.Value);
		}
		if (stage.FocusCameraView != null)
		{
			this.TutorialHelper.MoveCameraTo(stage.FocusCameraView);
		}
		if (stage.FocusCameraCoords.HasValue)
		{
			this.TutorialHelper.MoveCameraTo(stage.FocusCameraCoords.Value);
		}
		if (stage.FocusView != null)
		{
			this.TutorialHelper.ShowMapObjectScreen(stage.FocusView);
		}
		if (stage.ShowMainScreen)
		{
			this.TutorialHelper.ShowMainScreen();
		}
		if (stage.HighlightView != null)
		{
			this.TutorialHelper.HightlightMapView(stage.HighlightView);
		}
		if (stage.HighlightGui != null)
		{
			foreach (KeyValuePair<string, List<TutorialStageDefinition.GuiHighlightParams>> item in stage.HighlightGui)
			{
				foreach (TutorialStageDefinition.GuiHighlightParams highlightParams in item.Value)
				{
					this.TutorialHelper.AddTutorialElement(item.Key, highlightParams);
				}
			}
		}
		if (stage.DisableGui != null)
		{
			foreach (KeyValuePair<string, Dictionary<string, bool>> windowElements in stage.DisableGui)
			{
				foreach (KeyValuePair<string, bool> element in windowElements.Value)
				{
					// Only entries set to true are disabled; false entries are ignored.
					if (element.Value)
					{
						this.TutorialHelper.DisableUiElements(windowElements.Key, element.Key);
					}
				}
			}
		}
		if (stage.ViewEffects != null)
		{
			foreach (TutorialStageDefinition.ViewEffectParams viewEffect in stage.ViewEffects)
			{
				this.TutorialHelper.AddViewEffect(viewEffect.ViewTypeId, viewEffect.PrefabName);
			}
		}
		if (stage.Dialogs != null)
		{
			// Dialog keys are localized in their listed order before being shown together.
			string[] dialogTexts = new string[stage.Dialogs.Count];
			for (int i = 0; i < dialogTexts.Length; i++)
			{
				dialogTexts[i] = Locale.Instance.GetString(stage.Dialogs[i]);
			}
			this.TutorialHelper.ShowNpcDialog(CurrentQuest.Definition, false, dialogTexts);
		}
		if (stage.CompleteButtonClicked.HasValue)
		{
			// Clicking the configured window button advances to the next stage.
			this.TutorialHelper.SubscibeOnButtonClick(stage.CompleteButtonClicked.Value.Key, stage.CompleteButtonClicked.Value.Value, OnCompleteStageButtonClicked);
		}
		// Raised last, so listeners see the stage with all its effects already applied.
		if (this.OnStageInit != null)
		{
			this.OnStageInit(stage);
		}
	}

	private void UninitTutorialState()
	{
		this.TutorialHelper.SetDefaultBehavior();
	}

	private void OnCompleteStageButtonClicked()
	{
		SetNextStage();
	}

	public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
	{
		// Paths with two or fewer parts are ignored, because the third part is read as the quest
		// id.
		if (splitPropertyName.Length <= 2)
		{
			return;
		}
		if (!_started)
		{
			// Before StartOrContinue, the event is stored with a cloned, protected value so it can
			// be replayed later.
			_handleContextDataList.Add(new ContextData(this.Container)
			{
				SplitPropertyName = splitPropertyName,
				PropertyValue = propertyValue
			});
			return;
		}
		string questId = splitPropertyName[2];
		if (this.Use<IDataCenter>().Definitions.GetDefinition<QuestDefinition>(questId).Type == QuestDefinition.QuestType.TUTORIAL)
		{
			HandleQuestData(splitPropertyName, propertyValue);
			// A finished last tutorial quest in the context data ends the tutorial here.
			// OnTutorialCompleted is called only if the completion path has not already run, and
			// then the friends count is scheduled.
			if (questId == "last_tutor_quest" && IsQuestDone("last_tutor_quest"))
			{
				TutorialModel.InTutorialOld = false;
				if (_shouldFireEventOnComplete)
				{
					this.TutorialHelper.OnTutorialCompleted();
				}
				_shouldFireEventOnComplete = false;
				SendPlayingFriendsCount();
			}
		}
	}

	private void SendPlayingFriendsCount()
	{
		// Starts a one-second timer; when it fires, the playing-friends count is requested.
		_sendPlayingFriendsCountTimer = Timer.Create<DummyTimer>();
		_sendPlayingFriendsCountTimer.OnTimeIsUp += OnTimerComplete;
		_sendPlayingFriendsCountTimer.SetTime(1f);
	}

	private void OnTimerComplete(Timer timer)
	{
		// Cleared first so that Reset does not try to stop a timer that has already fired.
		_sendPlayingFriendsCountTimer = null;
		timer.OnTimeIsUp -= OnTimerComplete;
		timer.Stop();
		ISharedController sharedController = this.Use<ISharedController>();
		if (sharedController.Executing)
		{
			sharedController.OnEventProcessingComplete += GetFriends;
		}
		else
		{
			GetFriends(null, null);
		}
	}

	private void GetFriends(string name, Dictionary<string, object> _params)
	{
		ISharedController sharedController = this.Use<ISharedController>();
		sharedController.OnEventProcessingComplete -= GetFriends;
		// The count goes to shared logic only after the friends request calls back.
		SocialManager.Instance.GetFriends(delegate
		{
			SharedLogicCommands.GotPlayingFriendsCount(SocialManager.Instance.PlayingFriendsCount);
		});
	}

	public void SkipTutorial()
	{
		// Blocks the quest handlers at once, so quest completions produced by the skip do not run
		// the normal completion path.
		_shouldFireEventOnComplete = false;
		ISharedController sharedController = this.Use<ISharedController>();
		// Cleanup waits until the shared controller reports that the skip command has been
		// processed.
		sharedController.OnEventProcessingComplete += OnTutorialSkipped;
		SharedLogicCommands.SkipTutorial(this.Use<INameGenerator>());
	}

	private void OnTutorialSkipped(string s, Dictionary<string, object> dictionary)
	{
		ISharedController sharedController = this.Use<ISharedController>();
		sharedController.OnEventProcessingComplete -= OnTutorialSkipped;
		UninitTutorialState();
		UserEventLog.LogEvent(UserEventType.tutorial_stage_completed, null, "last_tutor_quest");
		// If the main screen is already current, the skip finishes now. Otherwise the main screen
		// is requested, and the skip finishes when the next GUI mediator opens, through a handler
		// that removes itself.
		if (GuiManager.I.Screen.Current is ScreenMainMediator)
		{
			HandleTutorialCompletedOrSkipped(false);
			return;
		}
		Action<IGuiMediatorManager, ViewBase> onOpenScreen = null;
		onOpenScreen = delegate
		{
			GuiManager.I.Screen.OnOpenGuiMediator -= onOpenScreen;
			HandleTutorialCompletedOrSkipped(false);
		};
		GuiManager.I.Screen.OnOpenGuiMediator += onOpenScreen;
		this.TutorialHelper.ShowMainScreen();
	}
}

/*
 * Runs the guild tutorial as an iterator of scenario steps. Each yielded SimpleScenarioStep waits
 * for a view of the given type to be created or closed. Between steps, CommonTutorStep locks
 * input, highlights one object with an arrow and hint text, and keeps the skip button usable. The
 * skip button opens a yes/no dialog, and confirming it logs the skip, stops the scenario and runs
 * ClearScenario. ClearScenario restores input, camera movement, dialogs and the back button.
 * _stepNumber is shared by the logging methods so that start, finish and skip events carry the
 * same step index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuildTutorialScenario : ScenarioBase<GuildTutorialScenarioViewModel>
{
	/// <summary>
	/// Root panel built by CreateSkipButton; it is rebuilt on cancel and destroyed before the last
	/// step and in ClearScenario, and CommonTutorStep reads it, so it must exist whenever a step is
	/// highlighted.
	/// </summary>
	private GameObject _skipButton;

	/// <summary>
	/// Reset to 0 by LogStart and incremented by LogStepStart, so the first logged step is
	/// "step_1".
	/// </summary>
	private int _stepNumber;

	private void CreateSkipButton(string spriteName, GameObject parent)
	{
		GameObject panelObject = ExtendedGameObject.Init(new GameObject("panel", typeof(UIPanel)), parent);
		_skipButton = panelObject.gameObject;
		// Position as percent of the screen; on 1920x1080 this gives pixel (1728, 97.2), which the
		// GUI camera converts to a world point.
		Vector2 screenPercent = new Vector2(90f, 9f);
		Vector3 position = GuiManager.Camera.ScreenToWorldPoint(new Vector3(Screen.width / 100f * screenPercent.x, Screen.height / 100f * screenPercent.y));
		panelObject.gameObject.transform.position = position;
		panelObject.GetComponent<UIPanel>().depth = 3030;
		GameObject buttonObject = ExtendedGameObject.Init(new GameObject("skip_button", typeof(UILabel), typeof(ColoredButton), typeof(BoxCollider)), panelObject);
		GameObject backgroundObject = ExtendedGameObject.Init(new GameObject("backGround", typeof(UISprite)), buttonObject);
		buttonObject.transform.position = position;
		// Clicking does not skip directly; Skip first asks for confirmation.
		buttonObject.GetComponent<ColoredButton>().onClick.Add(new EventDelegate(Skip));
		buttonObject.GetComponent<ColoredButton>().tweenTarget = backgroundObject;
		buttonObject.GetComponent<ColoredButton>().CurrentColor = ColoredButton.ButtonColors.GREEN;
		buttonObject.GetComponent<ColoredButton>().UpdateImmidiate();
		buttonObject.GetComponent<BoxCollider>().size = new Vector3(150f, 55f);
		UISprite background = backgroundObject.GetComponent<UISprite>();
		background.width = 150;
		background.height = 55;
		background.depth = 35;
		// The sprite's atlas, name and sliced type are set inside the callback, whenever the
		// storage delivers the atlas.
		Use<IResourceStorage>().Get("Primary", this, delegate(GameObject atlas)
		{
			background.atlas = atlas.GetComponent<UIAtlas>();
			background.spriteName = spriteName;
			background.type = UIBasicSprite.Type.Sliced;
		});
		buttonObject.GetComponent<UILabel>().trueTypeFont = Font.CreateDynamicFontFromOSFont("NeoSansProBold", 23);
		buttonObject.GetComponent<UILabel>().text = Locale.Get("skip_tutorial_button");
		buttonObject.GetComponent<UILabel>().depth = 40;
		// Registered as a tutorial object so it stays clickable alongside the highlighted element
		// once CommonTutorStep has disabled other UI.
		Use<IGuiManager>().TutorGUI.EnableTutorialObject(_skipButton.gameObject);
	}

	/// <summary>
	/// Runs only from the confirmation's Yes handler, and logs the skip with the step number that
	/// is current at that moment.
	/// </summary>
	private void SkipTutor()
	{
		LogSkip();
		Use<IScenarioService>().StopScenario<GuildTutorialScenario>();
		ClearScenario();
	}

	private void LogStart()
	{
		UserEventLog.LogEvent(UserEventType.Guild, 1f, "tutorial_start", "tutorial_guild");
		_stepNumber = 0;
	}

	private void LogStepStart()
	{
		_stepNumber++;
		UserEventLog.LogEvent(UserEventType.Guild, 1f, "start", "tutorial_guild", "step_" + _stepNumber);
	}

	private void LogStepFinish()
	{
		UserEventLog.LogEvent(UserEventType.Guild, 1f, "finish", "tutorial_guild", "step_" + _stepNumber);
	}

	private void LogSkip()
	{
		UserEventLog.LogEvent(UserEventType.Guild, 1f, "skip", "tutorial_guild", "step_" + _stepNumber);
	}

	private void LogFinish()
	{
		UserEventLog.LogEvent(UserEventType.Guild, 1f, "tutorial_finish", "tutorial_guild");
	}

	/// <summary>
	/// Each yield return suspends the iterator until enumeration resumes, and each
	/// LogStepStart/LogStepFinish pair brackets exactly one yield.
	/// </summary>
	public override IEnumerable<IScenarioStep> Scenario()
	{
		// When the guild quest is complete, the tutorial waits for the quest-complete dialog to
		// close before starting.
		if (ViewModel.GuildQuestComplete)
		{
			yield return new SimpleScenarioStep<DialogQuestCompleteMediator>(StepCondition.ViewClosed);
		}
		LogStart();
		Use<IGuiManager>().LockBackButton = true;
		DialogGuildsMediator guildDialog = Use<IGuiManager>().CreateView<DialogGuildsMediator>();
		CreateSkipButton("button_green", GuiManager.Camera.gameObject);
		CommonTutorStep(guildDialog.CreateTab.gameObject, Orientation.Right, "guild_tutor_step_1", new Vector2(50f, -325f));
		// Switching to the create tab reports the already existing dialog as created, which is the
		// ViewCreated event the step at the next yield waits for.
		guildDialog.CreateTab.onChangeHandler += delegate
		{
			Use<IScenarioService>().OnViewCreated(guildDialog);
		};
		LogStepStart();
		yield return new SimpleScenarioStep<DialogGuildsMediator>(StepCondition.ViewCreated);
		LogStepFinish();
		CommonTutorStep(guildDialog.CloseButton.gameObject, Orientation.Right, "guild_tutor_step_2", new Vector2(-50f, 375f));
		LogStepStart();
		yield return new SimpleScenarioStep<DialogGuildsMediator>(StepCondition.ViewClosed);
		LogStepFinish();
		Use<IGuiManager>().Screen.ShowMainScreen();
		(Use<IGuiManager>().Screen.Current as ScreenMainMediatorBase).DragBlocked = true;
		CommonTutorStep((Use<IGuiManager>().Screen.Current as ScreenMainMediatorBase).GuildChatButton.gameObject, Orientation.Right, "guild_tutor_step_3", Vector2.zero);
		// Kept in a variable so that its View can be read after the yield resumes.
		SimpleScenarioStep<ScreenGuildChatUguiView> chat = new SimpleScenarioStep<ScreenGuildChatUguiView>(StepCondition.ViewCreated);
		LogStepStart();
		yield return chat;
		LogStepFinish();
		CommonUguiTutorStep(chat.View.btnIncomingTab.gameObject, Orientation.Right, "guild_tutor_step_4", new Vector2(350f, -155f));
		// Only turning the incoming tab on reports the chat view as created, which satisfies the
		// next ViewCreated step; turning it off is ignored.
		chat.View.btnIncomingTab.onValueChanged.AddListener(delegate(bool on)
		{
			if (on)
			{
				Use<IScenarioService>().OnViewCreated(chat.View);
			}
		});
		LogStepStart();
		yield return new SimpleScenarioStep<ScreenGuildChatUguiView>(StepCondition.ViewCreated);
		LogStepFinish();
		CommonUguiTutorStep(chat.View.btnClose.gameObject, Orientation.Right, "guild_tutor_step_5", new Vector2(0f, 50f));
		LogStepStart();
		yield return new SimpleScenarioStep<ScreenGuildChatUguiView>(StepCondition.ViewClosed);
		LogStepFinish();
		DialogQuestNpcMediator npc = Use<IGuiManager>().CreateView<DialogQuestNpcMediator>();
		npc.Init(new NpcData
		{
			BigIcon = "npc_keeper_level_up",
			NpcDialogs = new string[1] { "guild_tutor_step_6" }
		});
		// A null orientation shows no arrow or hint, and only the NPC button is enabled.
		CommonTutorStep(npc.mButton.gameObject, null, string.Empty, Vector2.zero);
		// Removed here, after CommonTutorStep has used it, so the final NPC dialog offers no skip.
		UnityEngine.Object.DestroyImmediate(_skipButton);
		LogStepStart();
		yield return new SimpleScenarioStep<DialogQuestNpcMediator>(StepCondition.ViewClosed);
		LogStepFinish();
		(Use<IGuiManager>().Screen.Current as ScreenMainMediatorBase).DragBlocked = false;
		LogFinish();
		ClearScenario();
	}

	/// <summary>
	/// Hides the arrow and shows a confirmation dialog whose Yes and No buttons are enabled as
	/// tutorial objects. The skipping flag lets CloseHandler turn off uGUI screen input only when
	/// the dialog closes without a confirmed skip.
	/// </summary>
	private void Skip()
	{
		Locator.GlobalModel.TutorialModel.TutorialHelper.SwitchArrowVisibility(false);
		DialogYesNoMediator confirmationDialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
		bool skipping = false;
		confirmationDialog.OnConfirm += delegate
		{
			skipping = true;
			SkipTutor();
		};
		confirmationDialog.OnCancel += delegate
		{
			// Cancelling rebuilds the skip button, releases the dialog buttons and brings the
			// arrow back.
			RecreateButton();
			Use<IGuiManager>().TutorGUI.DisableTutorialObject(confirmationDialog.GetYesButton());
			Use<IGuiManager>().TutorGUI.DisableTutorialObject(confirmationDialog.GetNoButton());
			Locator.GlobalModel.TutorialModel.TutorialHelper.SwitchArrowVisibility(true);
		};
		confirmationDialog.CloseHandler += delegate
		{
			if (!skipping)
			{
				Use<IGuiManager>().UguiScreenInput = false;
			}
		};
		confirmationDialog.InitYesNo(Locale.Instance.GetString("skip_tutorial_confirmation_caption"), Locale.Instance.GetString("skip_tutorial_confirmation_text"), "yes", "no");
		Use<IGuiManager>().TutorGUI.EnableTutorialObject(confirmationDialog.GetYesButton());
		Use<IGuiManager>().TutorGUI.EnableTutorialObject(confirmationDialog.GetNoButton());
	}

	/// <summary>
	/// Destroys the current skip button before building a fresh one, so only one exists at a time.
	/// </summary>
	private void RecreateButton()
	{
		UnityEngine.Object.DestroyImmediate(_skipButton);
		CreateSkipButton("button_green", GuiManager.Camera.gameObject);
	}

	/// <summary>
	/// Undoes every lock set by the steps, and is reachable after both a skip and a normal finish.
	/// The null check covers a current screen that is not a main screen.
	/// </summary>
	private void ClearScenario()
	{
		Use<ITutorialService>().SetHintVisibility(false);
		Use<ITutorialService>().ClearAllTutorialElements();
		Use<ITutorialService>().EnableUiInput();
		Use<IGuiManager>().AnyScreenInput = true;
		Use<ITutorialService>().HintDialog.Offset = new Vector2(-430f, 150f);
		Use<ICameraMoverSwitcher>().EnableCurrentCameraMover();
		UnityEngine.Object.DestroyImmediate(_skipButton);
		Use<IGuiManager>().Dialog.CloseAll(true);
		Use<IGuiManager>().LockBackButton = false;
		ScreenMainMediatorBase mainScreen = Use<IGuiManager>().Screen.Current as ScreenMainMediatorBase;
		if (mainScreen != null)
		{
			mainScreen.DragBlocked = false;
		}
	}

	/// <summary>
	/// Used for uGUI targets; a CanvasGroup with ignoreParentGroups lets this object receive
	/// raycasts regardless of parent groups' settings.
	/// </summary>
	public void CommonUguiTutorStep(GameObject go, Orientation orientation, string hint, Vector2 hintOffset)
	{
		Use<IGuiManager>().AnyScreenInput = false;
		CanvasGroup canvasGroup = go.AddComponent<CanvasGroup>();
		canvasGroup.blocksRaycasts = true;
		canvasGroup.ignoreParentGroups = true;
		CommonTutorStep(go, orientation, hint, hintOffset);
	}

	/// <summary>
	/// Clears the previous step's elements and disables camera input, camera mover and all UI
	/// before enabling only the target and the skip button. A null orientation hides the arrow and
	/// hint instead of showing them.
	/// </summary>
	public void CommonTutorStep(GameObject go, Orientation? orientation, string hint, Vector2 hintOffset)
	{
		Use<ITutorialService>().ClearAllTutorialElements();
		Use<ICameraMoverSwitcher>().DisableCurrentScreenInput();
		Use<ICameraMoverSwitcher>().DisableCurrentCameraMover();
		Use<ITutorialService>().DisableAllUiInput();
		if (orientation.HasValue)
		{
			Use<ITutorialService>().SetHintVisibility(true);
			Use<ITutorialService>().SetHintText(hint);
			Use<ITutorialService>().HintDialog.Offset = hintOffset;
			// Adds a highlight plus a "TutorialArrow" arrow at offset (10, 10) pointing in the
			// given orientation.
			Use<ITutorialService>().AddTutorialElement(go, new TutorialStageDefinition.GuiHighlightParams
			{
				Arrow = new TutorialStageDefinition.GuiHighlightParams.Element
				{
					Orientation = orientation,
					Offset = new Vector2(10f, 10f),
					PrefabName = "TutorialArrow"
				},
				HasHightlight = true
			});
			Locator.GlobalModel.TutorialModel.TutorialHelper.SwitchArrowVisibility(true);
		}
		else
		{
			Locator.GlobalModel.TutorialModel.TutorialHelper.SwitchArrowVisibility(false);
			Use<ITutorialService>().SetHintVisibility(false);
		}
		Use<IGuiManager>().TutorGUI.EnableTutorialObject(go);
		Use<IGuiManager>().TutorGUI.EnableTutorialObject(_skipButton.gameObject);
	}
}

/*
 * Runs one battle from start to end. StartInitBattle leads through a chain of steps: show a
 * loading dialog, load the battle resources, wait for the current battle model, create the battle
 * player, play the camera intro and countdown, then show the HUD. The HUD's skill clicks come back
 * here to apply skills or super skills, to switch dragons, and to run a per-turn timer that logs
 * the seconds left and skips the turn when time runs out. When the winner, loser or
 * tournament-result view closes, BattleFinished tears down the spawned objects, unloads the battle
 * bundles and clears the current battle.
 */
using DLFUtils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class DLFBattleManagerViewController : DLFBehaviour
{
	#region Properties

	public AnimationClip PlayerTurnCameraAnimation { get { return mPlayerTurnCameraAnimation; } }
	public AnimationClip EnemyTurnCameraAnimation { get { return mEnemyTurnCameraAnimation; } }
	public bool CanRefreshTournamentTop { get { return mCanRefreshTournamentTop; } }
	public DLFBattlePlayer BattlePlayer { get { return mBattlePlayer; } }
	public Camera MainBattleCamera { get { return mMainBattleCamera; } }

	#endregion

	#region Fields

	[SerializeField] private GameObject mEnemyPivot = null;
	[SerializeField] private GameObject mPlayerPivot = null;
	[SerializeField] private Camera mMainBattleCamera = null;
	[SerializeField] private GameObject mArenaInstance = null;
	/// <summary>
	/// Seconds subtracted from the camera clip's length before the countdown screen appears; with a
	/// 12 s clip and 9, the countdown starts 3 s into the clip.
	/// </summary>
	[SerializeField] private int mCountDownTimeBeforeRunTime = 9;
	/// <summary>
	/// Seconds the countdown screen stays up before the HUD is shown and commands start playing.
	/// </summary>
	[SerializeField] private int mCountDownTime = 10;
	[SerializeField] private AnimationClip mPlayerTurnCameraAnimation = null;
	[SerializeField] private AnimationClip mEnemyTurnCameraAnimation = null;

	/// <summary>
	/// Cooldown in milliseconds between tournament-top refreshes; RefreshTournamentTopCoroutine
	/// divides it by 1000 in integer math, so 900000 gives 900 seconds.
	/// </summary>
	[SerializeField] private int mTournamentTopRefreshDelayMS = 900000;
	public DLFScreenBattleHUDMediator mDLFScreenBattleHUDMediator;
	private DLFBattlePlayer mBattlePlayer;
	private DLFScreenBattleLoadingMediator mloadingMediator;
	private List<DLFBattleDragonModel> playerTeam;
	private List<DLFBattleDragonModel> enemyTeam;

	/// <summary>
	/// Set while the dragon-selection dialog is open; OnCloseDialog clears it, and
	/// CheckRandomDragon uses it to choose between skipping the turn and forcing a random switch.
	/// </summary>
	private bool mChangeDragonDialogOpened;

	/// <summary>
	/// Static, so it counts tournament battles across every instance for the whole session; the
	/// "tournament_players" event is logged only when it first reaches 1.
	/// </summary>
	public static int TournamentBattlesOnSession = 0;

	private GameObject mDragonPreview;

	private DLFBattleResourcesLoader mResourceLoader;

	private string mBattleType = string.Empty;

	private bool mIsPlayerTurn;
	private bool mMarketOpened = false;
	private bool mCanRefreshTournamentTop = true;

	/// <summary>
	/// NGUI color markup that wraps the seconds text in the turn-timer log line.
	/// </summary>
	protected string mFormat = "[ffff00]{0}[-]";

	/// <summary>
	/// Null whenever no turn timer is running; StartTurnTimer creates it only from null, and
	/// StopTurnTimer sets it back to null.
	/// </summary>
	protected DummyTimer mTimer;

	/// <summary>
	/// Holds the super skill id between ApplySuperSkill opening the confirm dialog and
	/// OnApplySuperSkillConfirm sending the command.
	/// </summary>
	private int mTmpSkillForYesNoMediator;

	#endregion

	#region MonoBehaviours

	protected override void Awake()
	{
		// Subscribes to the global screen and dialog close events, so a battle ends when its
		// result view closes, whichever path closed it.
		GuiManager.I.Screen.OnCloseGuiMediator += OnScreenClosed;
		GuiManager.I.Dialog.OnCloseGuiMediator += OnDialogClosed;
		base.Awake();
	}

	private void OnScreenClosed(IGuiMediatorManager manager, ViewBase mediator)
	{
		// The winner and loser screens closing marks the end of a normal battle.
		if (mediator is DLFScreenLoserMediator ||
			mediator is DLFScreenWinnerMediator)
			BattleFinished();
	}

	private void OnDialogClosed(IGuiMediatorManager manager, ViewBase mediator)
	{
		// Tournament battles end through this result dialog instead of the winner or loser
		// screens.
		if (mediator is DLFScreenTournamentBattleResultMediator)
			BattleFinished();
	}

	protected override void DisposeBehaviour()
	{
		// The GUI manager or its managers may already be gone during disposal, so each is
		// null-checked before unsubscribing.
		if (Use<IGuiManager>() != null && Use<IGuiManager>().Screen != null)
		{
			Use<IGuiManager>().Screen.OnCloseGuiMediator -= OnScreenClosed;
			if (Use<IGuiManager>().Dialog != null)
				Use<IGuiManager>().Dialog.OnCloseGuiMediator -= OnDialogClosed;
		}
		DestroyBattle();
		StopTurnTimer();
		StopAllCoroutines();
		base.DisposeBehaviour();
	}

	private void OnEnable()
	{
		// Keeps the arena hidden while loading; StartPlayInBattle shows it once the loading dialog
		// closes.
		mArenaInstance.SetActive(false);
	}

	#endregion

	#region Methods

	public void StartInitBattle(string _battleType, Guilds.Models.UserId _enemyLeagueId, string _enemyName,
							Texture _enemyAvatar, DLFBattleResourcesLoader _resourceLoader)
	{
		mResourceLoader = _resourceLoader;

		// The battle type is read from IStartBattleProxy, the same source ShowLoadingScreen uses
		// for the StartBattle command.
		mBattleType = this.Use<IStartBattleProxy>().BattleType;
		InitBattle();
	}

	public void OnStartBattleConfirm(bool _answer)
	{
		if (_answer)
			InitBattle();
	}

	private void InitBattle()
	{
		StartBattleIfConnectionIsOk();
	}

	private void StartBattleIfConnectionIsOk()
	{
		if (mBattleType == "tournament_battle_simple" || mBattleType == "tournament_battle_forced")
		{
			// Zero battle points marks the player's first tournament battle, which is logged as a
			// unique tournament player.
			if (this.Use<IDataCenter>().PlayerModel.Tournament.Model.BattlePoints == 0)
				UserEventLog.LogEvent(UserEventType.tournament, 1, ("tournament_players_unique"));
		}
		Use<IGameStateService>().ShowScreenPlayer = false;
		ShowLoadingScreen();
	}

	private void ShowLoadingScreen()
	{
		// Outside the Battle scene the whole load chain stops here, and no loading dialog or
		// StartBattle command is issued.
		if (Locator.Updater.CurrentScene != GameScene.Battle)
			return;

		if (this.Use<DLFLeagueVeiwManagerController>() != null)
			this.Use<DLFLeagueVeiwManagerController>().CloseTournamentAndLeagueDialogs();

		// Kills every running HOTween tween before the scene content is replaced.
		Holoville.HOTween.HOTween.Kill();

		IStartBattleProxy dataProvider = this.Use<IStartBattleProxy>();
		DLFSharedLogicCommands.StartBattle(dataProvider.BattleType, dataProvider.EnemyLeagueId);

		// Game data is saved right after the StartBattle command, before any resources load.
		this.Use<IGameDataLoader>().SaveGameDataImmidiately(false);
		LoadBattleScene();
	}

	private void LoadBattleScene()
	{
		Use<IGameStateService>().LastBattleType = mBattleType;

		if (this.Use<DLFLeagueVeiwManagerController>() != null)
			this.Use<DLFLeagueVeiwManagerController>().mLeagueMediator.Close();
		// The loading dialog opens in WAITING_LOADING; ContinueLoadingBattle later moves it to
		// FINAL_ANIMATION.
		mloadingMediator = this.Use<IGuiManager>().CreateLoadingDialog<DLFScreenBattleLoadingMediator>();

		string meName = this.Use<IDataCenter>().PlayerModel.Name;
		IStartBattleProxy dataProvider = this.Use<IStartBattleProxy>();
		string enemyName = dataProvider.EnemyName;
		mloadingMediator.Init(meName, enemyName, dataProvider.PlayerAvatar, dataProvider.EnemyAvatar,
			DLFScreenBattleLoadingMediator.ScreenState.WAITING_LOADING, null);

		StartLoadingResources();
	}

	private void StartLoadingResources()
	{

		UserEventLog.LogEvent(UserEventType.dlf, 1, "battle_scene_objects_loading_start");
		mloadingMediator.ChangeScreenState(DLFScreenBattleLoadingMediator.ScreenState.WAITING_LOADING, null);

		// The loading list must be built before LoadResources; DestroyBattle later reads the same
		// list to unload the bundles.
		mResourceLoader.CreateBattleLoadingList();
		mResourceLoader.LoadResources(OnAllResourcesLoaded);
	}

	private void OnAllResourcesLoaded()
	{
		UserEventLog.LogEvent(UserEventType.dlf, 1, "battle_scene_objects_loading_end");

		// With no current battle model yet, loading waits for the player's BATTLE value-change
		// event instead of building the view from missing data.
		if (this.Use<IDataCenter>().PlayerModel.Battles.CurrentBattle == null)
		{
			// when battle continuing without screen(because wifi off and user select "no retry" in dialog)
			// it can be invoked before onBattleReConnectCompleted
			this.Use<IDataCenter>().PlayerModel.OnValueChanged += OnPlayerChangedContinueLoadingBattle;
		}
		else
		{
			ContinueLoadingBattle();
		}
	}

	private void OnPlayerChangedContinueLoadingBattle(PlayerModelEvent e)
	{
		if (e.ValueType == PlayerEventType.BATTLE)
		{
			// Unsubscribes first, so the handler continues loading only once even if more BATTLE
			// events arrive.
			this.Use<IDataCenter>().PlayerModel.OnValueChanged -= OnPlayerChangedContinueLoadingBattle;
			ContinueLoadingBattle();
		}
	}

	private void ContinueLoadingBattle()
	{
		// The battle player must exist before the final animation's callback, because
		// PlayCameraAnimation reads mBattlePlayer.
		InstantiateViewObjects();

		mloadingMediator.ChangeScreenState(DLFScreenBattleLoadingMediator.ScreenState.FINAL_ANIMATION, StartPlayInBattle);
	}

	private void StartPlayInBattle()
	{
		this.Use<IFxSoundManager>().PlayMusic(MusicTheme.Battle);

		mArenaInstance.SetActive(true);
		IGuiManager guiManager = this.Use<IGuiManager>();
		guiManager.CloseLoadingDialog();

		StartCoroutine(PlayCameraAnimation());
	}

	/// <summary>
	/// Chains the intro. The camera clip plays for its length minus mCountDownTimeBeforeRunTime,
	/// the countdown screen shows for mCountDownTime seconds, and then the HUD appears. Each
	/// "Loading" check only delays by one frame and does not loop until loading ends.
	/// </summary>
	private IEnumerator PlayCameraAnimation()
	{
		IScenesController controller = this.Use<IScenesController>();
		IGuiManager guiManager = this.Use<IGuiManager>();

		if (controller.State == LoadingSceneSate.Loading)
			yield return null;
		mMainBattleCamera.GetComponent<Animation>().Play(mMainBattleCamera.GetComponent<Animation>().clip.name);
		yield return new WaitForSeconds(mMainBattleCamera.GetComponent<Animation>().clip.length - mCountDownTimeBeforeRunTime);

		if (controller.State == LoadingSceneSate.Loading)
			yield return null;
		var countDown = guiManager.ShowScreen<DLFScreenBattleCountDownMediator>(false);
		countDown.Init();
		yield return new WaitForSeconds(mCountDownTime);

		if (controller.State == LoadingSceneSate.Loading)
			yield return null;
		FxSoundManager.Instance.SoundManager.Play("battle_start");

		mDLFScreenBattleHUDMediator = GuiManager.I.ShowScreen<DLFScreenBattleHUDMediator>(false);
		mDLFScreenBattleHUDMediator.Init(this, false);
		// The HUD's skill clicks are routed to OnSkillItemClick and OnSuperSkillItemClick, which
		// gate on cooldowns before applying.
		mDLFScreenBattleHUDMediator.OnSkillSelected += OnSkillItemClick;
		mDLFScreenBattleHUDMediator.OnSuperSkillSelected += OnSuperSkillItemClick;

		UserEventLog.LogEvent(UserEventType.dlf, 1, "fight_started", mBattleType);

		if (mBattleType == "tournament_battle_forced" || mBattleType == "tournament_battle_simple")
		{
			TournamentBattlesOnSession++;
			if (TournamentBattlesOnSession == 1)
			{
				UserEventLog.LogEvent(UserEventType.tournament, 1, ("tournament_players"));
			}
		}
		else if (Locator.Player != null && Locator.Player.League != null)
		{
			UserEventLog.LogEvent(UserEventType.Fight_battle, 1, Locator.Player.League.Stage.ToString(), "start_battle");
		}

		// When commands are already queued, the player turn is closed first, so the timer stops
		// and the skill bar hides while they replay.
		if (mBattlePlayer.mCommandsCount > 0)
			OnPlayerTurnOver();

		mBattlePlayer.StartPlayCommands();
		// Screen input is turned on only after the HUD and command playback have started.
		this.Use<IGuiManager>().AnyScreenInput = true;
	}

	private void InstantiateViewObjects()
	{
		// Both pivots are needed by the battle player; without them nothing is created and
		// mBattlePlayer stays as it was.
		if (mPlayerPivot == null || mEnemyPivot == null)
		{
			DebugLogs.D.LogError("SharedLogic", "InstantiateViewObjects() mPlayerPivot " + mPlayerPivot + " mEnemyPivot " + mEnemyPivot);
			return;
		}

		GameObject playerGo = new GameObject("BattlePlayer");
		// The new object is parented under this controller with local position, rotation and scale
		// reset.
		DLFUtility.SetGOParent(transform, playerGo.transform,
			DLFUtility.EResetTransformFlags.LOCAL_POSITION | DLFUtility.EResetTransformFlags.LOCAL_ROTATION | DLFUtility.EResetTransformFlags.LOCAL_SCALE);
		mBattlePlayer = playerGo.AddComponent<DLFBattlePlayer>();
		mBattlePlayer.Init(mPlayerPivot.transform, mEnemyPivot.transform, this);
		// Registered in the container so other code can reach it with Use<DLFBattlePlayer>();
		// DestroyBattle unregisters it.
		this.Container.RegisterInstance<DLFBattlePlayer>(mBattlePlayer);

		GameObject previewSettings = ResourceStorage.Instance.Get<GameObject>("ObjectPreviewSettings");
		if (previewSettings != null)
		{
			mDragonPreview = Instantiate(previewSettings);
		}
		else
		{
			DebugLogs.D.LogError("Resources", "Cant load prefab ObjectPreviewSettings");
		}
	}

	/// <summary>
	/// Runs when a result view closes. It tears down the battle, updates the league on the battle
	/// scene's view model, and switches back to the common music theme.
	/// </summary>
	private void BattleFinished()
	{
		DestroyBattle();
		((BattleSceneViewModel)Use<IScenesController>().CurrentSceneViewModel).UpdateLeague();

		// Removes the OnCloseDialog subscription added when the market or dragon-selection dialog
		// was opened.
		Use<IGuiManager>().Dialog.OnCloseGuiMediator -= OnCloseDialog;
		Use<IFxSoundManager>().PlayMusic(MusicTheme.Common);
	}

	/// <summary>
	/// Reverses the battle setup: the battle player, the pivot children, the arena and the preview.
	/// It then unloads the bundles in the loader's battle list, unloads unused assets and clears
	/// the current battle. DisposeBehaviour and BattleFinished both call it.
	/// </summary>
	private void DestroyBattle()
	{
		if (mBattlePlayer != null)
		{
			mBattlePlayer.Clear();
			Destroy(mBattlePlayer.gameObject);
		}

		Container.UnRegister<DLFBattlePlayer>();

		DestroyChildObjects(mEnemyPivot);
		DestroyChildObjects(mPlayerPivot);

		if (mArenaInstance != null)
			mArenaInstance.SetActive(false);
		if (mDragonPreview != null)
		{
			Destroy(mDragonPreview);
		}

		// Drops the pending continue-loading handler in case the battle ends before the BATTLE
		// event arrived.
		Locator.Player.OnValueChanged -= OnPlayerChangedContinueLoadingBattle;
		DLFBattleResourcesLoader battleResourcesLoader = this.Use<DLFBattleResourcesLoader>();
		if (battleResourcesLoader != null)
		{
			Queue<string> bundles = battleResourcesLoader.GetBattleLoadingList();
			battleResourcesLoader.UnloadBattleResources(bundles);
			UWP.UWPWrapper.UnloadUnusedAssets(this);
		}
		Locator.Player.Battles.ClearCurrentBattle();
	}

	private void DestroyChildObjects(GameObject root)
	{
		if (root == null)
			return;
		// GetComponentsInChildren includes the root's own transform, which is skipped so the pivot
		// itself survives; it also excludes inactive children.
		Transform[] childs = root.GetComponentsInChildren<Transform>();
		foreach (var child in childs)
		{
			if (child == root.transform)
				continue;

			// Destroy is deferred to the end of the frame, so destroying while iterating the array
			// is fine, even when a parent and its children are both in it.
			Destroy(child.gameObject);
		}
	}

	public void OnBeginPlayerTurn()
	{
		// A new player turn first checks whether the active dragon died, which may force a switch
		// before skills are offered.
		IsPlayerTurn = true;
		CheckPlayerDragonDead();
	}

	public void OnPlayerTurnOver()
	{
		IsPlayerTurn = false;
		StopTurnTimer();
		// Hiding the skill bar here blocks further skill clicks until OnBeginPlayerTurn shows it
		// again.
		mDLFScreenBattleHUDMediator.SetSkillBarVisible(false);
	}

	#endregion

	public bool IsPlayerTurn
	{
		get { return mIsPlayerTurn; }
		set { mIsPlayerTurn = value; }
	}

	#region Skill methods

	public void ApplySkill(int skillId)
	{
		var player = Locator.Player;
		var battle = player.Battles.CurrentBattle;
		DLFBattleDragonModel dragon = battle.Dragons[battle.mCurPlayerDragon];

		// Skills are keyed by their id as a string in selected_skill_ids; a skill on cooldown
		// (non-zero) is ignored.
		DLFBattleDragonModel.SelectedBattleSkill theSkill = dragon.selected_skill_ids[skillId.ToString()];
		if (theSkill.coolDown == 0)
		{
			// The turn is closed before the command is sent, so the timer and skill bar stop
			// first.
			OnPlayerTurnOver();
			DLFSharedLogicCommands.ApplySkill(skillId);
		}
	}

	public void ApplySuperSkill(int skillId)
	{
		DLFSuperSkillDefinition supersSkill = Locator.Def.DLFSuperSkillsDefinition.SuperSkills[skillId.ToString()];
		// With enough real balance, a confirm dialog is shown; otherwise a not-enough-resource
		// dialog leads to the market through OnBuyConfirm.
		if (Locator.Player.RealBalance >= supersSkill.CostRealBalance)
		{ // Showing yes\no dialog to user
			mTmpSkillForYesNoMediator = skillId;
			DialogYesNoMediator mediator = GuiManager.I.ShowDialog<DialogYesNoMediator>(null, null, ShowMethod.AddFront);
			mediator.InitYesNo(
							Locale.Instance.GetString("dlf_apply_super_skill_by_cristalls_title"),
							Locale.Instance.GetString(supersSkill.SkillName),
							Locale.Instance.GetString("dlf_apply_super_skill_by_cristalls"),
							supersSkill.CostRealBalance,
							DialogYesNoMediator.CostType.RealBalance, null, false, "yes", "no"
			);
			mediator.OnConfirm += OnApplySuperSkillConfirm;
		}
		else
		{ // Initing buy dialog
			DialogYesNoMediator mediator = GuiManager.I.ShowDialog<DialogYesNoMediator>(null, null, ShowMethod.AddFront);
			mediator.InitNotEnoughResource(GameCurrency.FromRealBalance(supersSkill.CostRealBalance), string.Empty);
			mediator.OnConfirm += OnBuyConfirm;
		}
	}

	private void OnApplySuperSkillConfirm(bool answer)
	{
		OnPlayerTurnOver();
		DLFSharedLogicCommands.ApplySuperSkill(mTmpSkillForYesNoMediator);

		// Finds the definition by SkillId rather than by dictionary key, only to log its cost and
		// name.
		KeyValuePair<string, DLFSuperSkillDefinition> skill = Locator.Def.DLFSuperSkillsDefinition.SuperSkills.FirstOrDefault(_pair => _pair.Value.SkillId == mTmpSkillForYesNoMediator);
		UserEventLog.LogEvent(UserEventType.Fight_use_ultimate_ability, skill.Value.CostRealBalance, skill.Value.SkillName, "real_cost");

		DLFBattleModel battle = Locator.Player.Battles.CurrentBattle;
		if (battle != null)
		{
			if (battle.BattleType == "tournament_battle_forced" || battle.BattleType == "tournament_battle_simple")
			{
				UserEventLog.LogEvent(UserEventType.tournament, skill.Value.CostRealBalance, ("spend_crystals"), "fight_use_utlimate_ability", skill.Value.SkillName);
			}
		}
	}

	private void OnBuyConfirm(bool answer)
	{
		// Opens the market on the Treasures category filtered to real currency.
		GuiManager.I.ShowDialog<DialogMarketMediatorBase>(null, null, ShowMethod.AddFront).Init(MarketCategories.Treasures, MarketCategoriesFilters.Reals, null, false, false);
		// OnCloseDialog restores the battle log position when this market dialog closes.
		GuiManager.I.Dialog.OnCloseGuiMediator += OnCloseDialog;
		if (mDLFScreenBattleHUDMediator != null && mDLFScreenBattleHUDMediator.GetBattleLogMediator() != null)
		{
			mDLFScreenBattleHUDMediator.GetBattleLogMediator().checkPosition(true);
		}
	}

	/// <summary>
	/// Shared close handler for the market and dragon-selection dialogs: it moves the battle log
	/// back and clears the selection-dialog flag.
	/// </summary>
	private void OnCloseDialog(IGuiMediatorManager source, ViewBase dialog)
	{
		if (mDLFScreenBattleHUDMediator != null && mDLFScreenBattleHUDMediator.GetBattleLogMediator() != null)
		{
			mDLFScreenBattleHUDMediator.GetBattleLogMediator().checkPosition(false);
		}
		mChangeDragonDialogOpened = false;
	}

	public void ChangeDragon(bool manualChangeDragon, bool isRandom = false)
	{
		// For a random switch the current dragon is left out, so the timer-forced switch always
		// changes to another alive dragon.
		List<string> keys = GetAliveDragonsKeys(isRandom);
		if (isRandom)
		{
			OnPlayerTurnOver();
			// Random.Range with int bounds excludes the upper bound, so the index is always within
			// the key list.
			int random = UnityEngine.Random.Range(0, keys.Count);
			DLFSharedLogicCommands.ChangeDragon(keys[random]);
			return;
		}
		// An automatic switch with exactly one alive dragon needs no choice and is sent directly;
		// otherwise the selection dialog opens, unless it is already the current dialog.
		if (keys.Count == 1 && !manualChangeDragon)
		{
			OnPlayerTurnOver();
			DLFSharedLogicCommands.ChangeDragon(keys[0]);
		}
		else if (!(this.Use<IGuiManager>().Dialog.Current is DLFDialogBattleDragonSelectionMediator))
		{
			this.Use<IGuiManager>().ShowDialog<DLFDialogBattleDragonSelectionMediator>(null, null, ShowMethod.AddFront).Init(this, manualChangeDragon);
			this.Use<IGuiManager>().Dialog.OnCloseGuiMediator += OnCloseDialog;

			if (mDLFScreenBattleHUDMediator != null && mDLFScreenBattleHUDMediator.GetBattleLogMediator() != null)
			{
				mDLFScreenBattleHUDMediator.GetBattleLogMediator().checkPosition(true);
			}
			mChangeDragonDialogOpened = true;
		}
	}

	/// <summary>
	/// Collects the keys of team dragons with HP above zero, taking the team from the current
	/// player dragon's key. With isRandom set it also leaves out the current dragon, so a team with
	/// keys A (current), B and C all alive gives [A,B,C], or [B,C] when isRandom is set.
	/// </summary>
	public List<string> GetAliveDragonsKeys(bool isRandom = false)
	{
		DLFBattleModel battle = Locator.Player.Battles.CurrentBattle;
		List<string> aliveDragons = new List<string>();
		foreach (var dragon in battle.GetAllDragonsInTeam(battle.mCurPlayerDragon))
		{
			if (dragon.Value.CurHP > 0)
			{
				if (!isRandom)
				{
					aliveDragons.Add(dragon.Key);
					continue;
				}
				if (battle.mCurPlayerDragon != dragon.Key)
				{
					aliveDragons.Add(dragon.Key);
				}
			}
		}
		return aliveDragons;
	}

	/// <summary>
	/// Clears the refresh flag for the delay, so RefreshTournamentTop ignores calls until the
	/// coroutine sets it back.
	/// </summary>
	private IEnumerator RefreshTournamentTopCoroutine()
	{
		mCanRefreshTournamentTop = false;
		yield return new WaitForSeconds(mTournamentTopRefreshDelayMS / 1000);
		mCanRefreshTournamentTop = true;
	}

	public void RefreshTournamentTop()
	{
		if (!mCanRefreshTournamentTop)
			return;
		StartCoroutine(RefreshTournamentTopCoroutine());
	}

	private void CheckPlayerDragonDead()
	{
		// A dead active dragon triggers a non-manual switch, which is automatic when only one
		// alive dragon remains; the skill and super-skill bars are then rebuilt for the new
		// dragon.
		if (Locator.Player.Battles.CurrentBattle.Dragons[Locator.Player.Battles.CurrentBattle.mCurPlayerDragon].CurHP <= 0)
		{
			ChangeDragon(false);
			mDLFScreenBattleHUDMediator.SetupDragonSkills();
			mDLFScreenBattleHUDMediator.SetupSuperSkills();
		}
		else
		{
			mDLFScreenBattleHUDMediator.SetSkillBarVisible(true);
		}
	}

	private void OnSuperSkillItemClick(DLFSuperSkillItemMediator script)
	{
		// A missing cooldown entry counts as ready; only an entry with non-zero cooldown blocks
		// the click.
		if (Locator.Player.Battles.CurrentBattle.super_skills_cooldown.ContainsKey(Convert.ToString(script.SkillID)) && Locator.Player.Battles.CurrentBattle.super_skills_cooldown[Convert.ToString(script.SkillID)].coolDown != 0)
		{
			return;
		}
		ApplySuperSkill(script.SkillID);
	}

	private void OnSkillItemClick(DLFSkillItemMediator script)
	{
		// An active cooldown overlay means the skill is not ready; an info dialog shows the
		// remaining turns instead of applying the skill.
		if (NGUITools.GetActive(script.CooldownRootGO))
		{
			IDataCenter dataCenter = Use<IDataCenter>();
			DLFBattleDragonModel playerDragon = dataCenter.PlayerModel.Battles.CurrentBattle.Dragons[dataCenter.PlayerModel.Battles.CurrentBattle.mCurPlayerDragon];
			DLFBattleDragonModel.SelectedBattleSkill skillIdCurSkill = playerDragon.selected_skill_ids[script.SkillID.ToString()];
			string localeCode = Locale.Instance.GetString("dlf_skill_cooldown_" + skillIdCurSkill.coolDown.ToString());
			string localizedName = Locale.Instance.GetString(Locator.Def.DLFSkillsDefinition.Skills[script.SkillID.ToString()].SkillName);
			string localize = Locale.Instance.GetString("dlf_show_skill_cooldown_info");
			DialogYesNoMediator mediator = this.Use<IGuiManager>().ShowDialog<DialogYesNoMediator>(null, null, ShowMethod.AddFront);
			string info = localize + " " + localizedName;
			// Pads short-but-close messages with spaces. With localeCode length 5, info lengths 28
			// through 36 are padded; length 30 gives count 7 and 14 spaces.
			int measure = 37;
			if (info.Length >= measure - (4 + localeCode.Length) && info.Length < measure)
			{
				int count = measure - info.Length;
				for (int i = 0; i < count * 2; i++)
					info += " ";
			}
			mediator.InitOK("", info + " " + skillIdCurSkill.coolDown.ToString() + " " + localeCode, "close");
			return;
		}

		ApplySkill(script.SkillID);
	}

	#endregion

	#region Turn timer

	public void StopTurnTimer()
	{
		if (mTimer != null)
		{
			mTimer.Stop();
			// Handlers are removed and the field nulled, so the next StartTurnTimer builds a fresh
			// timer.
			mTimer.OnTick -= OnTickHandler;
			mTimer.OnTimeIsUp -= OnTimeIsUpHandler;
			mTimer = null;
		}
	}

	public void StartTurnTimer()
	{
		// Calling this again while a timer exists does not restart it or reset its time.
		if (mTimer == null)
		{
			mTimer = Timer.Create<DummyTimer>();
			// Total time is the turn time plus the lead-in before it; OnTickHandler uses the split
			// to decide which message to log.
			mTimer.SetTime(Locator.Def.DLFCommonDefinition.TurnTime + Locator.Def.DLFCommonDefinition.TurnTimeBeforeTimer);
			mTimer.OnTick += OnTickHandler;
			mTimer.OnTimeIsUp += OnTimeIsUpHandler;
		}
	}

	public void PauseResumeTurnTimer()
	{
		if (mTimer != null && !mMarketOpened)
		{
			// Passes the timer's own enabled flag as the pause argument; the call is skipped while
			// mMarketOpened is set.
			mTimer.Pause(mTimer.enabled);
		}
	}

	public void PauseResumeTurnTimer(bool isPaused)
	{
		if (mTimer != null)
		{
			mTimer.Pause(isPaused);
		}
	}

	protected void OnTickHandler(Timer timer, float val)
	{
		// Remaining seconds are truncated to a whole number before converting, so the logged count
		// steps by full seconds.
		TimeSpan ts = TimeSpan.FromMilliseconds((long)(mTimer.timeValue - mTimer.timeCounted) * 1000L);
		var strSecs = new StringBuilder();
		var strLog = new StringBuilder();

		// While more than TurnTime seconds remain (the lead-in), the log prompts to select a
		// skill; after that it logs the seconds left. With TurnTime 30 and a 5 s lead-in,
		// remaining 33 shows the prompt and 20 shows "20".
		if (ts.TotalSeconds > Locator.Def.DLFCommonDefinition.TurnTime)
		{
			strLog.Append(Locale.Instance.GetString("dlf_battle_log_DLFSelectSkill"));
		}
		else
		{
			strSecs.Append(ts.TotalSeconds);
			strSecs.Append(" ");
			strSecs.Append(Locale.Instance.GetString("secs_stamp"));

			strLog.Append(Locale.Instance.GetString("dlf_battle_log_DLFBeginPlayerTurnCommand"));
			strLog.Append(" ");
			strLog.AppendFormat(mFormat, strSecs.ToString());
		}

		if (mDLFScreenBattleHUDMediator.GetBattleLogMediator() != null && mDLFScreenBattleHUDMediator.GetBattleLogMediator().CheckBattleLogMessageLable())
		{
			mDLFScreenBattleHUDMediator.GetBattleLogMediator().Add(strLog.ToString());
		}
	}

	protected void OnTimeIsUpHandler(Timer timer)
	{
		// When the locator reports an error, the time-up handling is dropped entirely.
		if (Locator.HasError)
		{
			return;
		}

		if (mDLFScreenBattleHUDMediator.GetBattleLogMediator() != null && mDLFScreenBattleHUDMediator.GetBattleLogMediator().CheckBattleLogMessageLable())
		{
			mDLFScreenBattleHUDMediator.GetBattleLogMediator().Add(Locale.Instance.GetString("dlf_change_turn"));
		}
		// Dialogs are closed before the turn is resolved, so no confirm or market dialog remains
		// open over the forced action.
		CloseOpenedDialogs();
		CheckRandomDragon();
	}

	private void CheckRandomDragon()
	{
		// Without the selection dialog the turn is skipped; with it open, the timeout picks a
		// random alive dragon other than the current one.
		if (!mChangeDragonDialogOpened)
		{
			OnPlayerTurnOver();
			StartCoroutine(SkipTurnRoutine());
		}
		else
		{
			ChangeDragon(false, true);
		}
	}

	private void CloseOpenedDialogs()
	{
		GuiManager.I.Dialog.CloseAll(true);
		if (mDLFScreenBattleHUDMediator != null && mDLFScreenBattleHUDMediator.GetBattleLogMediator() != null)
		{
			mDLFScreenBattleHUDMediator.GetBattleLogMediator().checkPosition(false);
		}
	}

	private IEnumerator SkipTurnRoutine()
	{
		// The one-second delay before sending SkipTurn follows OnPlayerTurnOver, which already
		// stopped the timer and hid the skill bar.
		yield return new WaitForSeconds(1f);
		DLFSharedLogicCommands.SkipTurn();
	}

	#endregion

	#region Debug methods

	/// <summary>
	/// Public field holder for a battle dragon's state, using DLFBattleDragonModel's skill and
	/// armor types for its selected_skill_ids and armor fields.
	/// </summary>
	public class BattleDragonHaxe
	{
		#region Fields

		public string id;
		public string dragon_definition_id;
		public string name;
		public int level;
		public int max_hp;
		public int cur_hp;
		public int rang;
		public int killed_dragons;
		public Dictionary<string, DLFBattleDragonModel.SelectedBattleSkill> selected_skill_ids;
		public DLFBattleDragonModel.DLFBattleArmor armor;

		#endregion
	}

	#endregion
}

/*
 * Queues guild help popups and shows them one at a time, and exposes the visibility flags of the
 * player screen. The constructor subscribes to map and screen visibility events and binds to the
 * current guild. A guild change rebinds to that guild's IsReady. Readiness rebinds to the member's
 * UnassignedHelp dictionary. Each dictionary change enqueues a popup for every help key above
 * lastHelpId. Popups report their destruction through NotifyPopupDestroyed, which advances
 * ProcessingPopup to the next queued popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Events;
using Guilds.Models;
using Guilds.Parsing;
using Guilds.SharedLogic;
using GuildChat;

public class ScreenPlayerViewModel : ViewModelBase, IDisposable, IPopupOwner
{
	private readonly Queue<GuildPopupViewModel> popupVms;
	private IEventDispatcher _dispatcher;
	private GuildPopupViewModel _processingPopup;
	/// <summary>
	/// The last help key that was queued. Keys at or below it are skipped, and it is set to each
	/// key as that key is queued.
	/// </summary>
	private int lastHelpId;

	public ScreenPlayerViewModel(IServiceContainer container, IViewModelFactory factory)
		: base(container, factory)
	{

		popupVms = new Queue<GuildPopupViewModel>();
		
		_dispatcher = Use<IEventDispatcher>();
		_dispatcher.Subscribe<MapVisibilityChanged>(this, x => OnMapVisibilityChanged(x.IsVisible));
		_dispatcher.Subscribe<ScreenPlayerVisibilityChanged>(this, OnScreenPlayerVisibilityChanged);
		// Called once with null so the view gets an initial IsVisible notification; the handler
		// ignores its argument.
		OnScreenPlayerVisibilityChanged(null);
		Binder.BindProperty(Use<IDataCenter>().Guild, a => a.CurrentGuild, GuildChanged);
		// Processes a guild that is already present at construction; GuildChanged returns at once
		// when there is no guild.
		GuildChanged(null, Use<IDataCenter>().Guild.CurrentGuild);
	}

	public bool IsVisible
	{
		get
		{
			return Use<IGameStateService>().ShowScreenPlayer;
		}
	}

	public bool IsTransferMode
	{
		get
		{
			return Use<IObjectTransferService>().TransferInProgress;
		}
	}

	public bool InMainScene
	{
		get
		{
			return Use<ISceneUpdater>().CurrentScene == GameScene.Main && !Use<IScreenMapServices>().ScreenMapOpened;
		}
	}

	public bool MapOpened
	{
		get
		{
			return Use<IScreenMapServices>().ScreenMapOpened;
		}
	}

	public GuildPopupViewModel ProcessingPopup
	{
		get
		{
			return _processingPopup;
		}
		private set
		{
			_processingPopup = value;
			PropertyChanged(() => ProcessingPopup);
		}
	}

	private Dictionary<int, Help> unassignedHelp
	{
		get { return Use<IDataCenter>().Guild.PlayerGuildMember.UnassignedHelp; }
	}

	public LevelTableDefinition LevelDef
	{
		get
		{
			return Use<IDataCenter>().Definitions.LevelTable;
		}
	}

	private void GuildChanged(Guild oldValue, Guild newValue)
	{
		if (newValue == null) return;

		// Release drops every binding of this binder, the previous guild's and this one on the
		// current guild too, which is bound again before readiness of the new guild.
		Binder.Release();
		Binder.BindProperty(Use<IDataCenter>().Guild, a => a.CurrentGuild, GuildChanged);
		Binder.BindProperty(newValue, a => a.IsReady, GuildReceived);
		// Runs the readiness handler immediately, because the binding alone only reacts to later
		// changes of IsReady.
		GuildReceived(false, true);
	}

	private void GuildReceived(bool oldValue, bool newValue)
	{
		if (Use<IDataCenter>().Guild.PlayerGuildMember == null) return;
		// Bindings on the member are released first so that repeated readiness changes do not
		// stack duplicate dictionary handlers.
		Binder.Release(Use<IDataCenter>().Guild.PlayerGuildMember); 
		Binder.BindDictionary(Use<IDataCenter>().Guild.PlayerGuildMember, p => p.UnassignedHelp,
			OnUnassignedHelpChange);
		// A synthetic Created event makes help already in the dictionary be queued right away.
		OnUnassignedHelpChange(DictionaryEvent.Created, 0, null);
	}

	private void OnUnassignedHelpChange(DictionaryEvent @event, int key, Help item)
	{
		foreach (var help in this.unassignedHelp)
		{
			if (lastHelpId >= help.Key) continue;
			var popupVm = CreateChildViewModel<GuildPopupViewModel>();
			popupVm.Help = help.Value;
			popupVm.Parent = this;
			popupVm.Id = help.Key;
			popupVms.Enqueue(popupVm);
			lastHelpId = help.Key;
		}

		if (!popupVms.Any()) return;

		if (ProcessingPopup == null)
		{
			ProcessingPopup = popupVms.Dequeue();
		}
		else
		{
			// If a popup is already showing, it is asked to hide; the queue advances when
			// NotifyPopupDestroyed reports it.
			ProcessingPopup.Hide();
		}

		if (Use<IGuildSharedLogicQueries>().IsAbleToRevieveHelp())
		{
			Use<IGuildSharedLogicCommands>().RecieveHelp();
		}
	}

	private void OnScreenPlayerVisibilityChanged(ScreenPlayerVisibilityChanged @event)
	{
		PropertyChanged(() => IsVisible);
	}

	private void OnMapVisibilityChanged(bool isMapVisible)
	{
		if (!Use<ISocialManager>().IsAtHome)
		{
			// The player screen is toggled against the map only away from home; at home
			// ShowScreenPlayer is left unchanged.
			Use<IGameStateService>().ShowScreenPlayer = !isMapVisible;
		}
	}

	public bool IsAtHome()
	{
		return Use<ISocialManager>().IsAtHome;
	}

	public void NotifyPopupDestroyed(IViewModel vm)
	{
		// Only the destruction of the popup currently showing advances the queue; other view
		// models are ignored.
		if (ProcessingPopup == vm)
		{
			ProcessingPopup = popupVms.Any() ? popupVms.Dequeue() : null;
		}
	}
}

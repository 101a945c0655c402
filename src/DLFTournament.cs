using System;
using System.Collections.Generic;

/// <summary>
/// The client's tournament (player.tournament): the player's Model and the tournament's Config.
/// While the tournament waits, runs or is being recalculated it ticks: at the next state's time
/// the shared logic's TickParameterCommand moves the state on.
/// </summary>
public class DLFTournament : AContextEventHandler, ITickableParameter
{
	private const string TOURNAMENT_PARAMETER = "tournament";

	/// <summary>
	/// The shared logic's tournament_state values.
	/// </summary>
	public enum Status
	{
		INACTIVE,
		WAITING,
		ACTIVE,
		RECALCULATING,
		REWARDS_AWARDED,
		COMPLETED
	}

	/// <summary>
	/// Set once the tournament has come with the player's state; cleared on a reload.
	/// </summary>
	public static bool TournamentInitializationPassed;

	public event Action<ITickable> OnTimeChanged;
	public event Action<ITickable> OnTickableStateStarted;

	public DLFTournament(IServiceContainer container) : base(container)
	{
		Model = new DLFTournamentModel();
		Config = new DLFTournamentConfig();
	}

	public DLFTournamentModel Model { get; private set; }
	public DLFTournamentConfig Config { get; private set; }

	public bool IsActive
	{
		get { return Model.Status == Status.ACTIVE; }
	}

	/// <summary>
	/// The end of the fighting time.
	/// </summary>
	public long MainTimeExpiresDate
	{
		get { return (long)Config.EndDateMS; }
	}

	public void Parse(AJSValue tournament)
	{
		if (tournament == null || tournament.IsNull)
			return;
		Status oldStatus = Model.Status;
		if (tournament.HasProperty("config"))
			Config.Parse(tournament["config"]);
		if (tournament.HasProperty("model"))
			Model.Parse(tournament["model"]);
		TournamentInitializationPassed = true;
		OnStateChanged(oldStatus, true);
	}

	/// <summary>
	/// Moves the state on at once when its time has passed, e.g. after the game slept past it.
	/// </summary>
	public void RefreshStatus()
	{
		if (IsTicking && ExpiresDate <= TimeProvider.Instance.GetTime())
			Use<ISharedController>().OnAction(CommandName, CommandParams);
	}

	public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
	{
		// The whole tournament (two parts) is parsed by the player model.
		if (splitPropertyName.Length < 3)
			return;
		Status oldStatus = Model.Status;
		string part = splitPropertyName[2];
		if (splitPropertyName.Length == 3)
		{
			if (part == "model")
				Model.Parse(propertyValue);
			else if (part == "config")
				Config.Parse(propertyValue);
		}
		else if (part == "model")
		{
			if (splitPropertyName.Length == 4)
				Model.SetField(splitPropertyName[3], propertyValue);
			else if (splitPropertyName.Length == 5 && splitPropertyName[3] == "enemies")
				Model.SetEnemy(splitPropertyName[4], propertyValue);
		}
		else if (part == "config" && splitPropertyName.Length == 4)
		{
			Config.SetField(splitPropertyName[3], propertyValue);
		}
		OnStateChanged(oldStatus, part == "config");
	}

	/// <summary>
	/// A new state or new dates move the tick.
	/// </summary>
	private void OnStateChanged(Status oldStatus, bool datesChanged)
	{
		if (oldStatus == Model.Status && !datesChanged)
			return;
		Action<ITickable> handler = IsTicking ? OnTickableStateStarted : OnTimeChanged;
		if (handler != null)
			handler(this);
	}

	#region ITickable

	public string CommandName
	{
		get { return "TickParameterCommand"; }
	}

	public Dictionary<string, object> CommandParams
	{
		get { return new Dictionary<string, object> { { "parameter_name", TOURNAMENT_PARAMETER } }; }
	}

	/// <summary>
	/// When the current state ends: the start while waiting, the end of the fighting while active,
	/// the end of the recalculation after it.
	/// </summary>
	public long ExpiresDate
	{
		get
		{
			switch (Model.Status)
			{
				case Status.WAITING:
					return (long)Config.TournamentStartDateMS;
				case Status.ACTIVE:
					return (long)Config.EndDateMS;
				case Status.RECALCULATING:
					return (long)(Config.EndDateMS + Config.RewardsRecalcDurationMS);
				default:
					return 0;
			}
		}
	}

	public bool IsTicking
	{
		get { return Model.Status == Status.WAITING || Model.Status == Status.ACTIVE || Model.Status == Status.RECALCULATING; }
	}

	public bool IsBatchRequiredOnTick
	{
		get { return false; }
	}

	#endregion
}

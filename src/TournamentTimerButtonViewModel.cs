/*
 * Timer button for the player's tournament. Each getter first checks that the player model and its
 * tournament exist, returning empty text, false or 0 otherwise. Status picks the text: a countdown
 * to the main expiry while active, a reward label once rewards are awarded, and a finished label
 * while recalculating or completed. The button shows in the active, recalculating or awarded
 * states, outside the tutorial.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class TournamentTimerButtonViewModel : TimerButtonViewModel
{
	private bool TournamentExist()
	{
		return Use<IDataCenter>().PlayerModel != null && Use<IDataCenter>().PlayerModel.Tournament != null;
	}

	public TournamentTimerButtonViewModel(IServiceContainer container, IViewModelFactory factory)
		: base(container, factory)
	{ }

	public override string IconKey
	{
		get { return "icon_tournament"; }
	}

	public override string Title
	{
		get { 
		
			if (!TournamentExist())
				return string.Empty;

			return Locale.Get("dlf_dialog_tournament_caption"); 
		}
	}

	public override string TimeLeft
	{
		get
		{
			if (!TournamentExist())
				return string.Empty;

			switch(Locator.Player.Tournament.Model.Status )
			{
				
			  case DLFTournament.Status.ACTIVE:
				var expireDateDif = Use<IDataCenter>().PlayerModel.Tournament.MainTimeExpiresDate - TimeProvider.Instance.GetTime();
				return expireDateDif.StringifyTime(ToolHelper.SHORT_TIME_SCHEMA, 2);

			  case DLFTournament.Status.REWARDS_AWARDED:
				return Locale.Get("dlf_reward_label");
			
			  case DLFTournament.Status.RECALCULATING:
			  case DLFTournament.Status.COMPLETED:
				return Locale.Get("dlf_tournament_finished_button_label");
			 
			  default:
				return string.Empty;
			}
		}
	}

	public override bool IsVisible
	{
		get
		{
			if (!TournamentExist())
				return false;

			if (Use<IDataCenter>().TutorialModel.InTutrotial)
			{
				return false;
			}
			
			var currentStatus = Use<IDataCenter>().PlayerModel.Tournament.Model.Status;

			return currentStatus == DLFTournament.Status.ACTIVE
			    || currentStatus == DLFTournament.Status.RECALCULATING
			    || currentStatus == DLFTournament.Status.REWARDS_AWARDED;
		}
	}

	public override int TournamentRewardCounts 
	{
		get
		{
			if (!TournamentExist())
				return 0;

			var currentStatus = Use<IDataCenter>().PlayerModel.Tournament.Model.Status;
			// 1 only in the awarded state; the base class always returns 0.
			return currentStatus == DLFTournament.Status.REWARDS_AWARDED ? 1 : 0;
		}
	}

	public override void Invalidate()
	{
		base.Invalidate();
		// The base notifications leave out the reward count, so it is raised here after them.
		PropertyChanged(() => TournamentRewardCounts);
	}

	/// <summary>
	/// Tournament and the members that use it skip the existence check, so TournamentExist must
	/// hold when they are read.
	/// </summary>
	private DLFTournamentModel Tournament
	{
		get { return Use<IDataCenter>().PlayerModel.Tournament.Model; }
	}

	public DLFTournament.Status TournamentStatus
	{
		get  { return Tournament.Status; }
	}

	public bool HasDelayedRewards
	{
		get { return Tournament.hasDelayedRewards; }
	}

	public List<int> DelayedRewardsId
	{
		get { return Tournament.DelayedRewards.ConvertAll(t => t.Id).ToList(); }
	}
}

/*
 * View model for the leaderboard dialog; it starts guild top refreshes through IGuildService and
 * builds the child guild list view model.
 */
using System.Collections.Generic;
using System.Linq;
using Guilds.Models;
using Guilds.Models.Services;

namespace DorraLin.GarsaTia.Top
{
	public class TopViewModel : ViewModelBase
	{
		public TopViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
		{
		}

		internal void RefreshGuilds()
		{
			this.Use<IGuildService>().GetGuildsTop();
		}

		internal GuildsListViewModel CreateGuildsListViewmodel()
		{
			GuildsListViewModel guildsListViewModel = CreateChildViewModel<GuildsListViewModel>();
			guildsListViewModel.InTop = true;
			guildsListViewModel.Parents.Add(this);
			// The source is a delegate, so the global top is read again from IDataCenter on each
			// call; readiness is judged by IsGlobalTopReady.
			guildsListViewModel.SetGuildsSource<GuildModel>(() => this.Use<IDataCenter>().Guild.GuildsGlobalTop.Select((KeyValuePair<string, GuildInfo> p) => p.Value).Cast<IGuildInfo>(), this.Use<IDataCenter>().Guild, (GuildModel g) => g.IsGlobalTopReady);
			return guildsListViewModel;
		}
	}
}

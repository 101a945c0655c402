/*
 * A guild record that is delay-loadable and notifying, with settable descriptive and counter
 * properties, and read-only member and friend id lists, member count and fullness flag.
 */
using System.Collections.Generic;

using Guilds.Parsing;

namespace Guilds.Models 
{
	public interface IGuildInfo : IDelayedLoadable, INotifyingEntity 
	{
		SId<Guild>			GuildId				{ get; set; }
		GuildStatus			GuildStatus			{ get; set; }
		int					Level				{ get; set; }
		string				Name				{ get; set; }
		string				Description			{ get; set; }
		Emblem				Emblem				{ get; set; }
		GuildType			GuildType			{ get; set; }
		int					MinimumEntryLevel	{ get; set; }
		int					MembersCount		{ get;  }
		int					TokensCount			{ get; set; }
		int					HelpsCount			{ get; set; }
		List<UserId>		Members				{ get; }
		bool				IsFull				{ get; }
		List<UserId>		Friends				{ get; }
  	}
}

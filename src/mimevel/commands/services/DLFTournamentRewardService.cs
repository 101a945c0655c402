/*
 * Grants the rating-points reward that matches a finished tournament rank and records that rank in
 * the player's tournament model. use_result throws unless player.tournament and its model and
 * config exist in storage. Among the config rewards of type RATING_POINTS whose required_count is
 * at least the rank, it sorts ascending with DLFTournamentRewardService_use_result_40__Fun and
 * picks the first, which is the smallest qualifying threshold. That reward is fetched again by id
 * through getTournamentRewardById, tagged with the tournament id and place, and appended to the
 * model's delayedRewards. Rank and has_rank_reward are written only when the result belongs to the
 * tournament currently in config.
 */
using System;
using haxe.lang;
using mimevel.modules;

namespace mimevel.commands.services
{
	public class DLFTournamentRewardService : HxObject
	{
		#region GENERATED_CODE
		
		public DLFTournamentRewardService(haxe.lang.EmptyObject empty)
		{
		}
		
		public DLFTournamentRewardService()
		{
			global::mimevel.commands.services.DLFTournamentRewardService.__hx_ctor_mimevel_commands_services_DLFTournamentRewardService(this);
		}
		
		/// <summary>
		/// Constructor body; this type keeps no instance state.
		/// </summary>
		public static void __hx_ctor_mimevel_commands_services_DLFTournamentRewardService(global::mimevel.commands.services.DLFTournamentRewardService __hx_this)
		{
		}

		
		public virtual   void use_result(object service_args, object client_params, double time)
		{
			// rank is required, and a missing tournament_id reads as 0.
			int rank = ((int) (haxe.lang.Runtime.getField_f(service_args, "rank", 1269058988, true)) );
			int tournamentId = ( haxe.root.Reflect.hasField(service_args, "tournament_id") ? ((int) (haxe.lang.Runtime.getField_f(service_args, "tournament_id", 765078449, true)) ) : ((int) (0) ) );
			if ( ! (haxe.root.globals.context.storage.has_property("player.tournament")) ){
				throw haxe.lang.HaxeException.wrap(new haxe.root.Error("Tournament doesn't exist", null));
			}
			
			if ( ! (haxe.root.globals.context.storage.has_property("player.tournament.model")) ){
				throw haxe.lang.HaxeException.wrap(new haxe.root.Error("Tournament.model doesn't exist", null));
			}
			
			if ( ! (haxe.root.globals.context.storage.has_property("player.tournament.config")) ){
				throw haxe.lang.HaxeException.wrap(new haxe.root.Error("Tournament.config doesn't exist", null));
			}
			
			// Compared with tournamentId at the end to tell whether this result is for the current
			// tournament.
			double currentTournamentId = haxe.lang.Runtime.toDouble(haxe.root.globals.context.storage.getProperty("player.tournament.config.tournament_id", true));
			object tournamentModel = haxe.root.globals.context.storage.getProperty("player.tournament.model", true);
			global::haxe.root.Array<object> tournamentRewards = ((global::haxe.root.Array<object>) (((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (haxe.root.globals.context.storage.getProperty("player.tournament.config.rewards", true)) ))) )) );
			global::haxe.root.Array<object> matchingRewards = new global::haxe.root.Array<object>(new object[]{});
			{
				int rewardIndex = 0;
				while (( rewardIndex < tournamentRewards.length )){
					object reward = ((object) (tournamentRewards[rewardIndex]) );
					 ++ rewardIndex;
					// The test is required_count >= rank, so a better (lower) rank qualifies for
					// more rewards. For example, thresholds 1, 3 and 10 with rank 2 match 3 and
					// 10.
					if (( string.Equals(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(reward, "type", 1292432058, true)), "RATING_POINTS") && haxe.lang.Runtime.compare(((object) (((int) (haxe.lang.Runtime.getField_f(reward, "required_count", 82243247, true)) )) ), ((object) (rank) )) >= 0 )){
						matchingRewards.push(((object) (reward) ));
					}
					
				}
				
			}
			
			// With no matching reward, nothing is queued, but the rank handling at the end still
			// runs.
			if (( matchingRewards.length > 0 )){
				global::haxe.root.Array<object> delayedRewards = new global::haxe.root.Array<object>(new object[]{});
				// Starts from the model's existing list when that field is present and not null;
				// otherwise it starts from an empty list.
				if ((  ( haxe.root.Reflect.hasField(tournamentModel, "delayedRewards") && (global::haxe.root.Array<object>) global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (haxe.lang.Runtime.getField(tournamentModel, "delayedRewards", 249802658, true)) )) != null  ) )){
					delayedRewards = ((global::haxe.root.Array<object>) (((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (haxe.lang.Runtime.getField(tournamentModel, "delayedRewards", 249802658, true)) ))) )) );
				}
				
				global::haxe.root.Array<object> rewardsToSort = matchingRewards;
				// Sorts in place, ascending by required_count; rewardsToSort is the same array as
				// matchingRewards. In the example above, the reward with threshold 3 comes first
				// and is chosen.
				rewardsToSort.sort(((haxe.lang.Function) (new global::mimevel.commands.services.DLFTournamentRewardService_use_result_40__Fun()) ));
				// Looks the reward up in the full config list by the first entry's id. The first
				// config reward with that id is the one returned.
				object selectedReward = ((object) (this.getTournamentRewardById(((int) (haxe.lang.Runtime.getField_f(matchingRewards[0], "id", 23515, true)) ), tournamentRewards)) );
				haxe.lang.Runtime.setField(selectedReward, "tournament_id", 765078449, ((object) (tournamentId) ));
				haxe.lang.Runtime.setField(selectedReward, "tournament_place", 1026764465, ((object) (rank) ));
				delayedRewards.push(((object) (selectedReward) ));
				// Writes the extended list back onto the model object, then to storage.
				global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (haxe.lang.Runtime.setField(tournamentModel, "delayedRewards", 249802658, ((object) (delayedRewards) ))) ));
				haxe.root.globals.context.storage.set_property("player.tournament.model.delayedRewards", ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (haxe.lang.Runtime.getField(tournamentModel, "delayedRewards", 249802658, true)) ))) ));
			}
			
			// The int id is compared with the double read from config. A result for another
			// tournament still queues its reward but leaves rank and has_rank_reward unchanged.
			if (( tournamentId == currentTournamentId )){
				haxe.root.globals.context.storage.set_property("player.tournament.model.rank", ((object) (rank) ));
				// Once this flag is set, DLFTournamentService no longer overwrites model.rank with
				// the live rank.
				haxe.root.globals.context.storage.set_property("player.tournament.model.has_rank_reward", ((object) (true) ));
			}
			
		}
		
		
		/// <summary>
		/// Linear scan that returns the first reward whose id equals rewardId. It throws an Error
		/// when nothing matches, including for an empty list.
		/// </summary>
		public virtual   object getTournamentRewardById(int rewardId, global::haxe.root.Array<object> rewards)
		{
			{
				int index = 0;
				while (( index < rewards.length )){
					object reward = ((object) (rewards[index]) );
					 ++ index;
					if (( ((int) (haxe.lang.Runtime.getField_f(reward, "id", 23515, true)) ) == rewardId )){
						return reward;
					}
					
				}
				
			}
			
			throw haxe.lang.HaxeException.wrap(new haxe.root.Error("Unknown tournament reward requested to be applied.", null));
		}
		
		
		/// <summary>
		/// Exposes getTournamentRewardById and use_result as closures by field hash; other fields
		/// go to the base class.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash){
				case 548020128:
				{
					return new haxe.lang.Closure(this, "getTournamentRewardById", 548020128);
				}
				
				
				case 744322325:
				{
					return new haxe.lang.Closure(this, "use_result", 744322325);
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// getTournamentRewardById returns its reward, and use_result returns null; dynargs are
		/// converted to each method's parameter types.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, haxe.root.Array dynargs)
		{
			switch (hash){
				case 548020128:
				{
					return this.getTournamentRewardById(((int) (haxe.lang.Runtime.toInt(dynargs[0])) ), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[1]) ))) ));
				}
				
				
				case 744322325:
				{
					this.use_result(((object) (dynargs[0]) ), ((object) (dynargs[1]) ), ((double) (haxe.lang.Runtime.toDouble(dynargs[2])) ));
					break;
				}
				
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			
			return null;
		}
		
		#endregion
	}
}

/*
 * Applies a tournament enemy list from the service to the player's tournament model in storage.
 * Like the reward service, use_result throws unless player.tournament and its model and config
 * exist. Each entry of service_args.users becomes an enemy record keyed by the user's filter
 * string. The records are then written one by one under player.tournament.model.enemies while the
 * tournament is ACTIVE or WAITING; in any other state the stored enemies are cleared. A stored
 * enemy that is the opponent of a tournament battle whose points are not yet awarded is left
 * untouched. The model rank follows service_args unless a rank reward has been recorded, and the
 * time stamps are updated last.
 */
using System;
using haxe.lang;
using mimevel.modules;

namespace mimevel.commands.services
{
	public class DLFTournamentService : HxObject
	{
		#region GENERATED_CODE
		
		public DLFTournamentService(haxe.lang.EmptyObject empty)
		{
		}
		
		public DLFTournamentService()
		{
			global::mimevel.commands.services.DLFTournamentService.__hx_ctor_mimevel_commands_services_DLFTournamentService(this);
		}
		
		/// <summary>
		/// Constructor body; this type keeps no instance state.
		/// </summary>
		public static void __hx_ctor_mimevel_commands_services_DLFTournamentService(global::mimevel.commands.services.DLFTournamentService __hx_this)
		{
		}

		
		public virtual   void use_result(object service_args, object client_params, double time)
		{
			if ( ! (haxe.root.globals.context.storage.has_property("player.tournament")) ){
				throw haxe.lang.HaxeException.wrap(new haxe.root.Error("Tournament doesn't exist", null));
			}
			
			if ( ! (haxe.root.globals.context.storage.has_property("player.tournament.model")) ){
				throw haxe.lang.HaxeException.wrap(new haxe.root.Error("Tournament.model doesn't exist", null));
			}
			
			if ( ! (haxe.root.globals.context.storage.has_property("player.tournament.config")) ){
				throw haxe.lang.HaxeException.wrap(new haxe.root.Error("Tournament.config doesn't exist", null));
			}
			
			object service_enemies = haxe.lang.Runtime.getField(service_args, "users", 707948488, true);
			object new_enemies = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			// Users are walked in orderedKeys order.
			global::haxe.root.Array<object> user_ids = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(service_enemies);
			{
				int user_index = 0;
				while (( user_index < user_ids.length )){
					string user_id = haxe.lang.Runtime.toString(user_ids[user_index]);
					 ++ user_index;
					{
						object user = haxe.root.Reflect.field(service_enemies, user_id);
						// Records are keyed by the filter string, not by the users key. If two
						// users share a filter, only the later one is kept.
						string id = haxe.root.Std.@string(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(user, "filter", 87367608, true)));
						object newEnemy = null;
						int level = ((int) (haxe.lang.Runtime.getField_f(user, "level", 1919096196, true)) );
						int battle_points = ((int) (haxe.lang.Runtime.getField_f(user, "battle_points", 405009802, true)) );
						int team_power = ((int) (haxe.lang.Runtime.getField_f(user, "team_power", 2118066083, true)) );
						global::haxe.root.Array<object> next_enemy_team = ((global::haxe.root.Array<object>) (((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (haxe.lang.Runtime.getField(user, "team", 1291434141, true)) ))) )) );
						string filter = haxe.root.Std.@string(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(user, "filter", 87367608, true)));
						// The record keeps the users key as its id, along with the filter, the
						// team array, level, team power and battle points, and two numeric fields
						// set to 1. The skip check below compares this stored id.
						newEnemy = new global::haxe.lang.DynamicObject(new int[]{((int) (23515) ), ((int) (87367608) ), ((int) (1224700491) ), ((int) (1901682432) )}, new object[]{((string) (user_id) ), ((object) (filter) ), ((string) (string.Empty) ), ((global::haxe.root.Array<object>) (next_enemy_team) )}, new int[]{((int) (100394802) ), ((int) (1269058988) ), ((int) (1806894459) ), ((int) (1919096196) ), ((int) (2118066083) )}, new double[]{((double) (1) ), ((double) (1) ), ((double) (battle_points) ), ((double) (level) ), ((double) (team_power) )});
						haxe.root.Reflect.setField(new_enemies, id, ((object) (newEnemy) ));
					}
					
				}
				
			}
			
			object tournamentModel = haxe.root.globals.context.storage.getProperty("player.tournament.model", true);
			haxe.root.globals.context.storage.getProperty("player.tournament.config", true);
			// After DLFTournamentRewardService has set has_rank_reward, the rank it stored is not
			// replaced here.
			if ( ! (haxe.lang.Runtime.toBool(haxe.root.globals.context.storage.getProperty("player.tournament.model.has_rank_reward", true))) ){
				haxe.root.globals.context.storage.set_property("player.tournament.model.rank", ((object) (((int) (haxe.lang.Runtime.getField_f(service_args, "rank", 1269058988, true)) )) ));
			}
			
			string battle_tournament_enemy_id = null;
			// Only a tournament battle still waiting for its points yields an opponent id;
			// otherwise the id stays null.
			if ( ( haxe.root.globals.context.storage.has_property("player.battles.battleTournament") && ! (haxe.root.globals.context.storage.has_property("player.battles.battleTournament.tournament_points_awarded")) ) ){
				battle_tournament_enemy_id = global::mimevel.modules.DLFBattles.extractPlayerIdFromBattleDragonId(((string) (haxe.lang.Runtime.toString(haxe.root.globals.context.storage.getProperty("player.battles.battleTournament.cur_enemy_dragon_id", true)))) );
			}
			
			// In any state other than ACTIVE or WAITING, all stored enemies are replaced with an
			// empty object.
			if ( (  ! (string.Equals(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(tournamentModel, "tournament_state", 2091954171, true)), "ACTIVE")) && ! (string.Equals(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(tournamentModel, "tournament_state", 2091954171, true)), "WAITING")) )){
				haxe.root.globals.context.storage.set_property("player.tournament.model.enemies", new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
			}
			else {
				{
					int enemy_index = 0;
					global::haxe.root.Array<object> new_enemies_ids = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(new_enemies);
					while (( enemy_index < new_enemies_ids.length )){
						string enemy_id = haxe.lang.Runtime.toString(new_enemies_ids[enemy_index]);
						 ++ enemy_index;
						{
							object enemy = haxe.root.Reflect.field(new_enemies, enemy_id);
							// Skips a slot whose stored id is the current battle opponent, so the
							// fight in progress keeps its enemy record.
							if ( (  haxe.root.globals.context.storage.has_property(haxe.lang.Runtime.concat("player.tournament.model.enemies.", enemy_id)) && string.Equals(haxe.lang.Runtime.toString(haxe.root.globals.context.storage.getProperty(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("player.tournament.model.enemies.", enemy_id), ".id"), true)), battle_tournament_enemy_id) )){
								continue;
							}
							
							// Only keys present in the new set are overwritten. Stored enemies
							// under other keys are not removed.
							haxe.root.globals.context.storage.set_property(haxe.lang.Runtime.concat("player.tournament.model.enemies.", enemy_id), ((object) (enemy) ));
						}
						
					}
					
				}
				
			}
			
			// last_enemies_update_time changes only when at least one user was sent, even if the
			// stored enemies were just cleared.
			if ( ( global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(new_enemies).length > 0 )){
				haxe.root.globals.context.storage.set_property("player.tournament.model.last_enemies_update_time", ((object) (time) ));
			}
			
			// time_stamp is written on every call that passes the existence checks.
			haxe.root.globals.context.storage.set_property("player.tournament.model.time_stamp", ((object) (time) ));
		}
		
		
		/// <summary>
		/// Returns use_result as a closure by its field hash; other fields go to the base class.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash){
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
		/// dynargs[0] is service_args, [1] is client_params and [2] is time, converted to double;
		/// this path returns null.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, haxe.root.Array dynargs)
		{
			switch (hash){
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

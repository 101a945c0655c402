/*
 * Rebuilds the player's league roster in storage from a service result. It keeps former enemies
 * whose status is 2, fills the free slots up to seven from service_args, and records the league
 * timing fields. On the first call for a player it seeds player.league with the player's own
 * social id, level, stage 1 and no enemies. convertArrayToDynamicMap turns each new enemy's team
 * array into an index-keyed dragons object. If service_args has too few entries for the free
 * slots, an error event is logged and nothing beyond that first-use seed is written. __hx_getField
 * and __hx_invokeField let Haxe runtime callers reach use_result by name.
 */
using System;
using haxe.lang;
using mimevel.modules;

namespace mimevel.commands.services
{
	public class DLFLeagueService : HxObject
	{
		#region GENERATED_CODE
		
		/// <summary>
		/// Creates an instance without running the constructor body, which is empty here in any
		/// case.
		/// </summary>
		public DLFLeagueService(haxe.lang.EmptyObject empty)
		{
		}
		
		public DLFLeagueService()
		{
			global::mimevel.commands.services.DLFLeagueService.__hx_ctor_mimevel_commands_services_DLFLeagueService(this);
		}
		
		/// <summary>
		/// Constructor body; this type keeps no instance state.
		/// </summary>
		public static void __hx_ctor_mimevel_commands_services_DLFLeagueService(global::mimevel.commands.services.DLFLeagueService __hx_this)
		{
		}

		/// <summary>
		/// Copies an array into a dynamic object keyed by each index's string form. For example,
		/// [a, b] gives {"0": a, "1": b}, and an empty array gives an empty object.
		/// </summary>
		public static    object convertArrayToDynamicMap<T>(global::haxe.root.Array<T> a)
		{
			object map = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}) ;
			int i = ((int) (0) );
			int l = ((int) (a.length) );
			while (( i < l )){
				int k = i++;
				{
					global::haxe.root.Reflect.setField(map, global::haxe.root.Std.@string(k), ((object) (a[((int) (k) )]) ));
				}
			}
			
			return map;
		}

		
		public virtual   void use_result(object service_args, object client_params, double time)
		{
			// League length in hours, read from game definitions and turned into expires_date
			// below.
			global::haxe.lang.Null<int> league_duration = global::haxe.lang.Null<object>.ofDynamic<int>(haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dlf", "dlf_common", "league_duration_in_hours"})));
			// Read before any writes, so the start_time choice at the end still knows whether a
			// league existed when the call began.
			bool had_prev_league = haxe.root.globals.context.storage.has_property("player.league");
			if (( ! (had_prev_league) )){
				// A new league starts its id history with the player's own social id as a string,
				// so that id also counts toward the 39-entry cap.
				haxe.root.globals.context.storage.set_property("player.league.all_enemies_id", new global::haxe.root.Array<object>(new object[]{haxe.lang.Runtime.toString(haxe.root.globals.context.storage.getProperty("player.social_id", true))}));
				// Copies player.level when it is stored; otherwise the level is 0.
				haxe.root.globals.context.storage.set_property("player.league.level", ((object) (( haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0 )) ));
				haxe.root.globals.context.storage.set_property("player.league.stage", ((object) (1) ));
				haxe.root.globals.context.storage.set_property("player.league.enemies", new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
			}
			
			// Rolling history of enemy ids, kept at no more than 39 entries by the shifts below.
			global::haxe.root.Array<object> all_enemies_id = ((global::haxe.root.Array<object>) (((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (haxe.root.globals.context.storage.getProperty("player.league.all_enemies_id", true)) ))) )) );
			// Islands that are free for new enemies. pop takes from the end, so when all seven are
			// free, island_6 is handed out first.
			global::haxe.root.Array<object> available_islands = new global::haxe.root.Array<object>(new object[]{((object) ("island_0") ), ((object) ("island_1") ), ((object) ("island_2") ), ((object) ("island_3") ), ((object) ("island_4") ), ((object) ("island_5") ), ((object) ("island_6") )});
			object former_enemies = haxe.root.globals.context.storage.getProperty("player.league.enemies", true);
			object new_enemies = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			// Ids of kept enemies. They are taken out of all_enemies_id now and appended again at
			// its end, after the new enemies.
			global::haxe.root.Array<object> deleted_enemies_id = new global::haxe.root.Array<object>(new object[]{});
			{
				int former_index = 0;
				global::haxe.root.Array<object> former_enemies_ids = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(former_enemies);
				while (( former_index < former_enemies_ids.length )){
					string former_enemy_id = haxe.lang.Runtime.toString(former_enemies_ids[former_index]);
					 ++ former_index;
					{
						object former_enemy = haxe.root.Reflect.field(former_enemies, former_enemy_id);
						// Only enemies with status 2 survive, and every other former enemy is
						// dropped. A kept enemy's island is taken off the free list so that no new
						// enemy gets it.
						if (( ((int) (haxe.lang.Runtime.getField_f(former_enemy, "status", 100394802, true)) ) == 2 )){
							available_islands.remove(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(former_enemy, "island_id", 583992901, true)));
							// remove returns false when the id is not in the history, so only ids
							// that were actually taken out are re-appended later.
							if (all_enemies_id.remove(former_enemy_id)){
								deleted_enemies_id.push(((string) (former_enemy_id) ));
							}
							
							haxe.root.Reflect.setField(new_enemies, former_enemy_id, former_enemy);
						}
						
					}
					
				}
				
			}
			
			int enemies_to_add_count = 0;
			int real_enemies_count = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(new_enemies).length;
			// The roster has seven slots. For example, 3 kept enemies are kept and 4 are added.
			// With 7 or more kept, the roster starts over with no enemies, all seven islands and 7
			// new enemies.
			if (( real_enemies_count < 7 )){
				former_enemies = new_enemies;
				enemies_to_add_count = ( 7 - real_enemies_count );
			}
			else {
				former_enemies = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				available_islands = new global::haxe.root.Array<object>(new object[]{((object) ("island_0") ), ((object) ("island_1") ), ((object) ("island_2") ), ((object) ("island_3") ), ((object) ("island_4") ), ((object) ("island_5") ), ((object) ("island_6") )});
				enemies_to_add_count = 7;
			}
			
			// Candidates come in orderedKeys order. Only the first enemies_to_add_count are used,
			// and the rest are ignored.
			global::haxe.root.Array<object> new_enemies_ids = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(service_args);
			// There must be at least as many candidates as free slots. Otherwise none of the
			// writes below run and the error branch logs instead.
			if (( new_enemies_ids.length >= enemies_to_add_count )){
				// Hours are converted to milliseconds: with 24 hours, expires_date is time +
				// 86,400,000.
				haxe.root.globals.context.storage.set_property("player.league.expires_date", ((object) (( time + ( league_duration.@value * 3600000 ) )) ));
				haxe.root.globals.context.storage.set_property("player.league.status", ((object) (1) ));
				{
					int added_count = 0;
					while (( added_count < enemies_to_add_count )){
						 ++ added_count;
						{
							// added_count has already been incremented, so the -1 indexes from 0.
							string enemy_id = haxe.lang.Runtime.toString(new_enemies_ids[( added_count - 1 )]);
							object enemy = global::haxe.root.CopyObject.copyObject<object>(haxe.root.Reflect.field(service_args, enemy_id));
							// Each new enemy starts with status 1. Its team array becomes an
							// index-keyed dragons object, and the team field is removed.
							haxe.lang.Runtime.setField_f(enemy, "status", 100394802, ((double) (1) ));
							haxe.lang.Runtime.setField(enemy, "dragons", 1901682432, convertArrayToDynamicMap<object>(((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (haxe.lang.Runtime.getField(enemy, "team", 1291434141, true)) ))) )));
							haxe.root.Reflect.deleteField(enemy, "team");
							// Takes the last free island.
							haxe.lang.Runtime.setField(enemy, "island_id", 583992901, haxe.lang.Runtime.toString(available_islands.pop().toDynamic()));
							haxe.root.Reflect.setField(former_enemies, enemy_id, enemy);
							// When the list already holds 39 ids, the oldest is dropped before the
							// push, so the list never grows past 39 here.
							if (( all_enemies_id.length >= 39 )){
								all_enemies_id.shift();
							}
							
							all_enemies_id.push(((string) (enemy_id) ));
						}
						
					}
					
				}
				
				{
					// Kept enemies' ids go to the end of the history after the new ones, under the
					// same 39 cap.
					int deleted_index = 0;
					while (( deleted_index < deleted_enemies_id.length )){
						string deleted_id = haxe.lang.Runtime.toString(deleted_enemies_id[deleted_index]);
						 ++ deleted_index;
						if (( all_enemies_id.length >= 39 )){
							all_enemies_id.shift();
						}
						
						all_enemies_id.push(((string) (deleted_id) ));
					}
					
				}
				
				// start_time is set for a brand-new league, or when the current league reports
				// itself completed. Otherwise the earlier start time stays.
				if (( ! (had_prev_league) )){
					haxe.root.globals.context.storage.set_property("player.league.start_time", ((object) (time) ));
				}
				else {
					if ( haxe.root.globals.context.player.league.is_league_completed()){
						haxe.root.globals.context.storage.set_property("player.league.start_time", ((object) (time) ));
					}
					
				}
				
				// former_enemies now holds either the kept plus the new enemies, or only the new
				// ones.
				haxe.root.globals.context.storage.set_property("player.league.enemies", former_enemies);
				haxe.root.globals.context.storage.set_property("player.league.all_enemies_id", all_enemies_id);
				haxe.root.globals.context.storage.set_property("player.league.time_stamp", ((object) (time) ));
			}
			else {
				// Logged with code 0 and a league error reason; the stored roster is left
				// unchanged.
				haxe.root.globals.context.tracker.simpleLogEvent(0, global::mimevel.modules._Reason.Reason_Impl_.createError("league", "league team is not full"));
			}
			
		}
		
		
		/// <summary>
		/// Returns use_result as a closure when its field hash is asked for; any other field is
		/// passed to the base class.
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
		/// dynargs[0] is service_args, [1] is client_params and [2] is time, converted to double.
		/// use_result returns nothing, so this path returns null.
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

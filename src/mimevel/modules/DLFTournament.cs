/*
 * Keeps the player's tournament record in shared storage in step with the global tournament, steps
 * it through INACTIVE, WAITING, ACTIVE, RECALCULATING, REWARDS_AWARDED and COMPLETED, and computes
 * battle scores, win streaks, rewards and team power. The class has no fields: every method reads
 * and writes storage paths under player.tournament, globals.tournament and map.dragons through the
 * global context. synchronizeTournamentWithGlobals creates or replaces the record and derives the
 * state from config times. tickTournamentState drives timed transitions and, once recalculation
 * ends, assigns rewards before REWARDS_AWARDED or completion. __hx_getField and __hx_invokeField
 * expose each method for dynamic calls.
 */
using System;
using haxe.lang;

namespace mimevel.modules
{
	/// <summary>
	/// This module implements the tournaments control,
	/// contains methods for tournament statuses transition,
	/// rewards control and bonusses calculations.
	/// </summary>
	public class DLFTournament : HxObject
	{
		/// <summary>
		/// Constructor taking the runtime's EmptyObject marker. It runs no initialization, not even
		/// the static helper below. Nothing is lost, because the class keeps all of its state in
		/// the global storage.
		/// </summary>
		public DLFTournament(EmptyObject empty) {}
		
		/// <summary>
		/// Normal constructor. It routes through the static helper so every construction path goes
		/// through one place. The helper body is empty, so a new instance carries no state of its
		/// own.
		/// </summary>
		public DLFTournament()
		{ 
			//Constructor
			global::mimevel.modules.DLFTournament.__hx_ctor_mimevel_modules_DLFTournament(this);
		}

		
		public static void __hx_ctor_mimevel_modules_DLFTournament(global::mimevel.modules.DLFTournament __hx_this)
		{	  
		}

		/// <summary>
		/// Runs on client start with the current time, on the same millisecond scale as the
		/// config's *_ms fields. It does the same work as updateTournamentState, so either may run
		/// repeatedly without harm to the state logic.
		/// </summary>
		public virtual void clientInited (double time)
		{
			this.synchronizeTournamentWithGlobals(time);
		}

		/// <summary>
		/// Periodic entry point. Each call re-runs the full synchronization, so the stored state
		/// always follows the latest global tournament data and the passed time.
		/// </summary>
		public virtual void updateTournamentState (double time)
		{
			this.synchronizeTournamentWithGlobals(time);
		}

		/// <summary>
		/// Chooses the scoring rule from the battle status. Only a status of exactly 3 uses the win
		/// formula, which also looks up the enemy. Every other status gets the random losing range,
		/// which ignores the battle.
		/// </summary>
		public virtual object calculateTournamentBonuses (object battle)
		{
			if (((int) (global::haxe.lang.Runtime.getField_f(battle, "status", 100394802, true)) ) == 3) {
				return this.calculateTournamentBonusesForWin(battle);
			} else {
				return this.calculateTournamentBonusesForLosing();
			}
		}

		/// <summary>
		/// Returns the rage_modificator of the first configured modifier whose battle_turns range
		/// contains the battle's turns_counter.
		/// </summary>
		public virtual int calculateRageBonus (object battle)
		{
			int battle_turn = ((int) (global::haxe.lang.Runtime.getField_f(battle, "turns_counter", 1145401555, true)) );
			int _g1 = 0;
			global::haxe.root.Array<object> _g = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.storage.getProperty("player.tournament.config.battle_rage_modificators", true)) ))) );
			while (_g1 < _g.length) {
				object mod = _g[_g1];
				_g1++;
				// battle_turns is a two-item array [first, last]. A last value of -1 leaves the
				// range open upward.
				int turn_end = ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(mod, "battle_turns", 1409280207, true)) ))) )[1];
				// Modifiers are checked in config order and the first matching range wins, so
				// overlapping ranges resolve to the earlier entry. Example: turn 7 with ranges
				// [1,5] then [6,-1] fails the first (7 > 5) and returns the second entry's
				// modifier.
				if (battle_turn >= ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(mod, "battle_turns", 1409280207, true)) ))) )[0]) {
					if (battle_turn <= turn_end || turn_end == -1) {
						return ((int) (global::haxe.lang.Runtime.getField_f(mod, "rage_modificator", 1319421725, true)) );
					}
				}
			}
			// An empty modifier list, or no range covering the turn, gives a rage bonus of 0.
			return 0;
		}

		/// <summary>
		/// Derives the win-streak percentage bonus from the WIN_STREAK rewards that the current
		/// winning_streak_count has reached.
		/// </summary>
		public virtual int calculateWinStreakBonus ()
		{
			int bonus = 0;
			int streak = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.tournament.model.winning_streak_count", true));
			int _g = 0;
			global::haxe.root.Array<object> _g1 = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.storage.getProperty("player.tournament.config.rewards", true)) ))) );
			while (_g < _g1.length) {
				object r = _g1[_g];
				_g++;
				if (!global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(r, "type", 1292432058, true)), "WIN_STREAK")) {
					continue;
				}
				// Each qualifying entry overwrites bonus, so the result is the last qualifying
				// entry in config order, not necessarily the largest. Example: streak 4 with
				// WIN_STREAK entries needing 3 (bonus 10) then 5 (bonus 20): only the first
				// qualifies, giving 10. Entries without battle_points_bonus never change the
				// result.
				if (( global::haxe.lang.Runtime.compare(((object) (streak) ), ((object) (((int) (global::haxe.lang.Runtime.getField_f(r, "required_count", 82243247, true)) )) )) >= 0 ) && global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(r, "rewards", 733865508, true), "battle_points_bonus")) {
					bonus = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(r, "rewards", 733865508, true), "battle_points_bonus", 2088396522, true));
				}
			}
			return bonus;
		}

		public virtual int calculateRandomBonus ()
		{
			global::haxe.root.Array<int> bonus_range = ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.root.globals.context.storage.getProperty("player.tournament.config.random_score_range", true)) ))) );
			// Picks an integer from random_score_range [min, max]. The +1 widens the span so max
			// itself can come out. With r from get_random and range [5, 10], the result is 5 +
			// (int)(6 * r): r = 0.5 gives 8, and r just under 1 gives 10. The cast truncates
			// toward zero.
			return bonus_range[0] + ((int) (( ( ( bonus_range[1] + 1 ) - bonus_range[0] ) * global::haxe.root.globals.context.random.get_random() )) );
		}

		/// <summary>
		/// Finds the tournament participant the battle is fought against.
		/// DLFBattles.extractPlayerIdFromBattleDragonId turns the battle's cur_enemy_dragon_id into
		/// a player id, and that id is compared with each participant's id field.
		/// </summary>
		public virtual object getTournamentEnemy (object battle)
		{
			object all_participants = global::haxe.root.globals.context.storage.getProperty("player.tournament.model.enemies", true);
			string enemy_serv_id = DLFBattles.extractPlayerIdFromBattleDragonId(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(battle, "cur_enemy_dragon_id", 1321487825, true)));
			int _g = 0;
			// Participants are visited in orderedKeys order, and the first one whose id matches is
			// returned.
			global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(all_participants);
			while (_g < _g1.length) {
				string _id = global::haxe.lang.Runtime.toString(_g1[_g]);
				_g++;
				object participant = global::haxe.root.Reflect.field(all_participants, _id);
				if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(participant, "id", 23515, true)), enemy_serv_id)) {
					return participant;
				}
			}
			// Reaching this line means no participant matched. The thrown error carries the
			// searched id in its message.
			throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("В турнире не найден оппонент ", enemy_serv_id), ((string) (null) )));
		}

		/// <summary>
		/// Combines rage, win-streak and random bonuses with the power balance of both teams into
		/// the points for a won battle. getTournamentEnemy throws if the enemy is not in the model,
		/// so a win always needs a known opponent.
		/// </summary>
		public virtual object calculateTournamentBonusesForWin (object battle)
		{
			int rage_bonus = this.calculateRageBonus(battle);
			int winstreak_bonus = this.calculateWinStreakBonus();
			int bonus_from_points = this.calculateRandomBonus();
			int player_team_power = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.dragons_team_power", true));
			int enemies_team_power = ((int) (global::haxe.lang.Runtime.getField_f(this.getTournamentEnemy(battle), "team_power", 2118066083, true)) );
			// Points = (100 + rage + random) * (1 + streak% / 100) * (1 + (E - P) / (E + P)). The
			// last factor lies between 0 and 2 for positive powers, so beating a stronger team
			// pays more. Example: rage 10, random 20, streak 25, E 1200, P 800 gives 130 * 1.25 *
			// 1.2 = 195. The cast truncates the result.
			int end_points = ((int) (( ( 100 + rage_bonus + bonus_from_points ) * ( 1.0 + ( winstreak_bonus / 100.0 ) ) * ( 1.0 + ( ((double) (enemies_team_power - player_team_power) ) / ((double) (enemies_team_power + player_team_power) ) ) ) )) );
			// The result is a dynamic object with no object fields and three numeric fields. Their
			// values, in order, are end_points, winstreak_bonus and rage_bonus.
			return new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{798793865, 1143160353, 1550091293}, new double[]{((double) end_points), ((double) winstreak_bonus), ((double) rage_bonus)});
		}

		public virtual object calculateTournamentBonusesForLosing ()
		{
			global::haxe.root.Array<int> punish_range = ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.root.globals.context.storage.getProperty("player.tournament.config.losing_score_range", true)) ))) );
			// Losing points are r * (max - min) + min from losing_score_range, truncated toward
			// zero. Unlike calculateRandomBonus there is no +1, so max is reached only if r equals
			// 1. Example: range [10, 30] with r = 0.5 gives 20.
			int end_points = ((int) (( ( global::haxe.root.globals.context.random.get_random() * ( punish_range[1] - punish_range[0] ) ) + punish_range[0] )) );
			// Uses the same three numeric slots as the win result. The two bonus slots are zero,
			// so callers can read both results the same way.
			return new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{798793865, 1143160353, 1550091293}, new double[]{((double) end_points), ((double) 0), ((double) 0)});
		}

		/// <summary>
		/// Returns the stored tournament config. setTournamentRewards and setRatingReward read
		/// reward definitions from it.
		/// </summary>
		public object getConfig ()
		{
			return global::haxe.root.globals.context.storage.getProperty("player.tournament.config", true);
		}

		/// <summary>
		/// Returns the stored tournament model. The reward methods edit its arrays and then also
		/// write them back by explicit storage paths.
		/// </summary>
		public object getModel ()
		{
			return global::haxe.root.globals.context.storage.getProperty("player.tournament.model", true);
		}

		/// <summary>
		/// Sets the status of the participant whose id field equals enemyId, writing through the
		/// storage path.
		/// </summary>
		public virtual void set_status_to_enemy (string enemyId, int battleEndStatus)
		{
			object all_participants = global::haxe.root.globals.context.storage.getProperty("player.tournament.model.enemies", true);
			int _g = 0;
			global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(all_participants);
			while (_g < _g1.length) {
				string _id = global::haxe.lang.Runtime.toString(_g1[_g]);
				_g++;
				if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.field(all_participants, _id), "id", 23515, true)), enemyId)) {
					// The path uses the participant's map key, which need not equal its id field.
					// Only the first match is written, and an unknown enemyId leaves storage
					// untouched.
					global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("player.tournament.model.enemies.", _id), ".status"), ((object) (battleEndStatus) ));
					break;
				}
			}
		}

		/// <summary>
		/// Builds battle dragon objects for one tournament enemy from its dragons array and its
		/// battle_mods.
		/// </summary>
		public virtual global::haxe.root.Array<object> get_enemy_dragons (string enemyId)
		{
			object tournament_model = global::haxe.root.globals.context.storage.getProperty("player.tournament.model", true);
			object enemy = null;
			int _g = 0;
			global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.lang.Runtime.getField(tournament_model, "enemies", 1393453222, true));
			while (_g < _g1.length) {
				string _id = global::haxe.lang.Runtime.toString(_g1[_g]);
				_g++;
				object participant = global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(tournament_model, "enemies", 1393453222, true), _id);
				if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(participant, "id", 23515, true)), enemyId)) {
					enemy = participant;
					break;
				}
			}
			
			// A missing enemy raises an error here, before any dragons are built.
			if (enemy == null) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Cant find enemy with ID=", enemyId), ((string) (null) )));
			}
			
			// battle_mods defaults to an empty object, so getEnemyBattleDragon always receives a
			// mods object even when the enemy has none.
			object all_mods = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			if (global::haxe.lang.Runtime.getField(enemy, "battle_mods", 438779672, true) != null) {
				all_mods = global::haxe.lang.Runtime.getField(enemy, "battle_mods", 438779672, true);
			}
			
			global::haxe.root.Array<object> result = new global::haxe.root.Array<object>(new object[]{});
			int unit_id = 0;
			int _g2 = 0;
			global::haxe.root.Array<object> _g3 = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(enemy, "dragons", 1901682432, true)) ))) );
			while (_g2 < _g3.length) {
				object dragon = _g3[_g2];
				_g2++;
				// Unit ids are the array positions as strings ("0", "1", ...), so they follow the
				// order of the enemy's dragons array.
				result.push(global::haxe.root.globals.context.map.dragons.getEnemyBattleDragon(dragon, global::haxe.root.Std.@string(((object) (unit_id) )), enemyId, all_mods));
				unit_id++;
			}
			return result;
		}

		/// <summary>
		/// True only when no_wins_participants_update_ms has passed since both
		/// last_victory_time_stamp and last_enemies_update_time. Example: period 3600000, last
		/// victory 1000, last update 2000000, time 3700000: the first test passes (3700000 &gt;=
		/// 3601000) but the second fails (3700000 &lt; 5600000), so the result is false.
		/// </summary>
		public virtual bool hasTimeForEnemiesUpdatePassed (double time)
		{
			if (time >= ( global::haxe.lang.Runtime.getField_f(global::haxe.root.globals.context.storage.getProperty("player.tournament.model", true), "last_victory_time_stamp", 239845671, true) + ((int) (global::haxe.lang.Runtime.getField_f(global::haxe.root.globals.context.storage.getProperty("player.tournament.config", true), "no_wins_participants_update_ms", 2017238439, true)) ) )) {
				return ( time >= ( global::haxe.lang.Runtime.getField_f(global::haxe.root.globals.context.storage.getProperty("player.tournament.model", true), "last_enemies_update_time", 1132063041, true) + ((int) (global::haxe.lang.Runtime.getField_f(global::haxe.root.globals.context.storage.getProperty("player.tournament.config", true), "no_wins_participants_update_ms", 2017238439, true)) ) ) );
			}
			return false;
		}

		/// <summary>
		/// Maps accumulated_victories to a group_index through the teams_power_differences
		/// brackets.
		/// </summary>
		public virtual int calc_group_index ()
		{
			object tournament_model = global::haxe.root.globals.context.storage.getProperty("player.tournament.model", true);
			int group_index = 0;
			int _g = 0;
			global::haxe.root.Array<object> _g1 = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(global::haxe.root.globals.context.storage.getProperty("player.tournament.config", true), "teams_power_differences", 858213075, true)) ))) );
			while (_g < _g1.length) {
				object i = _g1[_g];
				_g++;
				// Both bracket bounds are inclusive and the first matching bracket wins. When no
				// bracket matches, or the list is empty, the group index stays 0.
				if (( global::haxe.lang.Runtime.compare(((object) (((int) (global::haxe.lang.Runtime.getField_f(tournament_model, "accumulated_victories", 1238494067, true)) )) ), ((object) (((int) (global::haxe.lang.Runtime.getField_f(i, "wins_min", 372604650, true)) )) )) >= 0 ) && ( global::haxe.lang.Runtime.compare(((object) (((int) (global::haxe.lang.Runtime.getField_f(tournament_model, "accumulated_victories", 1238494067, true)) )) ), ((object) (((int) (global::haxe.lang.Runtime.getField_f(i, "wins_max", 372602876, true)) )) )) <= 0 )) {
					group_index = ((int) (global::haxe.lang.Runtime.getField_f(i, "group_index", 12652242, true)) );
					break;
				}
			}
			return group_index;
		}

		/// <summary>
		/// Assigns end-of-tournament rewards in two passes. It grants at most one WIN_STREAK
		/// reward, then every BATTLE_POINTS reward reached and not yet collected. Granted ids go to
		/// both a collected list and deferredRewards, and all three arrays are then saved to
		/// storage.
		/// </summary>
		public virtual void setTournamentRewards ()
		{
			object model = this.getModel();
			object config = this.getConfig();
			global::haxe.root.Array<object> reward = null;
			
			global::haxe.root.Array<object> available_rewards = new global::haxe.root.Array<object>(new object[]{});
			int _g = 0;
			global::haxe.root.Array<object> _g1 = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(config, "rewards", 733865508, true)) ))) );
			while (_g < _g1.length) {
				object _g2 = _g1[_g];
				_g++;
				// The candidates are the WIN_STREAK rewards whose required_count is at most the
				// model's winning_streak_count.
				if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(_g2, "type", 1292432058, true)), "WIN_STREAK") ? ( global::haxe.lang.Runtime.compare(((object) (((int) (global::haxe.lang.Runtime.getField_f(_g2, "required_count", 82243247, true)) )) ), ((object) (((int) (global::haxe.lang.Runtime.getField_f(model, "winning_streak_count", 1609853085, true)) )) )) <= 0 ) : false) {
					available_rewards.push(_g2);
				}
			}
			reward = available_rewards;
			// The list sits in a one-slot array so the filter object built below holds the box and
			// reads whatever list is in slot 0. The same slot is reused for the battle-points
			// pass.
			global::haxe.root.Array<object>[] reward_box = new global::haxe.root.Array<object>[]{reward};
			
			if (reward_box[0].length > 0) {
				global::mimevel.modules.DLFTournament_setTournamentRewards_221__Fun sorter;
				if (global::mimevel.modules.DLFTournament_setTournamentRewards_221__Fun.__hx_current != null) {
					sorter = global::mimevel.modules.DLFTournament_setTournamentRewards_221__Fun.__hx_current;
				} else {
					sorter = new global::mimevel.modules.DLFTournament_setTournamentRewards_221__Fun();
					global::mimevel.modules.DLFTournament_setTournamentRewards_221__Fun.__hx_current = sorter;
				}
				reward_box[0].sort(sorter);
				// already_collected is collectedWinStreakRewards passed through a filter that sees
				// the sorted candidate list. collected and deferred are read fresh from the model
				// so the pushes below change those arrays.
				global::haxe.root.Array<int> already_collected = ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(model, "collectedWinStreakRewards", 1627776563, true)) ))) ).filter(new global::mimevel.modules.DLFTournament_setTournamentRewards_227__Fun(reward_box));
				global::haxe.root.Array<int> collected = ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(model, "collectedWinStreakRewards", 1627776563, true)) ))) );
				global::haxe.root.Array<int> deferred = ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(model, "deferredRewards", 1243332805, true)) ))) );
				
				// A streak reward is granted only when the filter leaves nothing. In that case the
				// id of the last candidate after sorting is added to both collected and deferred,
				// so at most one WIN_STREAK reward is granted per call.
				if (already_collected.length == 0) {
					collected.push(((int) (global::haxe.lang.Runtime.getField_f(reward_box[0][reward_box[0].length - 1], "id", 23515, true)) ));
					deferred.push(((int) (global::haxe.lang.Runtime.getField_f(reward_box[0][reward_box[0].length - 1], "id", 23515, true)) ));
				}
				global::haxe.lang.Runtime.setField(model, "collectedWinStreakRewards", 1627776563, ((object) (collected) ));
				global::haxe.lang.Runtime.setField(model, "deferredRewards", 1243332805, ((object) (deferred) ));
			}
			
			global::haxe.root.Array<object> streak_possible_rewards = new global::haxe.root.Array<object>(new object[]{});
			int _g3 = 0;
			global::haxe.root.Array<object> _g4 = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(config, "rewards", 733865508, true)) ))) );
			while (_g3 < _g4.length) {
				object i = _g4[_g3];
				_g3++;
				// The candidates are BATTLE_POINTS rewards whose required_count is at most the
				// model's battle_points, kept in config order.
				if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(i, "type", 1292432058, true)), "BATTLE_POINTS") && ( global::haxe.lang.Runtime.compare(((object) (((int) (global::haxe.lang.Runtime.getField_f(i, "required_count", 82243247, true)) )) ), ((object) (((int) (global::haxe.lang.Runtime.getField_f(model, "battle_points", 405009802, true)) )) )) <= 0 )) {
					streak_possible_rewards.push(i);
				}
			}
			reward_box[0] = streak_possible_rewards;
			
			if (reward_box[0].length > 0) {
				global::haxe.root.Array<int> collected = ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(model, "collectedBattlePointsRewards", 1343050464, true)) ))) );
				global::haxe.root.Array<int> deferred = ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(model, "deferredRewards", 1243332805, true)) ))) );
				int _g5 = 0;
				while (_g5 < reward_box[0].length) {
					object _g6 = reward_box[0][_g5];
					_g5++;
					// The filter is built per candidate and applied to the collected ids. A
					// candidate is granted only when it returns nothing, so a later call does not
					// add rewards that pass that check twice.
					if (collected.filter(new global::mimevel.modules.DLFTournament_setTournamentRewards_257__Fun(_g6)).length == 0) {
						int reward_id = ((int) (global::haxe.lang.Runtime.getField_f(_g6, "id", 23515, true)) );
						collected.push(reward_id);
						deferred.push(reward_id);
					}
				}
				global::haxe.lang.Runtime.setField(model, "collectedBattlePointsRewards", 1343050464, ((object) (collected) ));
				global::haxe.lang.Runtime.setField(model, "deferredRewards", 1243332805, ((object) (deferred) ));
			}
			
			// The arrays are written back by explicit storage paths. Storage ends up holding the
			// updated lists whether or not any reward was added.
			global::haxe.root.globals.context.storage.set_property("player.tournament.model.deferredRewards", ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(model, "deferredRewards", 1243332805, true)) ))) ));
			global::haxe.root.globals.context.storage.set_property("player.tournament.model.collectedBattlePointsRewards", ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(model, "collectedBattlePointsRewards", 1343050464, true)) ))) ));
			global::haxe.root.globals.context.storage.set_property("player.tournament.model.collectedWinStreakRewards", ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(model, "collectedWinStreakRewards", 1627776563, true)) ))) ));
		}
		
		/// <summary>
		/// Grants at most one RATING_POINTS reward and marks rating_reward_given. It is allowed
		/// only once and only while the state is RECALCULATING, which the three checks below
		/// enforce by throwing.
		/// </summary>
		public virtual void setRatingReward ()
		{
			object model = this.getModel();
			object config = this.getConfig();
			
			// A second call after a rating reward was recorded throws instead of granting again.
			if (global::haxe.lang.Null<object>.ofDynamic<bool>(global::haxe.lang.Runtime.getField(model, "rating_reward_given", 823360015, true)).value) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("An attempt to give the rating rewards but they have already been given.", ((string) (null) )));
			}
			
			if (!global::haxe.root.globals.context.storage.has_property("player.tournament.model.tournament_state")) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("No tournament state.", ((string) (null) )));
			}
			
			if (!global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.tournament.model.tournament_state", true)), "RECALCULATING")) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("An attempt to give rating rewards in an inappropriate state.", ((string) (null) )));
			}
			
			// Players without has_rank_reward get nothing, but deferredRewards is still written
			// back at the end.
			if (global::haxe.lang.Null<object>.ofDynamic<bool>(global::haxe.lang.Runtime.getField(model, "has_rank_reward", 1242347837, true)).value) {
				global::haxe.root.Array<object> available_rewards = new global::haxe.root.Array<object>(new object[]{});
				int _g = 0;
				global::haxe.root.Array<object> _g1 = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(config, "rewards", 733865508, true)) ))) );
				while (_g < _g1.length) {
					object r = _g1[_g];
					_g++;
					// The candidates are RATING_POINTS rewards whose required_count is at least
					// the model's rank. Example: rank 7 with thresholds 5, 10 and 50 keeps 10 and
					// 50.
					if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(r, "type", 1292432058, true)), "RATING_POINTS") && ( global::haxe.lang.Runtime.compare(((object) (((int) (global::haxe.lang.Runtime.getField_f(r, "required_count", 82243247, true)) )) ), ((object) (((int) (global::haxe.lang.Runtime.getField_f(model, "rank", 1269058988, true)) )) )) >= 0 )) {
						available_rewards.push(r);
					}
				}
				
				if (available_rewards.length > 0) {
					global::haxe.root.Array<int> deferred = ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(model, "deferredRewards", 1243332805, true)) ))) );
					global::mimevel.modules.DLFTournament_setRatingReward_309__Fun sorter;
					if (global::mimevel.modules.DLFTournament_setRatingReward_309__Fun.__hx_current != null) {
						sorter = global::mimevel.modules.DLFTournament_setRatingReward_309__Fun.__hx_current;
					} else {
						sorter = new global::mimevel.modules.DLFTournament_setRatingReward_309__Fun();
						global::mimevel.modules.DLFTournament_setRatingReward_309__Fun.__hx_current = sorter;
					}
					// After sorting, only the first candidate's id is deferred. The sorter
					// therefore decides which qualifying rating reward is granted.
					available_rewards.sort(sorter);
					deferred.push(((int) (global::haxe.lang.Runtime.getField_f(available_rewards[0], "id", 23515, true)) ));
					global::haxe.lang.Runtime.setField(model, "deferredRewards", 1243332805, ((object) (deferred) ));
					// The flag is set only when a reward was actually found. With no candidates
					// the method can be called again without throwing.
					global::haxe.root.globals.context.storage.set_property("player.tournament.model.rating_reward_given", ((object) (true) ));
				}
			}
			
			global::haxe.root.globals.context.storage.set_property("player.tournament.model.deferredRewards", ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(model, "deferredRewards", 1243332805, true)) ))) ));
		}
		
		/// <summary>
		/// Adds the points of the saved tournament battle to the model's battle_points. It returns
		/// silently when there is no saved battle or no tournament_points_awarded on it.
		/// </summary>
		public virtual void set_battle_points (double time)
		{
			if (!global::haxe.root.globals.context.storage.has_property("player.battles.battleTournament")) {
				return;
			}
			
			if (!global::haxe.root.globals.context.storage.has_property("player.battles.battleTournament.tournament_points_awarded")) {
				return;
			}
			
			object points = global::haxe.root.globals.context.storage.getProperty("player.battles.battleTournament", true);
			global::haxe.lang.Null<int> tournament_points_awarded = global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.lang.Runtime.getField(points, "tournament_points_awarded", 2120597558, true));
			
			// The awarded value is boxed in an array and passed to events.doEvent together with a
			// function object holding that box. Whatever doEvent returns replaces it as the amount
			// to add.
			int[] return_value = new int[]{tournament_points_awarded.value};
			int drop = global::haxe.root.globals.context.events.doEvent<int>(time, return_value[0], new global::mimevel.modules.DLFTournament_set_battle_points_344__Fun(return_value));
			return_value[0] = drop;
			
			int current_points = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.tournament.model.battle_points", true));
			// The stored battle_points is read and increased in storage, so repeated calls add the
			// amount each time.
			global::haxe.root.globals.context.storage.set_property("player.tournament.model.battle_points", ((object) (current_points + return_value[0]) ));
		}
		
		/// <summary>
		/// Resets the win streak and returns true when the streak period has expired or the streak
		/// has reached the largest required_count among the filtered rewards. Otherwise it returns
		/// false without changes.
		/// </summary>
		public virtual bool check_reset_winning_streak_count (double _time)
		{
			int reset_period = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.tournament.config.win_streak_period_ms", true));
			// Without a stored victory time the reference is 0. The absolute value makes a time
			// earlier than the stamp count as elapsed time too.
			double elapsed = global::System.Math.Abs(_time - ( ( global::haxe.root.globals.context.storage.has_property("player.tournament.model.last_victory_time_stamp") ) ? ( global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.tournament.model.last_victory_time_stamp", true)) ) : ( 0.0 ) ));
			object model = global::haxe.root.globals.context.storage.getProperty("player.tournament.model", true);
			int biggest_available = 0;
			global::haxe.root.Array<object> rewards = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(global::haxe.root.globals.context.storage.getProperty("player.tournament.config", true), "rewards", 733865508, true)) ))) );
			global::mimevel.modules.DLFTournament_check_reset_winning_streak_count_371__Fun streak_filter;
			if (global::mimevel.modules.DLFTournament_check_reset_winning_streak_count_371__Fun.__hx_current != null) {
				streak_filter = global::mimevel.modules.DLFTournament_check_reset_winning_streak_count_371__Fun.__hx_current;
			} else {
				streak_filter = new global::mimevel.modules.DLFTournament_check_reset_winning_streak_count_371__Fun();
				global::mimevel.modules.DLFTournament_check_reset_winning_streak_count_371__Fun.__hx_current = streak_filter;
			}
			// The filter function is created once and reused through its static __hx_current
			// instance.
			global::haxe.root.Array<object> available_rewards = rewards.filter(streak_filter);
			
			int _g = 0;
			while (_g < available_rewards.length) {
				object r = available_rewards[_g];
				_g++;
				// biggest_available starts at 0, so when the filter leaves no reward it stays 0
				// and any non-negative streak satisfies the second test below.
				if (global::haxe.lang.Runtime.compare(((object) (((int) (global::haxe.lang.Runtime.getField_f(r, "required_count", 82243247, true)) )) ), ((object) (biggest_available) )) > 0) {
					biggest_available = ((int) (global::haxe.lang.Runtime.getField_f(r, "required_count", 82243247, true)) );
				}
			}
			
			// Example: period 86400000, last victory 1000, time 50000000 gives elapsed 49999000,
			// below the period. A streak of 5 with the largest requirement 5 still resets.
			if (( elapsed >= reset_period ) || ( global::haxe.lang.Runtime.compare(((object) (((int) (global::haxe.lang.Runtime.getField_f(model, "winning_streak_count", 1609853085, true)) )) ), ((object) (biggest_available) )) >= 0 )) {
				this.reset_win_streaks();
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Records a tournament victory: it bumps the total victory counter and the current streak
		/// and stamps the victory time used by the streak-period checks.
		/// </summary>
		public virtual void inc_win_streak (double _time)
		{
			int current_streak = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.tournament.model.winning_streak_count", true));
			// An existing counter grows by one. A missing counter is created at 0, so counting
			// starts with the next call.
			if (global::haxe.root.globals.context.storage.has_property("player.tournament.model.accumulated_victories")) {
				int historic_streak = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.tournament.model.accumulated_victories", true));
				global::haxe.root.globals.context.storage.set_property("player.tournament.model.accumulated_victories", ((object) (historic_streak + 1) ));
			} else {
				global::haxe.root.globals.context.storage.set_property("player.tournament.model.accumulated_victories", ((object) (0) ));
			}
			global::haxe.root.globals.context.storage.set_property("player.tournament.model.winning_streak_count", ((object) (current_streak + 1) ));
			// The stamp is what check_reset_winning_streak_count and hasTimeForEnemiesUpdatePassed
			// measure elapsed time from.
			global::haxe.root.globals.context.storage.set_property("player.tournament.model.last_victory_time_stamp", ((object) (_time) ));
		}
		
		/// <summary>
		/// Zeroes the streak and empties collectedWinStreakRewards, so WIN_STREAK rewards can be
		/// earned again on a new streak.
		/// </summary>
		public virtual void reset_win_streaks ()
		{
			global::haxe.root.globals.context.storage.set_property("player.tournament.model.winning_streak_count", ((object) (0) ));
			global::haxe.root.globals.context.storage.set_property("player.tournament.model.collectedWinStreakRewards", new global::haxe.root.Array<int>(new int[]{}));
		}
		
		/// <summary>
		/// Applies the saved tournament battle's result to the streak. Only the types
		/// tournament_battle_simple and tournament_battle_forced with status 1 reset it, and
		/// anything else leaves storage untouched.
		/// </summary>
		public virtual void update_winstreak_for_saved_battle ()
		{
			if (!global::haxe.root.globals.context.storage.has_property("player.battles.battleTournament")) {
				return;
			}
			
			object battle = global::haxe.root.globals.context.storage.getProperty("player.battles.battleTournament", true);
			
			if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(battle, "battle_type", 516906593, true)), "tournament_battle_simple") || global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(battle, "battle_type", 516906593, true)), "tournament_battle_forced")) {
				if (((int) (global::haxe.lang.Runtime.getField_f(battle, "status", 100394802, true)) ) == 1) {
					this.reset_win_streaks();
				}
			}
		}
		
		/// <summary>
		/// Returns the last victory stamp, or 0 when none is stored, the same default used in
		/// check_reset_winning_streak_count.
		/// </summary>
		public double get_last_tournament_victory_time ()
		{
			if (global::haxe.root.globals.context.storage.has_property("player.tournament.model.last_victory_time_stamp")) {
				return global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.tournament.model.last_victory_time_stamp", true));
			} else {
				return ((double) (0) );
			}
		}
		
		public void set_last_tournament_victory_time (double time)
		{
			global::haxe.root.globals.context.storage.set_property("player.tournament.model.last_victory_time_stamp", ((object) (time) ));
		}
		
		public void set_tournament_winning_streak_count (int winning_streak_count)
		{
			global::haxe.root.globals.context.storage.set_property("player.tournament.model.winning_streak_count", ((object) (winning_streak_count) ));
		}
		
		/// <summary>
		/// Recomputes the team power with calculateDragonTeamPowerOldVersion, called through the
		/// global context's player.tournament rather than this instance. It stores the value at
		/// player.dragons_team_power, which the win formula reads, and reports it to the tracker.
		/// </summary>
		public virtual void updateDragonsTeamPower ()
		{
			int team_power = global::haxe.root.globals.context.player.tournament.calculateDragonTeamPowerOldVersion();
			global::haxe.root.globals.context.storage.set_property("player.dragons_team_power", ((object) (team_power) ));
			global::haxe.root.globals.context.tracker.logDragonsTeamPowerChange(team_power);
		}
		
		/// <summary>
		/// Computes team power from a battle's dragons map. playerTeam picks the player's own
		/// dragons or everyone else's, and the per-dragon formula matches
		/// calculateDragonTeamPowerOldVersion.
		/// </summary>
		public virtual int calculate_fake_dragon_team_power (object battle, bool playerTeam)
		{
			int power = 0;
			object mults = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dlf", "rare_power_defs"})));
			object rangs = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dlf", "rangs"})));
			global::haxe.root.Array<int> powers = new global::haxe.root.Array<int>(new int[]{});
			string player = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.social_id", true));
			object storage_dragons = global::haxe.lang.Runtime.getField(battle, "dragons", 1901682432, true);
			
			int _g = 0;
			global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(storage_dragons);
			while (_g < _g1.length) {
				string did = global::haxe.lang.Runtime.toString(_g1[_g]);
				_g++;
				object dragon = global::haxe.root.Reflect.field(storage_dragons, did);
				// A dragon belongs to the player when the id extracted from its map key equals
				// player.social_id.
				bool is_player_dragon = global::System.String.Equals(DLFBattles.extractPlayerIdFromBattleDragonId(did), player);
				if (( is_player_dragon && !playerTeam ) || ( !is_player_dragon && playerTeam )) {
					continue;
				}
				
				object dragonDef = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragon, "dragon_definition_id", 224712667, true))})));
				// The damage modifiers are looked up by the string of the count that
				// Dragons.countElements returns for the dragon's element_types.
				object unitStaticMults = global::haxe.root.Reflect.field(mults, global::haxe.root.Std.@string(((object) (Dragons.countElements(((int) (global::haxe.lang.Runtime.getField_f(dragonDef, "element_types", 880876406, true)) ))) )));
				int rarityBasePower = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dlf", "dlf_common", "base_power", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragonDef, "rarity", 976735275, true))})));
				// The rank coefficient comes from the dragon's own rang field in the battle data,
				// not from its victory count.
				double special_koeff = global::haxe.lang.Runtime.getField_f(global::haxe.root.Reflect.field(rangs, global::haxe.root.Std.@string(((object) (((int) (global::haxe.lang.Runtime.getField_f(dragon, "rang", 1269058984, true)) )) ))), "power_bonus_coef", 1937976359, true);
				double power_koeff = 0.0;
				
				int _g2 = 0;
				global::haxe.root.Array<object> _g3 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.lang.Runtime.getField(dragon, "selected_skill_ids", 431669542, true));
				while (_g2 < _g3.length) {
					string skill = global::haxe.lang.Runtime.toString(_g3[_g2]);
					_g2++;
					int skillId = ((int) (global::haxe.lang.Runtime.getField_f(global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(dragon, "selected_skill_ids", 431669542, true), skill), "id", 23515, true)) );
					object skillDef = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dlf", "skills", global::haxe.root.Std.@string(((object) (skillId) ))})));
					// Skills without a definition are skipped. Each Power is truncated to int
					// before it is added.
					if (skillDef == null) {
						continue;
					}
					power_koeff += ((int) (global::haxe.lang.Runtime.getField_f(skillDef, "Power", 1506261989, true)) );
				}
				
				// Power = (level + modifier_damage) * (1 + power_bonus_coef) * (base power + skill
				// power) / 2, truncated. Example: level 20, modifier 5, coefficient 0.2, base 100
				// and skills 30 + 20 give 25 * 1.2 * 150 / 2 = 2250.
				powers.push(((int) (( ((int) (global::haxe.lang.Runtime.getField_f(dragon, "level", 1919096196, true)) ) + global::haxe.lang.Runtime.getField_f(unitStaticMults, "modifier_damage", 70905751, true) ) * ( 1.0 + special_koeff ) * ( rarityBasePower + power_koeff ) / 2.0) ));
			}
			
			global::mimevel.modules.DLFTournament_calculate_fake_dragon_team_power_519__Fun sorter;
			if (global::mimevel.modules.DLFTournament_calculate_fake_dragon_team_power_519__Fun.__hx_current != null) {
				sorter = global::mimevel.modules.DLFTournament_calculate_fake_dragon_team_power_519__Fun.__hx_current;
			} else {
				sorter = new global::mimevel.modules.DLFTournament_calculate_fake_dragon_team_power_519__Fun();
				global::mimevel.modules.DLFTournament_calculate_fake_dragon_team_power_519__Fun.__hx_current = sorter;
			}
			powers.sort(sorter);
			// After sorting, the first three entries are taken (fewer if there are fewer dragons),
			// and the fold sums them, starting from 0.
			global::haxe.root.Array<int> best_powers = powers.splice(0, 3);
			global::mimevel.modules.DLFTournament_calculate_fake_dragon_team_power_520__Fun summer;
			if (global::mimevel.modules.DLFTournament_calculate_fake_dragon_team_power_520__Fun.__hx_current != null) {
				summer = global::mimevel.modules.DLFTournament_calculate_fake_dragon_team_power_520__Fun.__hx_current;
			} else {
				summer = new global::mimevel.modules.DLFTournament_calculate_fake_dragon_team_power_520__Fun();
				global::mimevel.modules.DLFTournament_calculate_fake_dragon_team_power_520__Fun.__hx_current = summer;
			}
			power = global::haxe.root.Lambda.fold<int, int>(best_powers, summer, 0);
			return power;
		}
		
		/// <summary>
		/// Computes the player's team power from every owned dragon in map.dragons at or above
		/// dragon_level_require. The per-dragon powers are sorted and the first three are summed.
		/// </summary>
		public virtual int calculateDragonTeamPowerOldVersion ()
		{
			int power = 0;
			global::haxe.lang.Null<int> config = global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dlf", "dlf_common", "dragon_level_require"})));
			object mults = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dlf", "rare_power_defs"})));
			object rangs = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dlf", "rangs"})));
			object dragons = global::haxe.root.globals.context.storage.getProperty("map.dragons", true);
			global::haxe.root.Array<int> powers = new global::haxe.root.Array<int>(new int[]{});
			
			int _g2 = 0;
			global::haxe.root.Array<object> _g3 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(dragons);
			while (_g2 < _g3.length) {
				string dragon_id = global::haxe.lang.Runtime.toString(_g3[_g2]);
				_g2++;
				object dragon = global::haxe.root.Reflect.field(dragons, dragon_id);
				
				// Dragons below the configured level are left out of the power list entirely.
				if (global::haxe.root.globals.context.map.dragons.get_level(dragon) < config.value) {
					continue;
				}
				
				object dragonDef = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragon, "type_id", 2027188096, true))})));
				object unitStaticMults = global::haxe.root.Reflect.field(mults, global::haxe.root.Std.@string(((object) (Dragons.countElements(((int) (global::haxe.lang.Runtime.getField_f(dragonDef, "element_types", 880876406, true)) ))) )));
				int rarityBasePower = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dlf", "dlf_common", "base_power", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragonDef, "rarity", 976735275, true))})));
				// Unlike the battle variant, the rank used for the coefficient is derived from the
				// dragon's victory_count through calculateDragonRank.
				double special_koeff = global::haxe.lang.Runtime.getField_f(global::haxe.root.Reflect.field(rangs, global::haxe.root.Std.@string(((object) (global::haxe.root.globals.context.map.dragons.calculateDragonRank(global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(dragon, "victory_count", 1930600802, true)))) ))), "power_bonus_coef", 1937976359, true);
				double power_koeff = 0.0;
				
				int _g4 = 0;
				global::haxe.root.Array<object> _g5 = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(dragon, "skill_slots", 1863860295, true)) ))) );
				while (_g4 < _g5.length) {
					object skill = _g5[_g4];
					_g4++;
					// Skills come from skill_slots by skill_id. Slots whose skill has no
					// definition are skipped.
					object skillDef = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dlf", "skills", global::haxe.root.Std.@string(((object) (((int) (global::haxe.lang.Runtime.getField_f(skill, "skill_id", 93121801, true)) )) ))})));
					if (skillDef == null) {
						continue;
					}
					power_koeff += ((int) (global::haxe.lang.Runtime.getField_f(skillDef, "Power", 1506261989, true)) );
				}
				
				// Same formula as the battle variant, with the level taken from get_level.
				// Example: level 10, modifier 2, coefficient 0, base 80 and no skills give 12 * 1
				// * 80 / 2 = 480.
				powers.push(((int) (( global::haxe.root.globals.context.map.dragons.get_level(dragon) + global::haxe.lang.Runtime.getField_f(unitStaticMults, "modifier_damage", 70905751, true) ) * ( 1.0 + special_koeff ) * ( rarityBasePower + power_koeff ) / 2.0) ));
			}
			
			global::mimevel.modules.DLFTournament_calculateDragonTeamPowerOldVersion_576__Fun sorter;
			if (global::mimevel.modules.DLFTournament_calculateDragonTeamPowerOldVersion_576__Fun.__hx_current != null) {
				sorter = global::mimevel.modules.DLFTournament_calculateDragonTeamPowerOldVersion_576__Fun.__hx_current;
			} else {
				sorter = new global::mimevel.modules.DLFTournament_calculateDragonTeamPowerOldVersion_576__Fun();
				global::mimevel.modules.DLFTournament_calculateDragonTeamPowerOldVersion_576__Fun.__hx_current = sorter;
			}
			powers.sort(sorter);
			// With fewer than three qualifying dragons, splice returns what is there. No dragons
			// gives 0.
			global::haxe.root.Array<int> best_powers = powers.splice(0, 3);
			global::mimevel.modules.DLFTournament_calculateDragonTeamPowerOldVersion_577__Fun summer;
			if (global::mimevel.modules.DLFTournament_calculateDragonTeamPowerOldVersion_577__Fun.__hx_current != null) {
				summer = global::mimevel.modules.DLFTournament_calculateDragonTeamPowerOldVersion_577__Fun.__hx_current;
			} else {
				summer = new global::mimevel.modules.DLFTournament_calculateDragonTeamPowerOldVersion_577__Fun();
				global::mimevel.modules.DLFTournament_calculateDragonTeamPowerOldVersion_577__Fun.__hx_current = summer;
			}
			power = global::haxe.root.Lambda.fold<int, int>(best_powers, summer, 0);
			return power;
		}
		
		/// <summary>
		/// Sums the power of up to three best dragons, each paired by position with one of up to
		/// three best armors from the forge.
		/// </summary>
		public virtual int calculateDragonTeamPower ()
		{
			int armors_count = 3;
			global::haxe.root.Array<object> best_armors = global::haxe.root.globals.context.forge.getBestArmorsInfo(3);
			armors_count = ((int) (global::System.Math.Min(3.0, ((double) (best_armors.length) ))) );
			int dragons_count = 3;
			global::haxe.root.Array<object> best_dragons = global::haxe.root.globals.context.map.dragons.getBestDragonsInfoForFight(3);
			dragons_count = ((int) (global::System.Math.Min(3.0, ((double) (best_dragons.length) ))) );
			double team_power = 0.0;
			
			for (int i = 0; i < dragons_count; i++) {
				DragonPowerInfo dragon_info = ((DragonPowerInfo) (best_dragons[i]) );
				// Element skill damage weighs 1.5 times physical damage. Example: physical 100 and
				// element 40 give 160 attack points.
				double attack_points = dragon_info.physical_skill_damage + ( 1.5 * dragon_info.higher_element_skill_damage );
				double defense_points = dragon_info.health_points;
				double amulets_points = 0.0;
				// Dragon i only gets armor i when that many armors exist, so with two armors the
				// third dragon counts without armor or amulets.
				if (i < armors_count && armors_count > 0) {
					ArmorPowerInfo armor_info = ((ArmorPowerInfo) (best_armors[i]) );
					attack_points += 2.5 * armor_info.attack;
					// Armor stats count 2.5 times. Example: 160 attack and 500 health with armor
					// attack 20 and defense 10 become 210 and 525, and with no amulet points the
					// dragon adds 735.
					defense_points += 2.5 * armor_info.defense;
					// Amulet points receive the attack and defense values that already include the
					// armor.
					amulets_points = this.calculateArmorAmuletsPoints(armor_info, dragon_info, attack_points, defense_points);
				}
				team_power += attack_points + defense_points + amulets_points;
			}
			return ((int) (team_power) );
		}
		
		/// <summary>
		/// Sums the amulet points of the armor's filled slots for the given dragon, using the
		/// dragon and armor definitions found by their type_id.
		/// </summary>
		public double calculateArmorAmuletsPoints (ArmorPowerInfo armor_info, DragonPowerInfo dragon_info, double attack_points, double defense_points)
		{
			object dragon = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(((object) (dragon_info.dragon_id) ))), true);
			object dragonDef = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragon, "type_id", 2027188096, true))})));
			object armor = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(((object) (armor_info.armor_id) ))), true);
			object armorDef = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"armor", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(armor, "type_id", 2027188096, true))})));
			object slots = global::haxe.lang.Runtime.getField(armor, "slots", 2127323317, true);
			global::haxe.lang.Function calculateAmuletPoints = new global::haxe.lang.Closure(global::haxe.root.globals.context.map.dragons.armors.amulets, "calculateAmuletPoints", 1421543355);
			double points = 0.0;
			// The dragon's and the armor's element bitmasks are combined with bitwise OR. Example:
			// 1 | 4 gives 5, and that value is passed to each amulet calculation.
			int element_types = ((int) (global::haxe.lang.Runtime.getField_f(dragonDef, "element_types", 880876406, true)) ) | ((int) (global::haxe.lang.Runtime.getField_f(armorDef, "element_types", 880876406, true)) );
			
			// An armor with no slots object yields 0 points.
			if (slots != null) {
				global::haxe.root.Array<object> amulets = new global::haxe.root.Array<object>(new object[]{});
				int _g = 0;
				global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(slots);
				while (_g < _g1.length) {
					string slot = global::haxe.lang.Runtime.toString(_g1[_g]);
					_g++;
					amulets.push(global::haxe.root.Reflect.field(slots, slot));
				}
				
				int _g2 = 0;
				while (_g2 < amulets.length) {
					object amulet = amulets[_g2];
					_g2++;
					// calculateAmuletPoints of the amulets module is invoked dynamically through a
					// Closure with the amulet, the combined elements, attack and defense. Each
					// result is added to the total.
					points += calculateAmuletPoints.__hx_invoke4_f(0.0, amulet, ((double) (element_types) ), global::haxe.lang.Runtime.undefined, attack_points, global::haxe.lang.Runtime.undefined, defense_points, global::haxe.lang.Runtime.undefined);
				}
			}
			return points;
		}
		
		/// <summary>
		/// Aligns the player tournament with globals.tournament. With no global tournament it does
		/// nothing. Otherwise it creates, refreshes or replaces the player record depending on
		/// whether the ids match and on the current state, then derives the state from the config
		/// times.
		/// </summary>
		public virtual void synchronizeTournamentWithGlobals (double time)
		{
			if (!global::haxe.root.globals.context.storage.has_property("globals.tournament")) {
				return;
			}
			
			// The global end time is start plus duration. It only decides whether a fresh record
			// may still be created.
			double globalTournamentEndTimeMsec = global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("globals.tournament.tournament_start_date_ms", true)) + global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("globals.tournament.tournament_duration_ms", true));
			
			if (!global::haxe.root.globals.context.storage.has_property("player.tournament")) {
				if (time >= globalTournamentEndTimeMsec) {
					return;
				}
				// A first record keeps no rewards, since there is no earlier model with
				// delayedRewards to copy, and starts from 0 accumulated victories.
				this.initDefaultTournamentFromGlobal(time, new global::haxe.lang.Null<int>(((int) (0) ), true), new global::haxe.lang.Null<bool>(false, true));
				this.updateTournamentStateBasedOnConfig(time);
				return;
			}
			
			// The same tournament id means the same tournament. The config is refreshed and the
			// state recomputed only while the state is INACTIVE, WAITING or ACTIVE.
			if (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.tournament.config.tournament_id", true)) == global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("globals.tournament.tournament_id", true))) {
				if (this.canUpdateTournamentState()) {
					this.updateTournamentConfigFromGlobal(time);
					this.updateTournamentStateBasedOnConfig(time);
				}
			} else {
				// A different id replaces the old record only when canReplaceTournament allows it
				// and the new tournament has not ended. Otherwise the old record just gets its
				// state recomputed from its old config.
				if (this.canReplaceTournament()) {
					if (time >= globalTournamentEndTimeMsec) {
						return;
					}
					// The replacement carries over accumulated_victories. Passing no keepRewards
					// value makes it default to true, so delayedRewards survive too.
					this.initDefaultTournamentFromGlobal(time, new global::haxe.lang.Null<int>(global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.tournament.model.accumulated_victories", true)), true), default(global::haxe.lang.Null<bool>));
					this.updateTournamentStateBasedOnConfig(time);
				} else {
					if (this.canUpdateTournamentState()) {
						this.updateTournamentStateBasedOnConfig(time);
					}
				}
			}
		}
		
		/// <summary>
		/// Builds a fresh model: empty reward and id lists, both boolean flags false, an empty
		/// enemies object, every numeric counter and timestamp at 0, and INACTIVE as its one string
		/// value.
		/// </summary>
		public virtual object getDefaultTournamentModel ()
		{
			object old_deffered_rewards = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			return new global::haxe.lang.DynamicObject(new int[]{249802658, 823360015, 1242347837, 1243332805, 1343050464, 1393453222, 1627776563, 2031007474, 2091954171}, new object[]{new global::haxe.root.Array<object>(new object[]{}), false, false, new global::haxe.root.Array<int>(new int[]{}), new global::haxe.root.Array<int>(new int[]{}), old_deffered_rewards, new global::haxe.root.Array<int>(new int[]{}), new global::haxe.root.Array<object>(new object[]{}), "INACTIVE"}, new int[]{239845671, 405009802, 1132063041, 1238494067, 1269058988, 1609853085, 1764199185}, new double[]{((double) 0), ((double) 0), ((double) 0), ((double) 0), ((double) 0), ((double) 0), ((double) 0)});
		}
		
		public virtual void initDefaultTournamentFromGlobal (double time, global::haxe.lang.Null<int> accumulatedVictories, global::haxe.lang.Null<bool> keepRewards)
		{
			// keepRewards defaults to true and accumulatedVictories to 0 when the caller passes no
			// value.
			bool _keepRewards = !( keepRewards.hasValue ) ? true : keepRewards.value;
			int _accumulatedVictories = !( accumulatedVictories.hasValue ) ? 0 : accumulatedVictories.value;
			
			if (!global::haxe.root.globals.context.storage.has_property("globals.tournament")) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("No global tournament for the initialization.", ((string) (null) )));
			}
			
			object global_model = global::haxe.root.globals.context.storage.getProperty("globals.tournament", true);
			object tournament_model = this.getDefaultTournamentModel();
			global::haxe.lang.Runtime.setField_f(tournament_model, "accumulated_victories", 1238494067, ((double) (_accumulatedVictories) ));
			
			if (_keepRewards) {
				// delayedRewards is copied from the current stored model before the write below
				// replaces it. The order matters, since afterwards the old list is gone.
				global::haxe.lang.Runtime.setField(tournament_model, "delayedRewards", 249802658, ((object) (((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(global::haxe.root.globals.context.storage.getProperty("player.tournament.model", true), "delayedRewards", 249802658, true)) ))) )) ));
			}
			
			// The new player.tournament object holds the fresh model and the global tournament
			// object itself. That object is what the state methods later read as the config.
			global::haxe.root.globals.context.storage.set_property("player.tournament", new global::haxe.lang.DynamicObject(new int[]{207102889, 1204967106}, new object[]{tournament_model, global_model}, new int[]{}, new double[]{}));
			// Clearing the saved tournament battle keeps a battle from the previous record from
			// being applied to the new one.
			global::haxe.root.globals.context.player.battles.clear_tournament_battle();
		}
		
		/// <summary>
		/// Brings an INACTIVE tournament to life once the player's level reaches min_users_level.
		/// States other than INACTIVE, or a level still too low, return without change.
		/// </summary>
		public virtual void updateTournamentOnLevelUp (double time)
		{
			if (!global::haxe.root.globals.context.storage.has_property("player.tournament")) {
				return;
			}
			
			if (!global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.tournament.model.tournament_state", true)), "INACTIVE")) {
				return;
			}
			if ((global::haxe.root.globals.context.storage.has_property("player.level") ? global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true)) : 0) < global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.tournament.config.min_users_level", true))) {
				return;
			}
			
			// The time windows are the same as in updateTournamentStateBasedOnConfig. Example:
			// start 1000 and duration 500 give WAITING at 900, ACTIVE at 1200 and RECALCULATING
			// from 1500 on, because the end is excluded from ACTIVE.
			if (time < global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.tournament.config.tournament_start_date_ms", true))) {
				this.setState("WAITING");
			} else {
				bool tmp;
				if (time >= global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.tournament.config.tournament_start_date_ms", true))) {
					object _g = global::haxe.root.globals.context.storage.getProperty("player.tournament.config", true);
					tmp = time < global::haxe.lang.Runtime.getField_f(_g, "tournament_start_date_ms", 804840420, true) + global::haxe.lang.Runtime.getField_f(_g, "tournament_duration_ms", 648558619, true);
				} else {
					tmp = false;
				}
				
				if (tmp) {
					this.setState("ACTIVE");
				} else {
					object _g1 = global::haxe.root.globals.context.storage.getProperty("player.tournament.config", true);
					if (time >= global::haxe.lang.Runtime.getField_f(_g1, "tournament_start_date_ms", 804840420, true) + global::haxe.lang.Runtime.getField_f(_g1, "tournament_duration_ms", 648558619, true)) {
						this.setState("RECALCULATING");
					}
				}
			}
		}
		
		/// <summary>
		/// Copies the global tournament object into player.tournament.config. Utils.matchObject is
		/// consulted first, so the write happens only when it reports that the two differ.
		/// </summary>
		public virtual void updateTournamentConfigFromGlobal (double time)
		{
			if (!global::haxe.root.globals.context.storage.has_property("globals.tournament")) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("No global tournament for the update.", ((string) (null) )));
			}
			
			object global_model = global::haxe.root.globals.context.storage.getProperty("globals.tournament", true);
			
			if (!Utils.matchObject(global_model, global::haxe.root.globals.context.storage.getProperty("player.tournament.config", true), default(global::haxe.lang.Null<bool>))) {
				global::haxe.root.globals.context.storage.set_property("player.tournament.config", global_model);
			}
		}
		
		/// <summary>
		/// Decides whether a record may be replaced by a different global tournament. It throws
		/// when no state exists.
		/// </summary>
		public virtual bool canReplaceTournament ()
		{
			if (!global::haxe.root.globals.context.storage.has_property("player.tournament.model.tournament_state")) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("No tournament state.", ((string) (null) )));
			}
			
			string state = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.tournament.model.tournament_state", true));
			global::haxe.lang.Null<bool> reload_manually = global::haxe.lang.Null<object>.ofDynamic<bool>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dlf", "dlf_common", "tournament_reload_manually"})));
			// INACTIVE and COMPLETED records can always be replaced. In any other state the defs
			// flag tournament_reload_manually decides.
			if (!global::System.String.Equals(state, "INACTIVE") && !global::System.String.Equals(state, "COMPLETED")) {
				return reload_manually.value;
			}
			return true;
		}
		
		/// <summary>
		/// Called after the player collects a reward. It completes the tournament only when the
		/// state is REWARDS_AWARDED and deferredRewards is empty, and otherwise does nothing.
		/// </summary>
		public virtual void rewardCollected (double time)
		{
			if (!global::haxe.root.globals.context.storage.has_property("player.tournament")) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("No tournament to update state for.", ((string) (null) )));
			}
			
			if (!global::haxe.root.globals.context.storage.has_property("player.tournament.model.tournament_state")) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("No tournament state.", ((string) (null) )));
			}
			
			if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.tournament.model.tournament_state", true)), "REWARDS_AWARDED") && ( ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(global::haxe.root.globals.context.storage.getProperty("player.tournament.model", true), "deferredRewards", 1243332805, true)) ))) ).length == 0 )) {
				this.completeTournament(time);
			}
		}
		
		/// <summary>
		/// States INACTIVE, WAITING and ACTIVE may be recomputed from config. RECALCULATING,
		/// REWARDS_AWARDED, COMPLETED or any other value may not, so once recalculation starts only
		/// ticks move the state.
		/// </summary>
		public virtual bool canUpdateTournamentState ()
		{
			if (!global::haxe.root.globals.context.storage.has_property("player.tournament.model.tournament_state")) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("No tournament state.", ((string) (null) )));
			}
			
			string state = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.tournament.model.tournament_state", true));
			if (!global::System.String.Equals(state, "INACTIVE") && !global::System.String.Equals(state, "WAITING")) {
				return global::System.String.Equals(state, "ACTIVE");
			}
			return true;
		}
		
		/// <summary>
		/// Validates a timed tick and hands it to updateTournamentStateBasedOnTick. Only WAITING,
		/// ACTIVE and RECALCULATING accept ticks, and any other state throws.
		/// </summary>
		public virtual void tickTournamentState (double time)
		{
			if (!global::haxe.root.globals.context.storage.has_property("player.tournament")) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("No tournament to update state for.", ((string) (null) )));
			}
			
			if (!global::haxe.root.globals.context.storage.has_property("player.tournament.model.tournament_state")) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("No tournament state.", ((string) (null) )));
			}
			
			string state = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.tournament.model.tournament_state", true));
			if (!global::System.String.Equals(state, "WAITING") && !global::System.String.Equals(state, "ACTIVE") && !global::System.String.Equals(state, "RECALCULATING")) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Tournament tick fired with an inappropriate state = ", state), ((string) (null) )));
			}
			
			this.updateTournamentStateBasedOnTick(time);
		}
		
		/// <summary>
		/// Derives the state purely from player level and config times. It throws when the current
		/// state may not be recomputed.
		/// </summary>
		public virtual void updateTournamentStateBasedOnConfig (double time)
		{
			if (!this.canUpdateTournamentState()) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Invalid tournament state for the state's update.", ((string) (null) )));
			}
			
			// A missing player.level counts as 0, so a missing level keeps the tournament INACTIVE
			// whenever a minimum is set.
			if ((global::haxe.root.globals.context.storage.has_property("player.level") ? global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true)) : 0) < global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.tournament.config.min_users_level", true))) {
				this.setState("INACTIVE");
			} else {
				// Before the start the state is WAITING. In [start, start + duration) it is
				// ACTIVE, and from the end on it is RECALCULATING. Example: start 1000 and
				// duration 500 give ACTIVE at 1499 and RECALCULATING at 1500.
				if (time < global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.tournament.config.tournament_start_date_ms", true))) {
					this.setState("WAITING");
				} else {
					bool tmp;
					if (time >= global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.tournament.config.tournament_start_date_ms", true))) {
						object _g = global::haxe.root.globals.context.storage.getProperty("player.tournament.config", true);
						tmp = time < global::haxe.lang.Runtime.getField_f(_g, "tournament_start_date_ms", 804840420, true) + global::haxe.lang.Runtime.getField_f(_g, "tournament_duration_ms", 648558619, true);
					} else {
						tmp = false;
					}
					
					if (tmp) {
						this.setState("ACTIVE");
					} else {
						object _g1 = global::haxe.root.globals.context.storage.getProperty("player.tournament.config", true);
						if (time >= global::haxe.lang.Runtime.getField_f(_g1, "tournament_start_date_ms", 804840420, true) + global::haxe.lang.Runtime.getField_f(_g1, "tournament_duration_ms", 648558619, true)) {
							this.setState("RECALCULATING");
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Applies one timed transition and throws on any sequence that should not happen. The
		/// windows are: before start, active [start, end), recalculation [end, end + recalc), and
		/// after recalculation.
		/// </summary>
		public virtual void updateTournamentStateBasedOnTick (double time)
		{
			if ((global::haxe.root.globals.context.storage.has_property("player.level") ? global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true)) : 0) < global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.tournament.config.min_users_level", true))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Tournament tick launched but it is forbidden by player\'s level restriction.", ((string) (null) )));
			}
			
			// Ticks are not expected before the start or below the level limit, so both cases
			// throw instead of setting a state.
			if (time < global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.tournament.config.tournament_start_date_ms", true))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Tournament tick launched but it has not been started yet. So it shouldn\'t be tickable.", ((string) (null) )));
			}
			
			bool tmp;
			if (time >= global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.tournament.config.tournament_start_date_ms", true))) {
				object _g = global::haxe.root.globals.context.storage.getProperty("player.tournament.config", true);
				tmp = time < global::haxe.lang.Runtime.getField_f(_g, "tournament_start_date_ms", 804840420, true) + global::haxe.lang.Runtime.getField_f(_g, "tournament_duration_ms", 648558619, true);
			} else {
				tmp = false;
			}
			
			// In the active window only WAITING may move on to ACTIVE. A tick while already ACTIVE
			// throws.
			if (tmp) {
				if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.tournament.model.tournament_state", true)), "WAITING")) {
					this.setState("ACTIVE");
				} else {
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Tournament tick with corrupted states sequences. Previous = ", global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.tournament.model.tournament_state", true))), ", requested = "), "ACTIVE"), ((string) (null) )));
				}
			} else {
				bool tmp1;
				object _g1 = global::haxe.root.globals.context.storage.getProperty("player.tournament.config", true);
				if (time >= global::haxe.lang.Runtime.getField_f(_g1, "tournament_start_date_ms", 804840420, true) + global::haxe.lang.Runtime.getField_f(_g1, "tournament_duration_ms", 648558619, true)) {
					object _g2 = global::haxe.root.globals.context.storage.getProperty("player.tournament.config", true);
					// The recalculation window is [end, end +
					// rewards_recalc_duration_on_finish_ms). Example: start 1000, duration 500 and
					// recalc 200 put time 1600 inside it and time 1700 past it.
					tmp1 = time < global::haxe.lang.Runtime.getField_f(_g2, "tournament_start_date_ms", 804840420, true) + global::haxe.lang.Runtime.getField_f(_g2, "tournament_duration_ms", 648558619, true) + global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.tournament.config.rewards_recalc_duration_on_finish_ms", true));
				} else {
					tmp1 = false;
				}
				
				// Inside the recalculation window, ACTIVE or WAITING moves to RECALCULATING. A
				// tick while already RECALCULATING, or in any other state, throws.
				if (tmp1) {
					if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.tournament.model.tournament_state", true)), "ACTIVE") || global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.tournament.model.tournament_state", true)), "WAITING")) {
						this.setState("RECALCULATING");
					} else {
						throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Tournament tick with corrupted states sequences. Previous = ", global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.tournament.model.tournament_state", true))), ", requested = "), "RECALCULATING"), ((string) (null) )));
					}
				} else {
					object _g3 = global::haxe.root.globals.context.storage.getProperty("player.tournament.config", true);
					if (time >= global::haxe.lang.Runtime.getField_f(_g3, "tournament_start_date_ms", 804840420, true) + global::haxe.lang.Runtime.getField_f(_g3, "tournament_duration_ms", 648558619, true) + global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.tournament.config.rewards_recalc_duration_on_finish_ms", true))) {
						if (!global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.tournament.model.tournament_state", true)), "RECALCULATING")) {
							// When recalculation time has already passed but the state never
							// reached RECALCULATING, it moves there now and returns, so rewards
							// are assigned on the next tick.
							if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.tournament.model.tournament_state", true)), "WAITING") || global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.tournament.model.tournament_state", true)), "ACTIVE")) {
								this.setState("RECALCULATING");
								return;
							}
							
							throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Tournament states sequence was corrupted. It is ", global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.tournament.model.tournament_state", true))), " now, but the main and recalc time have already been passed."), ((string) (null) )));
						}
						
						// This point is reached only with the state RECALCULATING, which
						// setRatingReward requires. Streak and battle-points rewards are assigned
						// first, then the rating reward.
						this.setTournamentRewards();
						this.setRatingReward();
						
						// Deferred rewards hold the tournament in REWARDS_AWARDED until
						// rewardCollected sees the list empty. With nothing deferred it completes
						// at once.
						if (((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.root.globals.context.storage.getProperty("player.tournament.model.deferredRewards", true)) ))) ).length > 0) {
							this.setState("REWARDS_AWARDED");
						} else {
							this.completeTournament(time);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Marks the tournament COMPLETED and resynchronizes. COMPLETED lets canReplaceTournament
		/// pass, so a different, unfinished global tournament is installed right away. With the
		/// same id nothing changes, because COMPLETED blocks state updates.
		/// </summary>
		public virtual void completeTournament (double time)
		{
			this.setState("COMPLETED");
			this.synchronizeTournamentWithGlobals(time);
		}
		
		/// <summary>
		/// Writes the state string straight to storage with no validation. The transition rules
		/// live in the callers.
		/// </summary>
		public virtual void setState (string newState)
		{
			global::haxe.root.globals.context.storage.set_property("player.tournament.model.tournament_state", newState);
		}
		
		public string getState ()
		{
			return global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.tournament.model.tournament_state", true));
		}
		
		public double getStartTimeMSeconds ()
		{
			return global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.tournament.config.tournament_start_date_ms", true));
		}
		
		/// <summary>
		/// Returns the tournament end time, which is start plus duration, the same bound the state
		/// methods use.
		/// </summary>
		public double getEndTimeMSeconds ()
		{
			object config = global::haxe.root.globals.context.storage.getProperty("player.tournament.config", true);
			return global::haxe.lang.Runtime.getField_f(config, "tournament_start_date_ms", 804840420, true) + global::haxe.lang.Runtime.getField_f(config, "tournament_duration_ms", 648558619, true);
		}
		
		/// <summary>
		/// Returns the end of recalculation: start plus duration plus
		/// rewards_recalc_duration_on_finish_ms.
		/// </summary>
		public double getRecalculationEndTimeMSeconds ()
		{
			object config = global::haxe.root.globals.context.storage.getProperty("player.tournament.config", true);
			return global::haxe.lang.Runtime.getField_f(config, "tournament_start_date_ms", 804840420, true) + global::haxe.lang.Runtime.getField_f(config, "tournament_duration_ms", 648558619, true) + global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.tournament.config.rewards_recalc_duration_on_finish_ms", true));
		}
		
		public int getMinPlayerLevel ()
		{
			return global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.tournament.config.min_users_level", true));
		}
		
		/// <summary>
		/// Returns accumulated_victories, or 0 when the model has no such counter.
		/// </summary>
		public int getDefeatedEnemyCount ()
		{
			if (!global::haxe.root.globals.context.storage.has_property("player.tournament.model.accumulated_victories")) {
				return 0;
			}
			
			return global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.tournament.model.accumulated_victories", true));
		}

		/// <summary>
		/// Dynamic field lookup used by the runtime. Each known hash returns a Closure bound to
		/// this instance for the named method. Unknown hashes fall through to the base class.
		/// </summary>
		public override object __hx_getField (string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash) {
				case 2133922127:
				{
					return new global::haxe.lang.Closure(this, "getDefeatedEnemyCount", 2133922127);
				}
				
				case 266933543:
				{
					return new global::haxe.lang.Closure(this, "getMinPlayerLevel", 266933543);
				}
				
				case 222432602:
				{
					return new global::haxe.lang.Closure(this, "getRecalculationEndTimeMSeconds", 222432602);
				}
				
				case 1119821636:
				{
					return new global::haxe.lang.Closure(this, "getEndTimeMSeconds", 1119821636);
				}
				
				case 1603753163:
				{
					return new global::haxe.lang.Closure(this, "getStartTimeMSeconds", 1603753163);
				}
				
				case 1675789723:
				{
					return new global::haxe.lang.Closure(this, "getState", 1675789723);
				}
				
				case 306175759:
				{
					return new global::haxe.lang.Closure(this, "setState", 306175759);
				}
				
				case 2142610434:
				{
					return new global::haxe.lang.Closure(this, "completeTournament", 2142610434);
				}
				
				case 493061776:
				{
					return new global::haxe.lang.Closure(this, "updateTournamentStateBasedOnTick", 493061776);
				}
				
				case 299273397:
				{
					return new global::haxe.lang.Closure(this, "updateTournamentStateBasedOnConfig", 299273397);
				}
				
				case 580341899:
				{
					return new global::haxe.lang.Closure(this, "tickTournamentState", 580341899);
				}
				
				case 403984687:
				{
					return new global::haxe.lang.Closure(this, "canUpdateTournamentState", 403984687);
				}
				
				case 561814298:
				{
					return new global::haxe.lang.Closure(this, "rewardCollected", 561814298);
				}
				
				case 1225321741:
				{
					return new global::haxe.lang.Closure(this, "canReplaceTournament", 1225321741);
				}
				
				case 1249469761:
				{
					return new global::haxe.lang.Closure(this, "updateTournamentConfigFromGlobal", 1249469761);
				}
				
				case 232536558:
				{
					return new global::haxe.lang.Closure(this, "updateTournamentOnLevelUp", 232536558);
				}
				
				case 1713010663:
				{
					return new global::haxe.lang.Closure(this, "initDefaultTournamentFromGlobal", 1713010663);
				}
				
				case 2035510901:
				{
					return new global::haxe.lang.Closure(this, "getDefaultTournamentModel", 2035510901);
				}
				
				case 1821484913:
				{
					return new global::haxe.lang.Closure(this, "synchronizeTournamentWithGlobals", 1821484913);
				}
				
				case 354163915:
				{
					return new global::haxe.lang.Closure(this, "calculateArmorAmuletsPoints", 354163915);
				}
				
				case 634204879:
				{
					return new global::haxe.lang.Closure(this, "calculateDragonTeamPower", 634204879);
				}
				
				case 1671649504:
				{
					return new global::haxe.lang.Closure(this, "calculateDragonTeamPowerOldVersion", 1671649504);
				}
				
				case 555327006:
				{
					return new global::haxe.lang.Closure(this, "calculate_fake_dragon_team_power", 555327006);
				}
				
				case 737087281:
				{
					return new global::haxe.lang.Closure(this, "updateDragonsTeamPower", 737087281);
				}
				
				case 641621526:
				{
					return new global::haxe.lang.Closure(this, "set_tournament_winning_streak_count", 641621526);
				}
				
				case 2091582980:
				{
					return new global::haxe.lang.Closure(this, "set_last_tournament_victory_time", 2091582980);
				}
				
				case 1149497488:
				{
					return new global::haxe.lang.Closure(this, "get_last_tournament_victory_time", 1149497488);
				}
				
				case 1805339297:
				{
					return new global::haxe.lang.Closure(this, "update_winstreak_for_saved_battle", 1805339297);
				}
				
				case 1021856290:
				{
					return new global::haxe.lang.Closure(this, "reset_win_streaks", 1021856290);
				}
				
				case 206654082:
				{
					return new global::haxe.lang.Closure(this, "inc_win_streak", 206654082);
				}
				
				case 1080091556:
				{
					return new global::haxe.lang.Closure(this, "check_reset_winning_streak_count", 1080091556);
				}
				
				case 1107417325:
				{
					return new global::haxe.lang.Closure(this, "set_battle_points", 1107417325);
				}
				
				case 1870400046:
				{
					return new global::haxe.lang.Closure(this, "setRatingReward", 1870400046);
				}
				
				case 380788025:
				{
					return new global::haxe.lang.Closure(this, "setTournamentRewards", 380788025);
				}
				
				case 2085740776:
				{
					return new global::haxe.lang.Closure(this, "calc_group_index", 2085740776);
				}
				
				case 971368573:
				{
					return new global::haxe.lang.Closure(this, "hasTimeForEnemiesUpdatePassed", 971368573);
				}
				
				case 1648647712:
				{
					return new global::haxe.lang.Closure(this, "get_enemy_dragons", 1648647712);
				}
				
				case 296020308:
				{
					return new global::haxe.lang.Closure(this, "set_status_to_enemy", 296020308);
				}
				
				case 1815032627:
				{
					return new global::haxe.lang.Closure(this, "getModel", 1815032627);
				}
				
				case 1143529464:
				{
					return new global::haxe.lang.Closure(this, "getConfig", 1143529464);
				}
				
				case 1834332349:
				{
					return new global::haxe.lang.Closure(this, "calculateTournamentBonusesForLosing", 1834332349);
				}
				
				case 437094609:
				{
					return new global::haxe.lang.Closure(this, "calculateTournamentBonusesForWin", 437094609);
				}
				
				case 652933033:
				{
					return new global::haxe.lang.Closure(this, "getTournamentEnemy", 652933033);
				}
				
				case 564681174:
				{
					return new global::haxe.lang.Closure(this, "calculateRandomBonus", 564681174);
				}
				
				case 2122069643:
				{
					return new global::haxe.lang.Closure(this, "calculateWinStreakBonus", 2122069643);
				}
				
				case 394952076:
				{
					return new global::haxe.lang.Closure(this, "calculateRageBonus", 394952076);
				}
				
				case 1242703262:
				{
					return new global::haxe.lang.Closure(this, "calculateTournamentBonuses", 1242703262);
				}
				
				case 1158967135:
				{
					return new global::haxe.lang.Closure(this, "updateTournamentState", 1158967135);
				}
				
				case 435027994:
				{
					return new global::haxe.lang.Closure(this, "clientInited", 435027994);
				}
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
			}
		}
		
		
		/// <summary>
		/// Dynamic invocation. Each case converts the dynargs entries with the runtime helpers into
		/// the method's parameter types and calls it. Methods with a result return it directly.
		/// </summary>
		public override object __hx_invokeField (string field, int hash, global::haxe.root.Array dynargs)
		{
			switch (hash) {
				case 2133922127:
				{
					return this.getDefeatedEnemyCount();
				}
				
				case 266933543:
				{
					return this.getMinPlayerLevel();
				}
				
				case 222432602:
				{
					return this.getRecalculationEndTimeMSeconds();
				}
				
				case 1119821636:
				{
					return this.getEndTimeMSeconds();
				}
				
				case 1603753163:
				{
					return this.getStartTimeMSeconds();
				}
				
				case 1675789723:
				{
					return this.getState();
				}
				
				case 306175759:
				{
					this.setState(global::haxe.lang.Runtime.toString(dynargs[0]));
					break;
				}
				
				case 2142610434:
				{
					this.completeTournament(global::haxe.lang.Runtime.toDouble(dynargs[0]));
					break;
				}
				
				case 493061776:
				{
					this.updateTournamentStateBasedOnTick(global::haxe.lang.Runtime.toDouble(dynargs[0]));
					break;
				}
				
				case 299273397:
				{
					this.updateTournamentStateBasedOnConfig(global::haxe.lang.Runtime.toDouble(dynargs[0]));
					break;
				}
				
				case 580341899:
				{
					this.tickTournamentState(global::haxe.lang.Runtime.toDouble(dynargs[0]));
					break;
				}
				
				case 403984687:
				{
					return this.canUpdateTournamentState();
				}
				
				case 561814298:
				{
					this.rewardCollected(global::haxe.lang.Runtime.toDouble(dynargs[0]));
					break;
				}
				
				case 1225321741:
				{
					return this.canReplaceTournament();
				}
				
				case 1249469761:
				{
					this.updateTournamentConfigFromGlobal(global::haxe.lang.Runtime.toDouble(dynargs[0]));
					break;
				}
				
				case 232536558:
				{
					this.updateTournamentOnLevelUp(global::haxe.lang.Runtime.toDouble(dynargs[0]));
					break;
				}
				
				case 1713010663:
				{
					// The two optional arguments are wrapped as nullable values, so a missing or
					// null argument takes the method's default.
					this.initDefaultTournamentFromGlobal(global::haxe.lang.Runtime.toDouble(dynargs[0]), global::haxe.lang.Null<object>.ofDynamic<int>(dynargs[1]), global::haxe.lang.Null<object>.ofDynamic<bool>(dynargs[2]));
					break;
				}
				
				case 2035510901:
				{
					return this.getDefaultTournamentModel();
				}
				
				case 1821484913:
				{
					this.synchronizeTournamentWithGlobals(global::haxe.lang.Runtime.toDouble(dynargs[0]));
					break;
				}
				
				case 354163915:
				{
					return this.calculateArmorAmuletsPoints(((ArmorPowerInfo) (dynargs[0]) ), ((DragonPowerInfo) (dynargs[1]) ), global::haxe.lang.Runtime.toDouble(dynargs[2]), global::haxe.lang.Runtime.toDouble(dynargs[3]));
				}
				
				case 634204879:
				{
					return this.calculateDragonTeamPower();
				}
				
				case 1671649504:
				{
					return this.calculateDragonTeamPowerOldVersion();
				}
				
				case 555327006:
				{
					return this.calculate_fake_dragon_team_power(dynargs[0], global::haxe.lang.Runtime.toBool(dynargs[1]));
				}
				
				case 737087281:
				{
					this.updateDragonsTeamPower();
					break;
				}
				
				case 641621526:
				{
					this.set_tournament_winning_streak_count(global::haxe.lang.Runtime.toInt(dynargs[0]));
					break;
				}
				
				case 2091582980:
				{
					this.set_last_tournament_victory_time(global::haxe.lang.Runtime.toDouble(dynargs[0]));
					break;
				}
				
				case 1149497488:
				{
					return this.get_last_tournament_victory_time();
				}
				
				case 1805339297:
				{
					this.update_winstreak_for_saved_battle();
					break;
				}
				
				case 1021856290:
				{
					this.reset_win_streaks();
					break;
				}
				
				case 206654082:
				{
					this.inc_win_streak(global::haxe.lang.Runtime.toDouble(dynargs[0]));
					break;
				}
				
				case 1080091556:
				{
					return this.check_reset_winning_streak_count(global::haxe.lang.Runtime.toDouble(dynargs[0]));
				}
				
				case 1107417325:
				{
					this.set_battle_points(global::haxe.lang.Runtime.toDouble(dynargs[0]));
					break;
				}
				
				case 1870400046:
				{
					this.setRatingReward();
					break;
				}
				
				case 380788025:
				{
					this.setTournamentRewards();
					break;
				}
				
				case 2085740776:
				{
					return this.calc_group_index();
				}
				
				case 971368573:
				{
					return this.hasTimeForEnemiesUpdatePassed(global::haxe.lang.Runtime.toDouble(dynargs[0]));
				}
				
				case 1648647712:
				{
					return this.get_enemy_dragons(global::haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				case 296020308:
				{
					this.set_status_to_enemy(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toInt(dynargs[1]));
					break;
				}
				
				case 1815032627:
				{
					return this.getModel();
				}
				
				case 1143529464:
				{
					return this.getConfig();
				}
				
				case 1834332349:
				{
					return this.calculateTournamentBonusesForLosing();
				}
				
				case 437094609:
				{
					return this.calculateTournamentBonusesForWin(dynargs[0]);
				}
				
				case 652933033:
				{
					return this.getTournamentEnemy(dynargs[0]);
				}
				
				case 564681174:
				{
					return this.calculateRandomBonus();
				}
				
				case 2122069643:
				{
					return this.calculateWinStreakBonus();
				}
				
				case 394952076:
				{
					return this.calculateRageBonus(dynargs[0]);
				}
				
				case 1242703262:
				{
					return this.calculateTournamentBonuses(dynargs[0]);
				}
				
				case 1158967135:
				{
					this.updateTournamentState(global::haxe.lang.Runtime.toDouble(dynargs[0]));
					break;
				}
				
				case 435027994:
				{
					this.clientInited(global::haxe.lang.Runtime.toDouble(dynargs[0]));
					break;
				}
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
			}
			
			// Void methods leave the switch through break and therefore report null to the dynamic
			// caller.
			return null;
		}

	}
}

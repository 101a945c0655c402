/*
 * Creates, updates and queries the player's stored battles, keeping one battle per storage slot
 * chosen by battle type. createBattle collects the player's and the enemies' battle dragons into
 * one dragons map keyed by id and stores the new battle. The set methods and
 * addNewRecordToBattleLog then change it only through writeBattle, which needs the battle to carry
 * battle_type to find its slot. The query methods group dragons by the player id prefix of their
 * keys and treat cur_hp above 0 as alive.
 */
using System;

namespace mimevel.modules
{
	/// <summary>
	/// Battle state of the player: one league battle ("player.battles.battleLeague", for custom
	/// and fake battles) and one tournament battle ("player.battles.battleTournament"). Battle
	/// dragons are keyed "&lt;player id&gt;$&lt;dragon id&gt;". Every setter writes both the
	/// battle object in hand and storage, so callers keep reading the object they hold.
	/// </summary>
	public class DLFBattles : haxe.lang.HxObject
	{
		
		public DLFBattles(haxe.lang.EmptyObject empty)
		{
		}
		
		
		public DLFBattles()
		{
			global::mimevel.modules.DLFBattles.__hx_ctor_mimevel_modules_DLFBattles(this);
		}
		
		
		public static void __hx_ctor_mimevel_modules_DLFBattles(global::mimevel.modules.DLFBattles __hx_this)
		{
			__hx_this.ai = new global::mimevel.modules.AI();
		}
		
		
		public static string getStorageName(string battle_type)
		{
			// Only custom_battle and fake_battle map to the league slot. Every other type,
			// including null, shares the tournament slot.
			return (string.Equals(battle_type, "custom_battle") || string.Equals(battle_type, "fake_battle")) ? "battleLeague" : "battleTournament";
		}
		
		
		/// <summary>
		/// A copy of the stored battle for the type, or null when there is none.
		/// </summary>
		public static object GetBattleByType(string battle_type)
		{
			string path = global::haxe.lang.Runtime.concat("player.battles.", global::mimevel.modules.DLFBattles.getStorageName(battle_type));
			if (!global::haxe.root.globals.context.storage.has_property(path))
			{
				return null;
			}
			
			return global::haxe.root.globals.context.storage.getProperty(path, true);
		}
		
		
		public static int extractDragonIdFromBattleDragonId(string battleDragonId)
		{
			// The id is the text after the last $: "p1$12" gives 12. Without a $, LastIndexOf
			// returns -1 and the whole string is parsed.
			return global::haxe.root.Std.parseInt(battleDragonId.Substring(battleDragonId.LastIndexOf("$") + 1)).@value;
		}
		
		
		public static string extractPlayerIdFromBattleDragonId(string battleDragonId)
		{
			// Splitting at the last $ keeps any $ inside the player id: "a$b$3" gives "a$b". A key
			// with no $ yields the empty string.
			int index = battleDragonId.LastIndexOf("$");
			return (index < 0) ? string.Empty : battleDragonId.Substring(0, index);
		}
		
		public global::mimevel.modules.AI ai;
		
		/// <summary>
		/// Sets a value at a dotted path inside the battle object and at the same path in storage.
		/// </summary>
		public virtual void writeBattle(object battle, global::haxe.root.Array<object> path, object @value)
		{
			object holder = battle;
			int _g = 0;
			// Every segment but the last names a container. Missing ones are created as empty
			// objects and attached, so a path into a new dragon or skill entry works. The path
			// must hold at least one segment.
			while (_g < path.length - 1)
			{
				string key = global::haxe.lang.Runtime.toString(path[_g]);
				_g++;
				object next = global::haxe.root.Reflect.field(holder, key);
				if (next == null)
				{
					next = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
					global::haxe.root.Reflect.setField(holder, key, next);
				}
				
				holder = next;
			}
			
			global::haxe.root.Reflect.setField(holder, global::haxe.lang.Runtime.toString(path[path.length - 1]), @value);
			// The slot comes from the battle's own battle_type, so the write lands where that
			// battle was stored. For path ["dragons","p$3","cur_hp"] on a fake_battle, the storage
			// key is player.battles.battleLeague.dragons.p$3.cur_hp.
			string storagePath = global::haxe.lang.Runtime.concat("player.battles.", global::mimevel.modules.DLFBattles.getStorageName(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(battle, "battle_type", 516906593, true))));
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(storagePath, "."), path.join(".")), global::haxe.root.CopyObject.copyObject<object>(@value));
		}
		
		
		/// <summary>
		/// Builds and stores a new battle (status 1, turn 0) of the player's team against the
		/// enemies' teams. player_dragons may list map dragon ids ("3,7"); otherwise the stored
		/// battle_team fights. enemy_dragons may carry the enemy battle dragons as JSON; otherwise
		/// they come from the league (custom and fake battles) or the tournament.
		/// </summary>
		public virtual void createBattle(string battle_type, string field_type, global::haxe.root.Array<object> enemy_ids, string player_dragons, string enemy_dragons, double time)
		{
			string playerId = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.social_id", true));
			global::haxe.root.Array<int> team = new global::haxe.root.Array<int>(new int[]{});
			// "3,7" yields the team [3, 7]. An empty or null string falls back to the stored
			// battle_team.
			if (!string.IsNullOrEmpty(player_dragons))
			{
				global::haxe.root.Array<object> parts = global::haxe.lang.StringExt.split(player_dragons, ",");
				int _g = 0;
				while (_g < parts.length)
				{
					team.push(global::haxe.root.Std.parseInt(global::haxe.lang.Runtime.toString(parts[_g])).@value);
					_g++;
				}
				
			}
			else if (global::haxe.root.globals.context.storage.has_property("player.battle_team"))
			{
				team = ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.root.globals.context.storage.getProperty("player.battle_team", true)) ))) );
			}
			
			// A missing battle_team also ends here, because team then stays empty.
			if (team.length == 0)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Battle team is empty", "empty_battle_team"));
			}
			
			object dragons = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			string firstPlayerDragon = null;
			int _g1 = 0;
			while (_g1 < team.length)
			{
				// Each model is keyed by its own id field. The first one becomes the battle's
				// current player dragon, and a repeated id overwrites the earlier entry.
				object model = global::haxe.root.globals.context.map.dragons.getBattleModel(team[_g1], time);
				_g1++;
				string uid = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(model, "id", 23515, true));
				global::haxe.root.Reflect.setField(dragons, uid, model);
				if (firstPlayerDragon == null)
				{
					firstPlayerDragon = uid;
				}
				
			}
			
			global::haxe.root.Array<object> enemies = new global::haxe.root.Array<object>();
			// Enemies given as JSON replace the lookup entirely, and enemy_ids is then not read.
			if (!string.IsNullOrEmpty(enemy_dragons))
			{
				enemies = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.Json.parse(enemy_dragons)) ))) );
			}
			else
			{
				// League lookup applies to custom and fake battles and tournament lookup to every
				// other type. The dragons of all enemy ids are joined in order.
				bool league = string.Equals(global::mimevel.modules.DLFBattles.getStorageName(battle_type), "battleLeague");
				int _g2 = 0;
				while (_g2 < enemy_ids.length)
				{
					string enemyId = global::haxe.lang.Runtime.toString(enemy_ids[_g2]);
					_g2++;
					enemies = enemies.concat(league ? global::haxe.root.globals.context.player.league.get_enemy_dragons(enemyId) : global::haxe.root.globals.context.player.tournament.get_enemy_dragons(enemyId));
				}
				
			}
			
			if (enemies.length == 0)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("No enemy dragons for the battle", "no_enemy_dragons"));
			}
			
			string firstEnemyDragon = null;
			int _g3 = 0;
			while (_g3 < enemies.length)
			{
				object enemy = enemies[_g3];
				_g3++;
				string uid = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(enemy, "id", 23515, true));
				// Enemy dragons go into the same map as the player's, so an enemy id equal to a
				// player dragon id overwrites that entry.
				global::haxe.root.Reflect.setField(dragons, uid, enemy);
				if (firstEnemyDragon == null)
				{
					firstEnemyDragon = uid;
				}
				
			}
			
			// The new battle has an empty log, battle_type, the joined dragons map and
			// turns_counter 0, matching the hashes the other methods read. The first player and
			// enemy dragon ids and the time are stored alongside.
			object battle = new global::haxe.lang.DynamicObject(new int[]{5395588, 479678728, 516906593, 980359071, 1321487825, 1901682432, 1934154500}, new object[]{new global::haxe.root.Array<object>(), firstPlayerDragon, battle_type, field_type, firstEnemyDragon, dragons, new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{})}, new int[]{100394802, 150425674, 1145401555}, new double[]{((double) (1) ), time, ((double) (0) )});
			// Storing replaces any earlier battle in the same slot.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("player.battles.", global::mimevel.modules.DLFBattles.getStorageName(battle_type)), battle);
		}
		
		
		/// <summary>
		/// Appends {type, turn, data} to the battle's log.
		/// </summary>
		public virtual void addNewRecordToBattleLog(object battle, string type, object data)
		{
			global::haxe.root.Array<object> log = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(battle, "log", 5395588, true)) ))) );
			// A missing log starts a new array. An existing one is copied, and the copy replaces
			// it through writeBattle, so the in-hand battle and storage end up with the same log.
			log = (log == null) ? new global::haxe.root.Array<object>() : log.copy();
			// The record's turn is the battle's current turns_counter, so every record added
			// during one turn carries the same number.
			log.push(new global::haxe.lang.DynamicObject(new int[]{1113806378, 1292432058}, new object[]{data, type}, new int[]{1292233597}, new double[]{global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(battle, "turns_counter", 1145401555, true))}));
			this.writeBattle(battle, new global::haxe.root.Array<object>(new object[]{"log"}), log);
		}
		
		
		public virtual void setDragonHP(object battle, string dragonId, int hp)
		{
			this.writeBattle(battle, new global::haxe.root.Array<object>(new object[]{"dragons", dragonId, "cur_hp"}), hp);
		}
		
		
		public virtual void setKilledDragons(object battle, string dragonId, int count)
		{
			this.writeBattle(battle, new global::haxe.root.Array<object>(new object[]{"dragons", dragonId, "killed_dragons"}), count);
		}
		
		
		public virtual void setSkillCooldown(object battle, string dragonId, int skillId, int cooldown)
		{
			// The skill id becomes a string key, giving
			// dragons.<id>.selected_skill_ids.<skill>.coolDown. writeBattle creates any missing
			// level.
			this.writeBattle(battle, new global::haxe.root.Array<object>(new object[]{"dragons", dragonId, "selected_skill_ids", global::haxe.root.Std.@string(skillId), "coolDown"}), cooldown);
		}
		
		
		public virtual void setSuperSkillCooldown(object battle, int skillId, int cooldown)
		{
			this.writeBattle(battle, new global::haxe.root.Array<object>(new object[]{"super_skills_cooldown", global::haxe.root.Std.@string(skillId)}), cooldown);
		}
		
		
		public virtual void setCurrPlayerDragon_id(object battle, string dragonId)
		{
			this.writeBattle(battle, new global::haxe.root.Array<object>(new object[]{"cur_player_dragon_id"}), dragonId);
		}
		
		
		public virtual void setCurrEnemyDragonId(object battle, string dragonId)
		{
			this.writeBattle(battle, new global::haxe.root.Array<object>(new object[]{"cur_enemy_dragon_id"}), dragonId);
		}
		
		
		public virtual void setCurrBattleTurnsCounter(object battle, int turns)
		{
			this.writeBattle(battle, new global::haxe.root.Array<object>(new object[]{"turns_counter"}), turns);
		}
		
		
		public virtual void clear_tournament_battle()
		{
			// Only the tournament slot is cleared; a league battle stays stored.
			if (global::haxe.root.globals.context.storage.has_property("player.battles.battleTournament"))
			{
				global::haxe.root.globals.context.storage.set_property("player.battles.battleTournament", null);
			}
			
		}
		
		
		/// <summary>
		/// The battle dragons of one player, in key order.
		/// </summary>
		public virtual global::haxe.root.Array<object> getDragonsByPlayerId(object battle, string playerId)
		{
			global::haxe.root.Array<object> result = new global::haxe.root.Array<object>();
			object dragons = global::haxe.lang.Runtime.getField(battle, "dragons", 1901682432, true);
			// Keys are visited in orderedKeys order. A dragon belongs to the player whose id is
			// the part of its key before the last $.
			global::haxe.root.Array<object> keys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(dragons);
			int _g = 0;
			while (_g < keys.length)
			{
				string key = global::haxe.lang.Runtime.toString(keys[_g]);
				_g++;
				if (string.Equals(global::mimevel.modules.DLFBattles.extractPlayerIdFromBattleDragonId(key), playerId))
				{
					result.push(global::haxe.root.Reflect.field(dragons, key));
				}
				
			}
			
			return result;
		}
		
		
		public virtual global::haxe.root.Array<object> getAllPlayersIdsFromBattle(object battle)
		{
			global::haxe.root.Array<object> result = new global::haxe.root.Array<object>();
			global::haxe.root.Array<object> keys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.lang.Runtime.getField(battle, "dragons", 1901682432, true));
			int _g = 0;
			while (_g < keys.length)
			{
				string playerId = global::mimevel.modules.DLFBattles.extractPlayerIdFromBattleDragonId(global::haxe.lang.Runtime.toString(keys[_g]));
				_g++;
				// Each player id is listed once, in order of first appearance.
				if (result.indexOf(playerId, default(global::haxe.lang.Null<int>)) < 0)
				{
					result.push(playerId);
				}
				
			}
			
			return result;
		}
		
		
		public virtual int getAliveDragonCount(object battle, string playerId)
		{
			int count = 0;
			global::haxe.root.Array<object> team = this.getDragonsByPlayerId(battle, playerId);
			int _g = 0;
			while (_g < team.length)
			{
				// A dragon counts as alive only with cur_hp above 0; zero or negative hp counts as
				// dead.
				if (global::haxe.lang.Runtime.getField_f(team[_g], "cur_hp", 1054432167, true) > 0)
				{
					count++;
				}
				
				_g++;
			}
			
			return count;
		}
		
		
		/// <summary>
		/// True when every dragon not of the local player has no hp left.
		/// </summary>
		public virtual bool areAllEnemyDragonsDead(object battle)
		{
			string playerId = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.social_id", true));
			global::haxe.root.Array<object> players = this.getAllPlayersIdsFromBattle(battle);
			int _g = 0;
			while (_g < players.length)
			{
				string id = global::haxe.lang.Runtime.toString(players[_g]);
				_g++;
				// The result is true as well when the battle holds no dragons of any other player.
				if (!string.Equals(id, playerId) && this.getAliveDragonCount(battle, id) > 0)
				{
					return false;
				}
				
			}
			
			return true;
		}
		
		
		/// <summary>
		/// The first living dragon (key order) of the team that dragonId belongs to, or null.
		/// </summary>
		public virtual string getFirstAliveDragonInTeam(object battle, string dragonId)
		{
			// The returned id can be dragonId itself when that dragon is still alive.
			global::haxe.root.Array<object> team = this.getDragonsByPlayerId(battle, global::mimevel.modules.DLFBattles.extractPlayerIdFromBattleDragonId(dragonId));
			int _g = 0;
			while (_g < team.length)
			{
				object dragon = team[_g];
				_g++;
				if (global::haxe.lang.Runtime.getField_f(dragon, "cur_hp", 1054432167, true) > 0)
				{
					return global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragon, "id", 23515, true));
				}
				
			}
			
			return null;
		}
		
		
		/// <summary>
		/// The enemy dragon of the highest rarity (Rarity_Impl_.order of its definition); with
		/// onlyDefeated, only those with no hp left count. Null when none qualifies.
		/// </summary>
		public virtual object getRarestEnemyDragon(object battle, bool onlyDefeated)
		{
			string playerId = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.social_id", true));
			object dragons = global::haxe.lang.Runtime.getField(battle, "dragons", 1901682432, true);
			global::haxe.root.Array<object> keys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(dragons);
			object rarest = null;
			// Starting below -1 lets a dragon whose rarity is missing from the order list (indexOf
			// gives -1) still be chosen when no better one exists.
			int rarestIndex = -2;
			int _g = 0;
			while (_g < keys.length)
			{
				string key = global::haxe.lang.Runtime.toString(keys[_g]);
				_g++;
				if (string.Equals(global::mimevel.modules.DLFBattles.extractPlayerIdFromBattleDragonId(key), playerId))
				{
					continue;
				}
				
				object dragon = global::haxe.root.Reflect.field(dragons, key);
				if (onlyDefeated && global::haxe.lang.Runtime.getField_f(dragon, "cur_hp", 1054432167, true) > 0)
				{
					continue;
				}
				
				object rarity = global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragon, "dragon_definition_id", 224712667, true)), "rarity"}));
				int index = global::mimevel._DefTypes.Rarity_Impl_.order.indexOf(rarity, default(global::haxe.lang.Null<int>));
				// The strict comparison keeps the first dragon in key order on ties: rarity
				// indices 0, 2, 2 select the first dragon with index 2.
				if (index > rarestIndex)
				{
					rarestIndex = index;
					rarest = dragon;
				}
				
			}
			
			return rarest;
		}
		
	}
}

/*
 * Reads and updates a player's league state in the global storage under "player.league" paths,
 * with static defs consulted only for rewards. Enemies sit in a map keyed by enemy ID, and each
 * entry holds a numeric status, a filter, dragons and optional battle mods. Several methods walk
 * that map in orderedKeys order and treat status 2 as defeated. No instance state is kept, so
 * every call reads storage afresh and sees writes made by earlier calls. The two overrides at the
 * end route dynamic, hash-keyed access to the same public methods.
 */
using System;

namespace mimevel.modules {
	public class DLFLeague : haxe.lang.HxObject {
		/// <summary>
		/// Used by the Haxe runtime to create an instance without running
		/// __hx_ctor_mimevel_modules_DLFLeague; the body is empty.
		/// </summary>
		public DLFLeague(haxe.lang.EmptyObject empty) {
		}

		public DLFLeague() {
			mimevel.modules.DLFLeague.__hx_ctor_mimevel_modules_DLFLeague(this);
		}

		/// <summary>
		/// 3600000 is 60 × 60 × 1000, the number of milliseconds in one hour; the other three
		/// values are plain counts set once before first use of the type.
		/// </summary>
		static DLFLeague() {
			HOURS_TO_MSECOND_COEF = 3600000;
			START_LEAGUE_STAGE = 1;
			MAX_ENEMIES = 7;
			MAX_IGNORE_ENEMIES = 39;
		}

		public static void __hx_ctor_mimevel_modules_DLFLeague(DLFLeague __hx_this) {
		}

		public static int HOURS_TO_MSECOND_COEF;

		public static int START_LEAGUE_STAGE;

		public static int MAX_ENEMIES;

		public static int MAX_IGNORE_ENEMIES;

		/// <summary>
		/// Returns false at the first enemy whose status is not 2, and true otherwise, so an empty
		/// enemies map counts as completed. The result is true exactly when getDefeatedEnemyCount
		/// equals the number of enemies.
		/// </summary>
		public virtual bool is_league_completed() {
			object enemies = haxe.root.globals.context.storage.getProperty(((string) ("player.league.enemies") ), ((bool) (true) ));
			int keyIndex = 0;
			haxe.root.Array<object> keys = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(enemies);
			while (keyIndex < keys.length) {
				string k = haxe.lang.Runtime.toString(keys[keyIndex]);
				 ++keyIndex;
				// getField_f yields a double and the cast to int truncates it, so a stored 2.0
				// still matches 2.
				if (((int) (haxe.lang.Runtime.getField_f(haxe.root.Reflect.@field(enemies, k), "status", 100394802, true)) ) != 2) {
					return false;
				}
			}
			
			return true;
		}

		
		/// <summary>
		/// Fails in two separate ways: the league record lacks an enemies field, or the enemies map
		/// has no key equal to enemyId. Only when both checks pass is the status written.
		/// </summary>
		public virtual void set_status_to_enemy(string enemyId, int battleEndStatus) {
			object p1 = haxe.root.globals.context.storage.getProperty(((string) ("player.league") ), ((bool) (true) ));
			if (!haxe.root.Reflect.hasField(p1, "enemies")) {
				throw haxe.lang.HaxeException.wrap(new haxe.root.Error("Can\'t set status. Bad League data.", default(string)));
			}
			
			if (haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(p1, "enemies", 1393453222, true), enemyId)) {
				// The write goes through a dotted path, e.g. enemyId "e5" gives
				// "player.league.enemies.e5.status", so only that one field is replaced and the
				// rest of the enemy entry is kept.
				haxe.root.globals.context.storage.set_property(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("player.league.enemies.", enemyId), ".status"), ((object) (battleEndStatus) ));
			}
			else {
				throw haxe.lang.HaxeException.wrap(new haxe.root.Error(haxe.lang.Runtime.concat("Can not set status. There is no enemy with ID=", enemyId), default(string)));
			}
			
		}

		
		/// <summary>
		/// Gives an empty array when storage has no enemies or the league status is 3. Otherwise it
		/// collects the filter of every enemy not yet at status 2, in orderedKeys order.
		/// </summary>
		public virtual haxe.root.Array<object> get_enemies_filter_for_league_service() {
			haxe.root.Array<object> filters = new haxe.root.Array<object>(new object[]{});
			if (( !haxe.root.globals.context.storage.has_property("player.league.enemies") || haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty(((string) ("player.league.status") ), ((bool) (true) ))) == 3 )) {
				return filters;
			}
			
			object enemies = haxe.root.globals.context.storage.getProperty(((string) ("player.league.enemies") ), ((bool) (true) ));
			int keyIndex = 0;
			haxe.root.Array<object> keys = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(enemies);
			while (keyIndex < keys.length) {
				string k = haxe.lang.Runtime.toString(keys[keyIndex]);
				 ++keyIndex;
				object enemy = haxe.root.Reflect.@field(enemies, k);
				if (((int) (haxe.lang.Runtime.getField_f(enemy, "status", 100394802, true)) ) != 2) {
					// The filter field is passed through Runtime.toString, so the array holds
					// strings whatever type the stored value has.
					filters.push(global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(enemy, "filter", 87367608, true)));
				}
				
			}
			
			return filters;
		}

		
		/// <summary>
		/// Reads dlf.dlf_common.league_reward_base from defs, not storage, and returns the result
		/// of CopyObject.copyObject on it. It takes no input from the player's league progress.
		/// </summary>
		public virtual object calc_rewards() {
			haxe.root.Array<object> keypath = new haxe.root.Array<object>(new object[]{"dlf", "dlf_common", "league_reward_base"});
			object reward = haxe.root.globals.context.defs.searchProperty(keypath);
			return global::haxe.root.CopyObject.copyObject<object>(reward);
		}

		
		/// <summary>
		/// Counts enemies with status exactly 2; with three enemies at statuses 2, 1, 2 the result
		/// is 2.
		/// </summary>
		public virtual int getDefeatedEnemyCount() {
			int defeatedCount = 0;
			object enemies = haxe.root.globals.context.storage.getProperty(((string) ("player.league.enemies") ), ((bool) (true) ));
			int keyIndex = 0;
			haxe.root.Array<object> keys = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(enemies);
			while (keyIndex < keys.length) {
				string k = haxe.lang.Runtime.toString(keys[keyIndex]);
				 ++keyIndex;
				if (((int) (haxe.lang.Runtime.getField_f(haxe.root.Reflect.@field(enemies, k), "status", 100394802, true)) ) == 2) {
					defeatedCount++;
				}
				
			}
			
			return defeatedCount;
		}

		
		/// <summary>
		/// Throws when enemyId is not a key of the enemies map. Otherwise it builds one battle
		/// dragon per key of the enemy's dragons map, in orderedKeys order.
		/// </summary>
		public virtual haxe.root.Array<object> get_enemy_dragons(string enemyId) {
			object storageProp = haxe.root.globals.context.storage.getProperty(((string) ("player.league") ), ((bool) (true) ));
			if (!haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(storageProp, "enemies", 1393453222, true), enemyId)) {
				throw haxe.lang.HaxeException.wrap(new haxe.root.Error(haxe.lang.Runtime.concat("There is no enemy with ID=", enemyId), default(string)));
			}
			
			object enemy = haxe.root.Reflect.@field(haxe.lang.Runtime.getField(storageProp, "enemies", 1393453222, true), enemyId);
			object mods = default(object);
			// mods starts as an empty DynamicObject, so getEnemyBattleDragon is passed that empty
			// object instead of null when the enemy has no battle_mods entry.
			mods = new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			if (haxe.root.globals.context.storage.has_property(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("player.league.enemies.", enemyId), ".battle_mods"))) {
				mods = haxe.root.globals.context.storage.getProperty(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("player.league.enemies.", enemyId), ".battle_mods"), ((bool) (true) ));
			}
			
			haxe.root.Array<object> arr = new haxe.root.Array<object>(new object[]{});
			haxe.root.Array<object> keys = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(haxe.lang.Runtime.getField(enemy, "dragons", 1901682432, true));
			int keyIndex = 0;
			while (keyIndex < keys.length) {
				string k = haxe.lang.Runtime.toString(keys[keyIndex]);
				 ++keyIndex;
				// Each call receives the dragon's stored data, its key in the dragons map, the
				// enemy ID and the same mods object shared by all dragons of this enemy.
				arr.push(haxe.root.globals.context.map.dragons.getEnemyBattleDragon(haxe.root.Reflect.@field(haxe.lang.Runtime.getField(enemy, "dragons", 1901682432, true), k), k, enemyId, mods));
			}
			
			return arr;
		}

		
		/// <summary>
		/// Checks only that "player.league" exists, not that it has enemies, status or stage
		/// fields.
		/// </summary>
		public bool exist() {
			return haxe.root.globals.context.storage.has_property("player.league");
		}

		
		public int get_status() {
			// The stored value goes through Runtime.toInt before the cast to int.
			return ((int) (haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty(((string) ("player.league.status") ), ((bool) (true) )))) );
		}

		
		public void set_status(int value) {
			haxe.root.globals.context.storage.set_property("player.league.status", ((object) (value) ));
		}

		
		public int get_stage() {
			return ((int) (haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty(((string) ("player.league.stage") ), ((bool) (true) )))) );
		}

		
		public void set_stage(int value) {
			haxe.root.globals.context.storage.set_property("player.league.stage", ((object) (value) ));
		}

		
		/// <summary>
		/// The comparison is strict, so a time equal to expires_date is not over yet. The value
		/// passed in must use the same unit as the stored expires_date.
		/// </summary>
		public bool is_over(double time) {
			return ((double) (haxe.lang.Runtime.toDouble(haxe.root.globals.context.storage.getProperty(((string) ("player.league.expires_date") ), ((bool) (true) )))) ) < ((double) (time) );
		}

		
		/// <summary>
		/// Each known hash returns a Closure bound to this instance, so a caller can fetch a method
		/// by name and invoke it later. Any other hash falls through to the base class.
		/// </summary>
		public override object __hx_getField(string @field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			switch (hash) {
				case 102883593:
				{
					return new haxe.lang.Closure(this, "is_over", 102883593);
				}
				
				
				case 721793825:
				{
					return new haxe.lang.Closure(this, "set_stage", 721793825);
				}
				
				
				case 1203029781:
				{
					return new haxe.lang.Closure(this, "get_stage", 1203029781);
				}
				
				
				case 2046883183:
				{
					return new haxe.lang.Closure(this, "set_status", 2046883183);
				}
				
				
				case 1988318971:
				{
					return new haxe.lang.Closure(this, "get_status", 1988318971);
				}
				
				
				case 1998209719:
				{
					return new haxe.lang.Closure(this, "exist", 1998209719);
				}
				
				
				case 1648647712:
				{
					return new haxe.lang.Closure(this, "get_enemy_dragons", 1648647712);
				}
				
				
				case 2133922127:
				{
					return new haxe.lang.Closure(this, "getDefeatedEnemyCount", 2133922127);
				}
				
				
				case 1502246202:
				{
					return new haxe.lang.Closure(this, "calc_rewards", 1502246202);
				}
				
				
				case 533612096:
				{
					return new haxe.lang.Closure(this, "get_enemies_filter_for_league_service", 533612096);
				}
				
				
				case 296020308:
				{
					return new haxe.lang.Closure(this, "set_status_to_enemy", 296020308);
				}
				
				
				case 546015472:
				{
					return new haxe.lang.Closure(this, "is_league_completed", 546015472);
				}
				
				
				default:
				{
					return base.__hx_getField(@field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}

		
		public override object __hx_invokeField(string @field, int hash, haxe.root.Array dynargs) {
			switch (hash) {
				case 102883593:
				{
					return this.is_over(((double) (haxe.lang.Runtime.toDouble(dynargs[0])) ));
				}
				
				
				case 721793825:
				{
					this.set_stage(((int) (haxe.lang.Runtime.toInt(dynargs[0])) ));
					break;
				}
				
				
				case 1203029781:
				{
					return this.get_stage();
				}
				
				
				case 2046883183:
				{
					this.set_status(((int) (haxe.lang.Runtime.toInt(dynargs[0])) ));
					break;
				}
				
				
				case 1988318971:
				{
					return this.get_status();
				}
				
				
				case 1998209719:
				{
					return this.exist();
				}
				
				
				case 1648647712:
				{
					return this.get_enemy_dragons(global::haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 2133922127:
				{
					return this.getDefeatedEnemyCount();
				}
				
				
				case 1502246202:
				{
					return this.calc_rewards();
				}
				
				
				case 533612096:
				{
					return this.get_enemies_filter_for_league_service();
				}
				
				
				case 296020308:
				{
					this.set_status_to_enemy(global::haxe.lang.Runtime.toString(dynargs[0]), ((int) (haxe.lang.Runtime.toInt(dynargs[1])) ));
					break;
				}
				
				
				case 546015472:
				{
					return this.is_league_completed();
				}
				
				
				default:
				{
					return base.__hx_invokeField(@field, hash, dynargs);
				}
				
			}
			
			// Reached only after a void method, so set_stage, set_status and set_status_to_enemy
			// all yield null to a dynamic caller.
			return null;
		}

		
	}
}

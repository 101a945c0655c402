/*
 * Brings a saved game state up to version 8. It runs, in ascending order, each migration group
 * whose threshold is above the stored options.state_version, then stamps the new version. The
 * version constants name each step of that sequence, while migrateState compares against literal
 * numbers.
 */
using System;
using haxe.root;

namespace mimevel.modules {
	public class MigrationModule : haxe.lang.HxObject {
		public static int PRE_ARMOR_STATE_VERSION = 0;
		
		public static int ARMOR_STATE_VERSION = 1;
		
		public static int AMULETS_STATE_VERSION = 2;
		
		public static int ARCHIPELAGO_STATE_VERSION = 3;
		
		public static int TOKEN_STATE_VERSION = 4;
		
		public static int MONTH_DAILY_REWARD_VERSION = 5;
		
		public static int ELVEN_ARCHIPELAGO_VERSION = 6;
		
		public static int NEW_FEED_ACTIONS_VERSION = 7;
		
		public static int DEVELOP_IS_HERE_NOW = 8;
		
		/// <summary>
		/// getMaxStateVersion and migrateState use the literal 8 rather than this field, so all
		/// three must be changed together.
		/// </summary>
		public static int MAX_STATE_VERSION = 8;
		
		public MigrationModule(haxe.lang.EmptyObject empty) {
		}
		public MigrationModule() {
			mimevel.modules.MigrationModule.__hx_ctor_mimevel_modules_MigrationModule(this);
		}
		public static void __hx_ctor_mimevel_modules_MigrationModule(mimevel.modules.MigrationModule __hx_this) {
		}
		public int getMaxStateVersion() {
			return 8;
		}
		/// <summary>
		/// A state with no stored version is treated as version 0.
		/// </summary>
		public int getCurrentStateVersion() {
			haxe.lang.Null<int> downloadedVersion = global::haxe.lang.Null<object>.ofDynamic<int>(haxe.root.globals.context.storage.@get(new global::haxe.root.Array<object>(new object[]{"options", "state_version"})));
			if (downloadedVersion.hasValue) {
				return downloadedVersion.value;
			}
			return 0;
		}
		/// <summary>
		/// Reads the token version from the game definitions, not from the saved state.
		/// </summary>
		public int getCurrentTokensDefVersion() {
			return global::haxe.lang.Runtime.toInt(haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dragon_tokens", "tokens", "version"})));
		}
		/// <summary>
		/// A state already at version 8 or later returns at once, so calling this again after a
		/// successful run does nothing.
		/// </summary>
		public virtual void migrateState() {
			haxe.lang.Null<int> downloadedVersion = global::haxe.lang.Null<object>.ofDynamic<int>(haxe.root.globals.context.storage.@get(new global::haxe.root.Array<object>(new object[]{"options", "state_version"})));
			int dV = ( (downloadedVersion.hasValue) ? downloadedVersion : (new haxe.lang.Null<int>(0, true)) ).value;
			if (( dV >= 8 )) {
				return;
			}
			haxe.lang.Null<int> downloadedVersion1 = global::haxe.lang.Null<object>.ofDynamic<int>(haxe.root.globals.context.storage.@get(new global::haxe.root.Array<object>(new object[]{"options", "state_version"})));
			haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Migrating state from version ", global::haxe.lang.Runtime.toString(( (downloadedVersion1.hasValue) ? downloadedVersion1 : (new haxe.lang.Null<int>(0, true)) ).value)), " to "), global::haxe.lang.Runtime.toString(8)));
			// Each group runs when the stored version is below its threshold, so an old state
			// receives every later group in order. For example, version 2 skips the armor group
			// and runs the archipelago, token and daily reward groups. No group has a threshold
			// above 5.
			if (( dV < 1 )) {
				mimevel.modules.ArmorMigration.migrateEssencesToResources();
				mimevel.modules.ArmorMigration.migrateMagicLab();
				mimevel.modules.ArmorMigration.migrateItemStorage();
				mimevel.modules.ArmorMigration.migrateBattleTeamToPlayer();
			}
			if (( dV < 3 )) {
				mimevel.modules.ArchipelagoMigration.removeExpansions();
				mimevel.modules.ArchipelagoMigration.renameIslands();
				mimevel.modules.ArchipelagoMigration.addArchipelagoMap();
				mimevel.modules.ArchipelagoMigration.moveDesertIslandItems();
			}
			if (( dV < 4 )) {
				mimevel.modules.DragonBookMigration.migrateTokenToState();
			}
			if (( dV < 5 )) {
				mimevel.modules.MonthDailyRewardsMigration.removeOldDailyReward();
			}
			// The version is stamped only after all groups finish. If a group throws, the stored
			// version stays unchanged and the same groups run again on the next call.
			haxe.root.globals.context.storage.set_property("options.state_version", 8);
		}
		/// <summary>
		/// Reflective getter returning closures for the four methods; other names go to the base
		/// class.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			switch (hash) {
				case 609094694:
				{
					return new global::haxe.lang.Closure(this, "migrateState", 609094694);
				}
				
				case 1131361258:
				{
					return new global::haxe.lang.Closure(this, "getCurrentStateVersion", 1131361258);
				}
				
				case 986860592:
				{
					return new global::haxe.lang.Closure(this, "getCurrentTokensDefVersion", 986860592);
				}
				
				case 443435477:
				{
					return new global::haxe.lang.Closure(this, "getMaxStateVersion", 443435477);
				}
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		/// <summary>
		/// Reflective dispatch; migrateState returns nothing and falls through to the trailing
		/// null.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
			switch (hash) {
				case 609094694:
				{
					this.migrateState();
					break;
				}
				
				case 986860592:
				{
					return this.getCurrentTokensDefVersion();
				}
				
				case 1131361258:
				{
					return this.getCurrentStateVersion();
				}
				
				case 443435477:
				{
					return this.getMaxStateVersion();
				}
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			
			return null;
		}
		
	}
}

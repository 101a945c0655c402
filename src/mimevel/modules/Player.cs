/*
 * Keeps a player's core numbers (level, experience, energy, food and two balances) in the shared
 * context storage under "player.*" keys, and owns one instance of each player submodule. init
 * loads a params object into that storage. After that, the getters read values back with 0 as the
 * default, and the add, reduce and set methods validate a value, write it and report the change
 * through context.tracker.logResource. Cost objects keyed xp, game_balance, real_balance, food and
 * resources are checked by have_resources and applied by change_resource_balance or
 * change_simple_balance. Energy regenerates from a stored timestamp, updateLeagueDragonTeam builds
 * or prunes the battle team from map.dragons, and the __hx_ members let the Haxe runtime reach
 * fields and methods by name hash.
 */
namespace mimevel.modules {
	/// <summary>
	/// Player keeps none of its numeric state in its own fields: every level, balance and energy
	/// value lives in context.storage. Two Player instances therefore read and write the same
	/// numbers, and only the submodule references are per instance.
	/// </summary>
	public class Player : global::haxe.lang.HxObject {
		
		/// <summary>
		/// Skips __hx_ctor_mimevel_modules_Player, so all fourteen submodule fields stay null until
		/// something assigns them. Calling init, have_resources with a "resources" cost or add_xp
		/// on such an instance needs resources and tournament to be set first.
		/// </summary>
		public Player(global::haxe.lang.EmptyObject empty) {
		}
		
		/// <summary>
		/// Delegates to the static constructor body so the runtime can share the same
		/// initialisation with subclasses.
		/// </summary>
		public Player() {
			global::mimevel.modules.Player.__hx_ctor_mimevel_modules_Player(this);
		}
		
		
		/// <summary>
		/// The LOG_* values equal the literal tracker names that the add, reduce and set methods
		/// pass to logResource ("real", "gold", "food", "total_exp", "energy"). REAL_BALANCE,
		/// GAME_BALANCE, FOOD and EXPERIENCE equal the cost keys read by have_resources and
		/// change_simple_balance. The methods use the literals, not these fields, so changing one
		/// side does not change the other.
		/// </summary>
		static Player() {
			global::mimevel.modules.Player.LOG_REAL_BALANCE = "real";
			global::mimevel.modules.Player.LOG_GAME_BALANCE = "gold";
			global::mimevel.modules.Player.LOG_FOOD = "food";
			global::mimevel.modules.Player.LOG_TOTAL_EXPERIENCE = "total_exp";
			global::mimevel.modules.Player.LOG_ENERGY = "energy";
			global::mimevel.modules.Player.REAL_BALANCE = "real_balance";
			global::mimevel.modules.Player.GAME_BALANCE = "game_balance";
			global::mimevel.modules.Player.FOOD = "food";
			global::mimevel.modules.Player.EXPERIENCE = "xp";
		}
		
		
		/// <summary>
		/// Creates a fresh submodule of each kind for this Player. Later code depends on some of
		/// them existing: init forwards "resources" params to resources, have_resources and
		/// change_resource_balance call into resources, and add_xp calls tournament after every
		/// nonzero gain.
		/// </summary>
		public static void __hx_ctor_mimevel_modules_Player(global::mimevel.modules.Player __hx_this) {
			__hx_this.news = new global::mimevel.modules.PlayerNews();
			__hx_this.rewards = new global::mimevel.modules.Rewards();
			__hx_this.itemsStorage = new global::mimevel.modules.PlayerItemStorage();
			__hx_this.battles = new global::mimevel.modules.DLFBattles();
			__hx_this.league = new global::mimevel.modules.DLFLeague();
			__hx_this.tournament = new global::mimevel.modules.DLFTournament();
			__hx_this.giftForReview = new global::mimevel.modules.GiftForReview();
			__hx_this.resources = new global::mimevel.modules.ResourcesModule();
			__hx_this.friends = new global::mimevel.modules.PlayerFriends();
			__hx_this.training = new global::mimevel.modules.DLFTrainingCenter();
			__hx_this.hidden_events = new global::mimevel.modules.HiddenEvents();
			__hx_this.monthDailyRewards = new global::mimevel.modules.MonthDailyRewardModule();
			__hx_this.unityAds = new global::mimevel.modules.UnityAds();
			__hx_this.guild = new global::mimevel.modules.Guild();
		}
		
		
		public static string LOG_REAL_BALANCE;
		
		public static string LOG_GAME_BALANCE;
		
		public static string LOG_FOOD;
		
		public static string LOG_TOTAL_EXPERIENCE;
		
		public static string LOG_ENERGY;
		
		public static string REAL_BALANCE;
		
		public static string GAME_BALANCE;
		
		public static string FOOD;
		
		public static string EXPERIENCE;
		
		
		public global::mimevel.modules.PlayerNews news;
		
		public global::mimevel.modules.PlayerFriends friends;
		
		public global::mimevel.modules.Rewards rewards;
		
		public global::mimevel.modules.PlayerItemStorage itemsStorage;
		
		public global::mimevel.modules.DLFLeague league;
		
		/// <summary>
		/// add_xp calls updateTournamentOnLevelUp on this module after every nonzero experience
		/// gain, with the current environment time, whether or not the level actually changed.
		/// </summary>
		public global::mimevel.modules.DLFTournament tournament;
		
		public global::mimevel.modules.DLFTrainingCenter training;
		
		public global::mimevel.modules.DLFBattles battles;
		
		public global::mimevel.modules.GiftForReview giftForReview;
		
		/// <summary>
		/// Handles the "resources" part of a cost: init forwards params.resources to it,
		/// have_resources asks hasResources, and change_resource_balance calls addResources or
		/// reduceResources after the simple balances are applied.
		/// </summary>
		public global::mimevel.modules.ResourcesModule resources;
		
		public global::mimevel.modules.HiddenEvents hidden_events;
		
		public global::mimevel.modules.MonthDailyRewardModule monthDailyRewards;
		
		public global::mimevel.modules.UnityAds unityAds;
		
		public global::mimevel.modules.Guild guild;
		
		
		private static global::System.Collections.Generic.Dictionary<string, int> czd;
		
		
		/// <summary>
		/// Copies a params object into storage field by field, validating as it goes. Each value is
		/// stored as soon as it passes its check, so when a later check fails, the earlier
		/// properties have already been written. Optional blocks only run when their field exists
		/// on params. Values left out of params keep whatever storage already held.
		/// </summary>
		public virtual void init(object @params) {
			// getField_f returns a double, and the int cast truncates toward zero before
			// validation. A level of 3.9 is stored as 3, and 0.5 becomes 0, which the positive
			// check then sees.
			int level = ((int) (global::haxe.lang.Runtime.getField_f(@params, "level", 1919096196, true)) );
			global::mimevel.Utils.check_int_positive(((object) (level) ), "Уровень игрока");
			global::haxe.root.globals.context.storage.set_property("player.level", ((object) (level) ));
			int exp = ((int) (global::haxe.lang.Runtime.getField_f(@params, "exp", 5049501, true)) );
			global::mimevel.Utils.check_int_positive_or_0(((object) (exp) ), "Опыт игрока");
			global::haxe.root.globals.context.storage.set_property("player.exp", ((object) (exp) ));
			// total_exp stays a double and gets its own negativity check instead of the int
			// helpers, so fractional totals are kept as given.
			double total_exp = global::haxe.lang.Runtime.getField_f(@params, "total_exp", 1895421794, true);
			if ((total_exp < 0)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Значение не должно быть меньше нуля", ((string) (null) )));
			}
			
			if (global::haxe.root.globals.context.storage.has_property("player.total_exp")) {
				global::haxe.root.globals.context.storage.getProperty("player.total_exp", true);
			}
			
			global::haxe.root.globals.context.storage.set_property("player.total_exp", ((object) (total_exp) ));
			// food, game_balance and real_balance are stored as doubles, although each one goes
			// through check_int_positive_or_0 first.
			double food = global::haxe.lang.Runtime.getField_f(@params, "food", 1136680606, true);
			global::mimevel.Utils.check_int_positive_or_0(((object) (food) ), "Еда");
			if (global::haxe.root.globals.context.storage.has_property("player.food")) {
				global::haxe.root.globals.context.storage.getProperty("player.food", true);
			}
			
			global::haxe.root.globals.context.storage.set_property("player.food", ((object) (food) ));
			double gameBalance = global::haxe.lang.Runtime.getField_f(@params, "game_balance", 1048915087, true);
			global::mimevel.Utils.check_int_positive_or_0(((object) (gameBalance) ), "Игровые монеты");
			if (global::haxe.root.globals.context.storage.has_property("player.game_balance")) {
				global::haxe.root.globals.context.storage.getProperty("player.game_balance", true);
			}
			
			global::haxe.root.globals.context.storage.set_property("player.game_balance", ((object) (gameBalance) ));
			double realBalance = global::haxe.lang.Runtime.getField_f(@params, "real_balance", 1448398843, true);
			global::mimevel.Utils.check_int_positive_or_0(((object) (realBalance) ), "Игровые деньги");
			if (global::haxe.root.globals.context.storage.has_property("player.real_balance")) {
				global::haxe.root.globals.context.storage.getProperty("player.real_balance", true);
			}
			
			global::haxe.root.globals.context.storage.set_property("player.real_balance", ((object) (realBalance) ));
			// The resource list is only passed on when present, so init can run without touching
			// the resources module.
			if (global::haxe.root.Reflect.hasField(@params, "resources")) {
				this.resources.init(global::haxe.lang.Runtime.getField(@params, "resources", 967890917, true));
			}
			
			if (global::haxe.root.Reflect.hasField(@params, "has_formed_team")) {
				global::haxe.root.globals.context.storage.set_property("player.has_formed_team", ((object) (((bool) (global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(@params, "has_formed_team", 1811832660, true)))) )));
			}
			
			// Energy, max_energy and the timestamp are only read when last_energy_update_time is
			// present. Without it, all three stored energy values keep their previous contents,
			// even if params carries energy.
			if (global::haxe.root.Reflect.hasField(@params, "last_energy_update_time")) {
				int energy = ((int) (global::haxe.lang.Runtime.getField_f(@params, "energy", 2067310792, true)) );
				global::mimevel.Utils.check_int_positive_or_0(((object) (energy) ), "Энергия игрока");
				if (global::haxe.root.globals.context.storage.has_property("player.energy")) {
					global::haxe.root.globals.context.storage.getProperty("player.energy", true);
				}
				
				global::haxe.root.globals.context.storage.set_property("player.energy", ((object) (energy) ));
				int maxEnergy = ((int) (global::haxe.lang.Runtime.getField_f(@params, "max_energy", 109251651, true)) );
				global::mimevel.Utils.check_int_positive_or_0(((object) (maxEnergy) ), "Максимальная энергия игрока");
				global::haxe.root.globals.context.storage.set_property("player.max_energy", ((object) (maxEnergy) ));
				double lastEnergyUpdateTime = global::haxe.lang.Runtime.getField_f(@params, "last_energy_update_time", 84167573, true);
				global::mimevel.Utils.check_int_positive_or_0(((object) (lastEnergyUpdateTime) ), "Последний апдейт энергии игрока");
				global::haxe.root.globals.context.storage.set_property("player.last_energy_update_time", ((object) (lastEnergyUpdateTime) ));
			}
			
			if (global::haxe.root.Reflect.hasField(@params, "ready_to_fight")) {
				global::haxe.root.globals.context.storage.set_property("player.ready_to_fight", ((object) (((bool) (global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(@params, "ready_to_fight", 276448104, true)))) )));
			}
			
			// The fields from here on are read whether or not params has them, and league,
			// tournament, battles and sent_gifts are stored as the raw dynamic values.
			global::haxe.root.globals.context.storage.set_property("player.league", global::haxe.lang.Runtime.getField(@params, "league", 376426415, true));
			global::haxe.root.globals.context.storage.set_property("player.tournament", global::haxe.lang.Runtime.getField(@params, "tournament", 1585520105, true));
			global::haxe.root.globals.context.storage.set_property("player.battles", global::haxe.lang.Runtime.getField(@params, "battles", 1263520827, true));
			// Cast to Array<int> so that check_dragon_in_team, has_team and
			// release_dragon_from_team can treat the stored team as a list of dragon ids.
			global::haxe.root.globals.context.storage.set_property("player.battle_team", ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(@params, "battle_team", 515908676, true)) )))) );
			global::haxe.root.globals.context.storage.set_property("player.sent_gifts", global::haxe.lang.Runtime.getField(@params, "sent_gifts", 368793884, true));
			global::haxe.root.globals.context.storage.set_property("player.last_wish_day", ((object) (((int) (global::haxe.lang.Runtime.getField_f(@params, "last_wish_day", 1686831693, true)) )) ));
			global::haxe.root.globals.context.storage.set_property("player.wishes_sent_count", ((object) (((int) (global::haxe.lang.Runtime.getField_f(@params, "wishes_sent_count", 1114069330, true)) )) ));
		}
		
		
		/// <summary>
		/// Makes sure the player has a battle team and then recomputes player.ready_to_fight. With
		/// no stored team, it picks eligible dragons from map.dragons and sends them as a
		/// "league_team" service. With a stored team, it drops ids whose dragon no longer exists in
		/// storage. In both cases the readiness flag needs a team and a stored level of at least 4.
		/// </summary>
		public virtual void updateLeagueDragonTeam() {
			// A stored but empty battle_team counts as no team, so the candidate selection below
			// runs for it too.
			bool teamFound = global::haxe.root.globals.context.storage.has_property("player.battle_team") && (((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.root.globals.context.storage.getProperty("player.battle_team", true)) )))).length > 0);
			if ( ! (teamFound) ) {
				// Candidates are collected here as raw dragon state objects. They are turned into
				// league dragons after sorting and trimming.
				global::haxe.root.Array<object> team = new global::haxe.root.Array<object>(new object[]{});
				global::haxe.lang.Null<int> requared_level = global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dlf", "dlf_common", "dragon_level_require"})));
				object dragons = global::haxe.root.globals.context.storage.getProperty("map.dragons", true);
				{
					int keyIndex = 0;
					global::haxe.root.Array<object> dragonKeys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(((object) (dragons) ));
					while (( keyIndex < dragonKeys.length )) {
						string key = global::haxe.lang.Runtime.toString(dragonKeys[keyIndex]);
						 ++keyIndex;
						object dragon_state_data = global::haxe.root.Reflect.field(dragons, key);
						// Dragons whose state.state_id is below 2 are skipped. For example,
						// state_id 1 is excluded, and 2 or higher goes on to the level check.
						if (( global::haxe.lang.Runtime.compare(((object) (((int) (global::haxe.lang.Runtime.getField_f(((object) (global::haxe.lang.Runtime.getField(dragon_state_data, "state", 67859985, true)) ), "state_id", 1602706569, true)) )) ), ((object) (2) )) < 0 )) {
							continue;
						}
						
						// The level comes from context.map.dragons.get_level on the state object
						// and is compared with dlf.dlf_common.dragon_level_require from defs.
						if (( global::haxe.root.globals.context.map.dragons.get_level(((object) (dragon_state_data) )) < requared_level.value )) {
							continue;
						}
						
						// can_fight is read from the defs entry map_items.<type_id>. A missing
						// value counts the same as false, so dragon types without the flag never
						// join.
						global::haxe.lang.Null<bool> can_fight = global::haxe.lang.Null<object>.ofDynamic<bool>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", global::haxe.lang.Runtime.toString(((object) (global::haxe.lang.Runtime.getField(dragon_state_data, "type_id", 2027188096, true)) )), "can_fight"})));
						if (( ! (can_fight.hasValue) || ! (can_fight.value) )) {
							continue;
						}
						
						team.push(((object) (dragon_state_data) ));
					}
					
				}
				
				// The comparison function object is created once and cached in its static
				// __hx_current field, so repeated calls reuse the same instance.
				global::mimevel.modules.Player_updateLeagueDragonTeam_160__Fun sortFunction;
				if (( global::mimevel.modules.Player_updateLeagueDragonTeam_160__Fun.__hx_current != null )) {
					sortFunction = global::mimevel.modules.Player_updateLeagueDragonTeam_160__Fun.__hx_current;
				}
				else {
					sortFunction = new global::mimevel.modules.Player_updateLeagueDragonTeam_160__Fun();
					global::mimevel.modules.Player_updateLeagueDragonTeam_160__Fun.__hx_current = sortFunction;
				}
				
				// Sorts the candidates in place before trimming, so the size limit below keeps the
				// first max_battle_team_size dragons in sorted order.
				team.sort(((global::haxe.lang.Function) (sortFunction) ));
				global::haxe.lang.Null<int> max_size = global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dlf", "dlf_common", "max_battle_team_size"})));
				// Example: with max_battle_team_size 3 and five eligible dragons, slice(0, 3)
				// keeps the first three. With three or fewer, the list is left as it is.
				if (( team.length > max_size.value )) {
					team = ((global::haxe.root.Array<object>) (team.slice(0, max_size)) );
				}
				
				// teamFound only becomes true when at least one dragon survived the filters. An
				// empty result leaves ready_to_fight false below.
				if (( team.length > 0 )) {
					teamFound = true;
				}
				
				// Each selected dragon is passed through context.map.dragons.createLeagueDragon,
				// and the results keep the sorted order.
				global::haxe.root.Array<object> team_obj_array = new global::haxe.root.Array<object>(new object[]{});
				{
					int dragonIndex = 0;
					global::haxe.root.Array<object> dragonList = team;
					while (( dragonIndex < dragonList.length )) {
						object dragonData = dragonList[dragonIndex];
						 ++dragonIndex;
						team_obj_array.push(((object) (global::haxe.root.globals.context.map.dragons.createLeagueDragon(((object) (dragonData) ))) ));
					}
					
				}
				
				object serviceData = default(object);
				string socialId = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.social_id", true));
				// The league dragon list and the player's social id are packed into one dynamic
				// object and handed to env.createService under "league_team". This branch does not
				// write player.battle_team itself.
				serviceData = ((object) (new global::haxe.lang.DynamicObject(new int[]{1291434141, 1765779273}, new object[]{team_obj_array, socialId}, new int[]{}, new double[]{})) );
				global::haxe.root.globals.context.env.createService("league_team", ((object) (serviceData) ));
			}
			else {
				// This branch keeps the order of the stored team and only removes ids that no
				// longer exist in storage.
				global::haxe.root.Array<int> new_team = new global::haxe.root.Array<int>(new int[]{});
				{
					int teamIndex = 0;
					global::haxe.root.Array<int> currentTeam = ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.root.globals.context.storage.getProperty("player.battle_team", true)) )))) ;
					while (( teamIndex < currentTeam.length )) {
						int dragon_id = currentTeam[teamIndex];
						 ++teamIndex;
						// Existence is checked through the storage key built from the id. For
						// dragon 17 that is "map.dragons.17", so a dragon removed from the map
						// drops out of the team.
						if (global::haxe.root.globals.context.storage.has_property(((string) (global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(((object) (dragon_id) )))) ))) {
							new_team.push(dragon_id);
						}
						
					}
					
				}
				
				global::haxe.root.globals.context.storage.set_property("player.battle_team", new_team);
			}
			
			// A missing player.level counts as 0. Example: a found team at level 3 gives false,
			// and the same team at level 4 gives true. Without a team the result is false at any
			// level.
			bool rtf = teamFound && ! (((global::haxe.root.globals.context.storage.has_property("player.level") ? ((int) (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) ) : 0) < 4));
			global::haxe.root.globals.context.storage.set_property("player.ready_to_fight", ((object) (rtf) ));
		}
		
		
		/// <summary>
		/// Walks every habitat id listed under map_item_types.habitat and, among those whose
		/// element_type equals the argument, returns the smallest restrictions.min_available_level.
		/// 0 stands for "nothing found yet" and is also the result when no habitat matches.
		/// Example: matching habitats with minimum levels 8, 5 and 12 give 5.
		/// </summary>
		public int get_level_requared_for_element(int _element_type) {
			int max_level = 0;
			{
				int habitatIndex = 0;
				global::haxe.root.Array<object> habitats = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.CopyObject.copyObject<object>(((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_item_types", "habitat"}))) ))) ))) ))) );
				while (( habitatIndex < habitats.length )) {
					string item_id = global::haxe.lang.Runtime.toString(habitats[habitatIndex]);
					 ++habitatIndex;
					object item_data = global::haxe.root.CopyObject.copyObject<object>(((object) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", item_id}))) ));
					int item_level = ((int) (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(item_data, "restrictions", 1109859047, true), "min_available_level", 1742916449, true)) );
					if (( ((int) (global::haxe.lang.Runtime.getField_f(item_data, "element_type", 1294366301, true)) ) == _element_type )) {
						// Replaces the current value when the new level is lower, or when no level
						// has been taken yet (0). A matching habitat with minimum level 0 leaves
						// the value at 0, so the next match replaces it.
						if (( ( max_level > item_level ) || (max_level == 0) )) {
							max_level = item_level;
						}
						
					}
					
				}
				
			}
			
			return max_level;
		}
		
		
		/// <summary>
		/// Returns 0 when player.level is absent. The other single-value getters further down (xp,
		/// energy, max energy, energy timestamp, total experience, food and both balances) follow
		/// the same pattern.
		/// </summary>
		public int get_level() {
			if (global::haxe.root.globals.context.storage.has_property("player.level")) {
				return ((int) (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) );
			}
			
			return 0;
		}
		
		
		/// <summary>
		/// Returns the highest element_type among the habitats that the current level already
		/// unlocks, meaning restrictions.min_available_level is at or below the level. Example: at
		/// level 10, habitats with (element 1, min 1), (3, min 8) and (5, min 15) give 3. With no
		/// unlocked habitat, or a level of 0, the result stays 0 unless some habitat has minimum
		/// level 0.
		/// </summary>
		public virtual int get_top_essence() {
			int player_level = (global::haxe.root.globals.context.storage.has_property("player.level") ? ((int) (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) ) : 0);
			int max_element_id = 0;
			{
				int habitatIndex = 0;
				global::haxe.root.Array<object> habitats = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.CopyObject.copyObject<object>(((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_item_types", "habitat"}))) ))) ))) ))) );
				while (( habitatIndex < habitats.length )) {
					string item_id = global::haxe.lang.Runtime.toString(habitats[habitatIndex]);
					 ++habitatIndex;
					object item_data = global::haxe.root.CopyObject.copyObject<object>(((object) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", item_id}))) ));
					if (( ( global::haxe.lang.Runtime.compare(((object) (((int) (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(item_data, "restrictions", 1109859047, true), "min_available_level", 1742916449, true)) )) ), ((object) (player_level) )) <= 0 ) && ( global::haxe.lang.Runtime.compare(((object) (((int) (global::haxe.lang.Runtime.getField_f(item_data, "element_type", 1294366301, true)) )) ), ((object) (max_element_id) )) > 0 )) ) {
						max_element_id = ((int) (global::haxe.lang.Runtime.getField_f(item_data, "element_type", 1294366301, true)) );
					}
					
				}
				
			}
			
			return max_element_id;
		}
		
		
		/// <summary>
		/// Picks the first entry of gifts.levelGiftPacks, in orderedKeys order, whose inclusive
		/// min_level..max_level range contains the player's level, and returns that pack's
		/// real_balance as the free gift count. Example: packs covering 1-9 and 10-19 give the
		/// second pack's count at level 10. If ranges overlap, the earlier key wins.
		/// </summary>
		public virtual int get_free_gifts_count() {
			int level = (global::haxe.root.globals.context.storage.has_property("player.level") ? ((int) (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) ) : 0);
			object level_gift_packs = global::haxe.lang.Runtime.getField(global::haxe.root.CopyObject.copyObject<object>(((object) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"gifts"}))) )), "levelGiftPacks", 629656390, true);
			string level_pack_id = "";
			{
				int keyIndex = 0;
				global::haxe.root.Array<object> packKeys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(((object) (level_gift_packs) ));
				while (( keyIndex < packKeys.length )) {
					string key = global::haxe.lang.Runtime.toString(packKeys[keyIndex]);
					 ++keyIndex;
					if (( ( global::haxe.lang.Runtime.compare(((object) (level) ), ((object) (((int) (global::haxe.lang.Runtime.getField_f(global::haxe.root.Reflect.field(level_gift_packs, key), "min_level", 318629847, true)) )) )) >= 0 ) && ( global::haxe.lang.Runtime.compare(((object) (level) ), ((object) (((int) (global::haxe.lang.Runtime.getField_f(global::haxe.root.Reflect.field(level_gift_packs, key), "max_level", 1765866089, true)) )) )) <= 0 ) )) {
						level_pack_id = ((string) (key) );
						break;
					}
					
				}
				
			}
			
			return ((int) (global::haxe.lang.Runtime.getField_f(global::haxe.root.Reflect.field(level_gift_packs, level_pack_id), "real_balance", 1448398843, true)) );
		}
		
		
		/// <summary>
		/// Subtracts the total of all sent_gifts values from get_free_gifts_count. Example: a count
		/// of 5 with sent {a: 2, b: 1} leaves 2. The difference is not clamped, so more sends than
		/// the count give a negative result. When get_sent_gifts reports an empty map because the
		/// regen timer has run out, the full count is returned.
		/// </summary>
		public virtual int get_free_gifts_left() {
			if (global::haxe.root.globals.context.storage.has_property("player.sent_gifts")) {
				object sent_gifts = ((object) (this.get_sent_gifts()) );
				int gifts_sent_count = 0;
				{
					int keyIndex = 0;
					// Every value in the sent map is added up as an int, whatever key it is stored
					// under.
					global::haxe.root.Array<object> giftKeys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, int>(((object) (sent_gifts) ));
					while (( keyIndex < giftKeys.length )) {
						string key = global::haxe.lang.Runtime.toString(giftKeys[keyIndex]);
						 ++keyIndex;
						gifts_sent_count += global::haxe.lang.Runtime.toInt(global::haxe.root.Reflect.field(sent_gifts, key));
					}
					
				}
				
				gifts_sent_count = ((int) (( this.get_free_gifts_count() - gifts_sent_count )) );
				return gifts_sent_count;
			}
			
			return this.get_free_gifts_count();
		}
		
		
		/// <summary>
		/// Returns the stored sent_gifts map while the free gift timer is running, and an empty
		/// object once player.free_gifts.timer_start plus gifts.giftRegenTime is at or before the
		/// current time. The stored map itself is not cleared here. Example: timer_start 1000 and
		/// giftRegenTime 500 give an empty result at time 1500 and the stored map at 1499.
		/// player.free_gifts is read without a presence check, so it is expected whenever
		/// sent_gifts exists.
		/// </summary>
		public virtual object get_sent_gifts() {
			if ( ! (global::haxe.root.globals.context.storage.has_property("player.sent_gifts")) ) {
				return ((object) (new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{})) );
			}
			
			double gift_regen_time = global::haxe.lang.Runtime.getField_f(global::haxe.root.CopyObject.copyObject<object>(((object) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"gifts"}))) )), "giftRegenTime", 1336290138, true);
			double time = ((double) (global::haxe.root.globals.context.env.getTime()) );
			if (( ( global::haxe.lang.Runtime.getField_f(global::haxe.root.globals.context.storage.getProperty("player.free_gifts", true), "timer_start", 696655144, true) + gift_regen_time ) <= time )) {
				return ((object) (new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{})) );
			}
			
			return global::haxe.root.globals.context.storage.getProperty("player.sent_gifts", true);
		}
		
		
		/// <summary>
		/// Returns the wish_limit of the first entry in gifts.levelWishLimits whose inclusive
		/// min_level..max_level range contains the player's level. Entries are checked in array
		/// order, and 0 is returned when none matches.
		/// </summary>
		public virtual int get_wish_limit() {
			int level = (global::haxe.root.globals.context.storage.has_property("player.level") ? ((int) (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) ) : 0);
			global::haxe.root.Array<object> wish_limits = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(global::haxe.root.CopyObject.copyObject<object>(((object) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"gifts"}))) )), "levelWishLimits", 853646339, true)) ))) );
			{
				int limitIndex = 0;
				while (( limitIndex < wish_limits.length )) {
					object wish_limit = wish_limits[limitIndex];
					 ++limitIndex;
					if (( ( global::haxe.lang.Runtime.compare(((object) (level) ), ((object) (((int) (global::haxe.lang.Runtime.getField_f(wish_limit, "min_level", 318629847, true)) )) )) >= 0 ) && ( global::haxe.lang.Runtime.compare(((object) (level) ), ((object) (((int) (global::haxe.lang.Runtime.getField_f(wish_limit, "max_level", 1765866089, true)) )) )) <= 0 ) )) {
						return ((int) (global::haxe.lang.Runtime.getField_f(wish_limit, "wish_limit", 1860940515, true)) );
					}
					
				}
				
			}
			
			return 0;
		}
		
		
		/// <summary>
		/// Gives the full limit when no wish day is stored or when the current day number from
		/// timeToDays is later than last_wish_day. Otherwise it gives the limit minus
		/// wishes_sent_count, never below 0. Example: a limit of 5 with 3 sent on the same day
		/// leaves 2, and the next day gives 5 again.
		/// </summary>
		public virtual int get_wishes_left() {
			global::haxe.root.globals.context.env.log("Executing get wishes left");
			int wish_limit = ((int) (this.get_wish_limit()) );
			// A limit of 0 wins over every other rule, so levels without a matching range always
			// report no wishes.
			if (( wish_limit == 0 )) {
				return 0;
			}
			
			if (global::haxe.root.globals.context.storage.has_property("player.last_wish_day")) {
				int last_wish_day = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.last_wish_day", true));
				if (( this.timeToDays(((double) (global::haxe.root.globals.context.env.getTime()) )) > last_wish_day )) {
					return wish_limit;
				}
				
			}
			else {
				return wish_limit;
			}
			
			// Only reached on the same day as last_wish_day. player.wishes_sent_count is read
			// without a presence check, so it is expected whenever last_wish_day is stored.
			int player_wishes_sent_count = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.wishes_sent_count", true));
			if (( player_wishes_sent_count < wish_limit )) {
				return ((int) (( wish_limit - player_wishes_sent_count )) );
			}
			
			return 0;
		}
		
		
		/// <summary>
		/// Maps a time value to a day number: subtract 1.44E7, divide by 8.64E7, truncate toward
		/// zero, add 1, and clamp at 0. Examples: 1.0E8 gives (8.56E7 / 8.64E7 ≈ 0.99) → 0 + 1 = 1,
		/// and 1.01E8 gives 1.0 → 2. Because of truncation, any time from about 0 up to 1.008E8
		/// gives day 1. get_wishes_left compares this number with last_wish_day.
		/// </summary>
		public virtual int timeToDays(double time) {
			return ((int) (global::System.Math.Max(((double) (0) ), ((double) (( (int) (((( (double) (( (( (double) (time)) - 1.44E7 )) )) / 8.64E7 ))) ) + 1) ))) );
		}
		
		
		/// <summary>
		/// Returns the stored player.exp, which add_xp keeps as the experience inside the current
		/// level, not the lifetime total from get_total_exp.
		/// </summary>
		public double get_xp() {
			if (global::haxe.root.globals.context.storage.has_property("player.exp")) {
				return ((double) (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.exp", true))) );
			}
			
			return 0.0;
		}
		
		
		public int get_energy() {
			if (global::haxe.root.globals.context.storage.has_property("player.energy")) {
				return ((int) (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.energy", true))) );
			}
			
			return 0;
		}
		
		
		public int get_max_energy() {
			if (global::haxe.root.globals.context.storage.has_property("player.max_energy")) {
				return ((int) (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.max_energy", true))) );
			}
			
			return 0;
		}
		
		
		/// <summary>
		/// True only when a battle team is stored and contains the id. A missing team gives false
		/// instead of an error.
		/// </summary>
		public bool check_dragon_in_team(int dragon_id) {
			if (global::haxe.root.globals.context.storage.has_property("player.battle_team")) {
				return ((( ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.root.globals.context.storage.getProperty("player.battle_team", true)) )))) .indexOf(((int) (dragon_id) ), default(global::haxe.lang.Null<int>))) != -1 ));
			}
			
			return false;
		}
		
		
		/// <summary>
		/// A stored but empty team counts as no team, which matches the teamFound rule in
		/// updateLeagueDragonTeam.
		/// </summary>
		public bool has_team() {
			if (global::haxe.root.globals.context.storage.has_property("player.battle_team")) {
				return (((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.root.globals.context.storage.getProperty("player.battle_team", true)) )))).length > 0);
			}
			
			return false;
		}
		
		
		/// <summary>
		/// Removes the id from the stored team and writes the array back. Without a stored team it
		/// does nothing. An id that is not in the team leaves the array unchanged, but it is still
		/// written back.
		/// </summary>
		public void release_dragon_from_team(int dragon_id) {
			if ( ! (global::haxe.root.globals.context.storage.has_property("player.battle_team")) ) {
				return;
			}
			
			global::haxe.root.Array<int> team = ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.root.globals.context.storage.getProperty("player.battle_team", true)) )))) ;
			team.@remove(dragon_id);
			global::haxe.root.globals.context.storage.set_property("player.battle_team", team);
		}
		
		
		public double get_last_energy_update_time() {
			if (global::haxe.root.globals.context.storage.has_property("player.last_energy_update_time")) {
				return ((double) (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.last_energy_update_time", true))) );
			}
			
			return 0.0;
		}
		
		
		public double get_total_exp() {
			if (global::haxe.root.globals.context.storage.has_property("player.total_exp")) {
				return ((double) (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.total_exp", true))) );
			}
			
			return 0.0;
		}
		
		
		public double get_food() {
			if (global::haxe.root.globals.context.storage.has_property("player.food")) {
				return ((double) (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.food", true))) );
			}
			
			return 0.0;
		}
		
		
		public double get_game_balance() {
			if (global::haxe.root.globals.context.storage.has_property("player.game_balance")) {
				return ((double) (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.game_balance", true))) );
			}
			
			return 0.0;
		}
		
		
		public double get_real_balance() {
			if (global::haxe.root.globals.context.storage.has_property("player.real_balance")) {
				return ((double) (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.real_balance", true))) );
			}
			
			return 0.0;
		}
		
		
		/// <summary>
		/// Checks each key of the cost object in turn and returns false at the first shortfall,
		/// true when every key is covered. An empty cost is always affordable. The check has no
		/// side effects, so it can run before change_resource_balance, which applies changes one at
		/// a time.
		/// </summary>
		public virtual bool have_resources(object cost) {
			{
				int kindIndex = 0;
				global::haxe.root.Array<object> kinds = global::haxe.root.Reflect.fields(cost);
				while (( kindIndex < kinds.length )) {
					string kind = global::haxe.lang.Runtime.toString(kinds[kindIndex]);
					 ++kindIndex;
					// The nested "resources" object is checked by the resources module as a whole
					// rather than key by key.
					if (global::haxe.lang.Runtime.eq(((object) (kind) ), ((object) ("resources") ))) {
						if ( ! (this.resources.hasResources(global::haxe.lang.Runtime.getField(cost, "resources", 967890917, true))) ) {
							return false;
						}
						
					}
					else {
						double have = 0.0;
						// Each known key reads its own storage property and treats a missing one
						// as 0, so any positive cost for an unset value fails.
						switch (kind) {
							case "food":
							{
								if (global::haxe.root.globals.context.storage.has_property("player.food")) {
									have = ((double) (( (double) (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.food", true))) )) );
								}
								else {
									have = ((double) (0) );
								}
								
								break;
							}
							
							
							case "game_balance":
							{
								if (global::haxe.root.globals.context.storage.has_property("player.game_balance")) {
									have = ((double) (( (double) (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.game_balance", true))) )) );
								}
								else {
									have = ((double) (0) );
								}
								
								break;
							}
							
							
							case "real_balance":
							{
								if (global::haxe.root.globals.context.storage.has_property("player.real_balance")) {
									have = ((double) (( (double) (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.real_balance", true))) )) );
								}
								else {
									have = ((double) (0) );
								}
								
								break;
							}
							
							
							case "xp":
							{
								// The xp key is compared with player.exp, the experience inside
								// the current level, not with total_exp.
								if (global::haxe.root.globals.context.storage.has_property("player.exp")) {
									have = ((double) (( (double) (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.exp", true))) )) );
								}
								else {
									have = ((double) (0) );
								}
								
								break;
							}
							
							
							// An unknown key throws even when its amount is 0, while
							// change_simple_balance silently ignores keys it does not know. A cost
							// that applies cleanly can still fail this check.
							default:
							{
								throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Unknown resource ", kind), ((string) (null) )));
							}
							
						}
						
						// Runtime.compare orders the stored amount against the cost value.
						// Example: 30 food against a cost of 50 returns false, and 50 against 50
						// passes.
						if (( global::haxe.lang.Runtime.compare(((object) (have) ), global::haxe.root.Reflect.field(cost, kind)) < 0 )) {
							return false;
						}
						
					}
					
				}
				
			}
			
			return true;
		}
		
		
		/// <summary>
		/// Sets player.is_app_user to true. Nothing in this class reads it or clears it.
		/// </summary>
		public void set_is_app_user() {
			global::haxe.root.globals.context.storage.set_property("player.is_app_user", true);
		}
		
		
		/// <summary>
		/// Spends a cost. The limitMaxCount argument is left empty, and it only matters for
		/// additions.
		/// </summary>
		public void reduce_resource_balance(object cost, global::haxe.root.Array<object> reasons, object customReason) {
			this.change_resource_balance(((object) (cost) ), ((bool) (false) ), ((global::haxe.root.Array<object>) (reasons) ), ((object) (customReason) ), default(global::haxe.lang.Null<bool>));
		}
		
		
		/// <summary>
		/// An absent limitMaxCount becomes true before it reaches change_resource_balance, so
		/// resource additions are capped unless the caller passes false.
		/// </summary>
		public void add_resource_balance(object cost, global::haxe.root.Array<object> reasons, object customReason, global::haxe.lang.Null<bool> limitMaxCount) {
			bool realLimitMaxCount = ( (!limitMaxCount.hasValue) ? (true) : (limitMaxCount.value) );
			this.change_resource_balance(((object) (cost) ), ((bool) (true) ), ((global::haxe.root.Array<object>) (reasons) ), ((object) (customReason) ), new global::haxe.lang.Null<bool>(realLimitMaxCount, true));
		}
		
		
		/// <summary>
		/// Adds only xp, game_balance, real_balance and food. Any nested "resources" object in the
		/// cost is ignored because change_simple_balance is called directly.
		/// </summary>
		public void add_simple_balance(object cost, global::haxe.root.Array<object> reasons, object customReason) {
			this.change_simple_balance(((object) (cost) ), ((bool) (true) ), ((global::haxe.root.Array<object>) (reasons) ), ((object) (customReason) ));
		}
		
		
		/// <summary>
		/// Adds lifetime experience, then adds the same amount to the current-level experience and
		/// rolls it over through the xp thresholds in defs "levels", raising player.level as
		/// needed. A value of 0 does nothing. Otherwise the value must pass check_int_positive. The
		/// tournament module is notified at the end in every non-zero case.
		/// </summary>
		public virtual void add_xp(int value, global::haxe.root.Array<object> reasons) {
			if (( value == 0 )) {
				return;
			}
			
			global::mimevel.Utils.check_int_positive(((object) (value) ), null);
			// realExp is the new lifetime total. It can only be negative if the stored total
			// already was, because value has passed the positive check.
			double realExp = ( ((global::haxe.root.globals.context.storage.has_property("player.total_exp") ? (( (double) (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.total_exp", true))) )) : 0.0)) + ((double) (value) ) );
			if (( realExp < 0 )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Значение не должно быть меньше нуля", ((string) (null) )));
			}
			
			double prevExp = ( (global::haxe.root.globals.context.storage.has_property("player.total_exp") ? (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.total_exp", true))) : 0.0) );
			global::haxe.root.globals.context.storage.set_property("player.total_exp", ((object) (realExp) ));
			// The tracker is only called when reasons is non-null. The logged amount is the
			// difference between the new and old totals, truncated to int.
			if (( reasons != default(global::haxe.root.Array<object>) )) {
				global::haxe.root.globals.context.tracker.logResource("total_exp", ((int) (((double) (( (double) (( realExp - prevExp )) )) )) ), ((global::haxe.root.Array<object>) (reasons) ));
			}
			
			int experience = ((int) (((double) (( (global::haxe.root.globals.context.storage.has_property("player.exp") ? (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.exp", true))) : 0.0) + value )) )) );
			global::haxe.root.Array<object> levels_data = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.CopyObject.copyObject<object>(((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"levels"}))) ))) ))) ))) );
			// levels_data is indexed from 0, so level N uses entry N-1 for the xp needed to leave
			// that level. This relies on player.level being at least 1.
			int new_level = ( (global::haxe.root.globals.context.storage.has_property("player.level") ? ((int) (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) ) : 0) - 1 );
			// Example: level 2 with 80 xp, entries [1] = 100 and [2] = 150, adding 200: experience
			// 280 → minus 100 = 180 at index 2 → minus 150 = 30 at index 3. If levels_data has 3
			// entries, the loop stops there.
			while (( ( ( global::haxe.lang.Runtime.compare(((object) (new_level) ), ((object) (levels_data.length) )) < 0 ) && ( global::haxe.lang.Runtime.compare(((object) (experience) ), ((object) (((int) (global::haxe.lang.Runtime.getField_f(levels_data[new_level], "xp", 26872, true)) )) )) >= 0 ) ) )) {
				experience = ((int) (( experience - ((int) (global::haxe.lang.Runtime.getField_f(levels_data[new_level], "xp", 26872, true)) ) )) );
				new_level = ((int) (( new_level + 1 )) );
			}
			
			// Past the last defined level, the leftover experience is dropped. In the example
			// above, index 3 with 3 entries stores exp 0 and level 4.
			if (( new_level >= levels_data.length )) {
				experience = ((int) (0) );
			}
			
			global::mimevel.Utils.check_int_positive_or_0(((object) (experience) ), "Опыт игрока");
			global::haxe.root.globals.context.storage.set_property("player.exp", ((object) (experience) ));
			// The level stored is the index plus 1, matching the N-1 indexing used above.
			int realLevel = ( new_level + 1 );
			global::mimevel.Utils.check_int_positive(((object) (realLevel) ), "Уровень игрока");
			global::haxe.root.globals.context.storage.set_property("player.level", ((object) (realLevel) ));
			this.tournament.updateTournamentOnLevelUp(global::haxe.root.globals.context.env.getTime());
		}
		
		
		/// <summary>
		/// Fills energy up to max_energy and logs the gain when reasons is given. It does nothing
		/// unless both energy and max_energy are stored. The regen timestamp is left untouched.
		/// </summary>
		public virtual void recover_energy(global::haxe.root.Array<object> reasons) {
			if (( global::haxe.root.globals.context.storage.has_property("player.max_energy") && global::haxe.root.globals.context.storage.has_property("player.energy") )) {
				int value = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.max_energy", true));
				global::mimevel.Utils.check_int_positive_or_0(((object) (value) ), "Энергия игрока");
				int beforeValue = ( (global::haxe.root.globals.context.storage.has_property("player.energy") ? ((int) (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.energy", true))) ) : 0) );
				global::haxe.root.globals.context.storage.set_property("player.energy", ((object) (value) ));
				if (( reasons != default(global::haxe.root.Array<object>) )) {
					global::haxe.root.globals.context.tracker.logResource("energy", ((int) (((double) (( (double) (( value - beforeValue )) )) )) ), ((global::haxe.root.Array<object>) (reasons) ));
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Works out how many whole energy points have regenerated since
		/// player.last_energy_update_time and moves that timestamp forward. The points themselves
		/// are not added here. calculate_energy adds and caps them. Regen gets no cap against
		/// max_energy, so a long gap can return more points than there is room for.
		/// </summary>
		public virtual int calculate_energy_regen(double _time) {
			// The base rate from defs is kept in a one-element array that is also given to the
			// callback object passed to events.doEvent. The doEvent result then replaces the rate
			// used below.
			global::haxe.lang.Null<int>[] energyRegen = new global::haxe.lang.Null<int>[]{global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dlf", "dlf_common", "base_energy_regen"})))};
			energyRegen[0] = new global::haxe.lang.Null<int>(((int) (global::haxe.root.globals.context.events.doEvent<int>(((double) (_time) ), energyRegen[0].value, new global::mimevel.modules.Player_calculate_energy_regen_655__Fun(energyRegen))) ), true);
			// The regen duration from dlf_common is multiplied by 60 and then 1000. A duration of
			// 5 gives 300000 time units per regen step.
			double timeToRegen = ( ( ( global::haxe.lang.Null<object>.ofDynamic<double>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dlf", "dlf_common", "energy_regen_duration"}))).value * 60 ) * 1000 ) );
			// A missing timestamp counts as 0, so the elapsed time becomes the full _time value.
			double timeLeftToRegen = ( _time - ( global::haxe.root.globals.context.storage.has_property("player.last_energy_update_time") ? (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.last_energy_update_time", true))) : 0.0) );
			if (( _time == ((double) (10000) ) )) {
				global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.concat("!!!!! ", global::haxe.root.Std.@string(((object) (timeToRegen) )))));
			}
			
			// Truncates toward zero. Example: rate 1, step 300000, elapsed 700000 → 700000 /
			// 300000 ≈ 2.33 → 2 points. Under one whole point, the timestamp is left alone so the
			// elapsed time keeps building up.
			int energyRefilled = ((int) (( (int) (((( timeLeftToRegen * ((double) (energyRegen[0].value) ) )) / timeToRegen)) )) );
			if (( energyRefilled >= 1 )) {
				// When the points would reach or pass max_energy, the timestamp jumps to _time and
				// any partial progress is dropped, since it would be capped anyway.
				if (( ( (global::haxe.root.globals.context.storage.has_property("player.energy") ? ((int) (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.energy", true))) ) : 0) + energyRefilled ) >= (global::haxe.root.globals.context.storage.has_property("player.max_energy") ? ((int) (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.max_energy", true))) ) : 0) )) {
					global::mimevel.Utils.check_int_positive_or_0(((object) (_time) ), "Последний апдейт энергии игрока");
					global::haxe.root.globals.context.storage.set_property("player.last_energy_update_time", ((object) (_time) ));
				}
				else {
					// Otherwise the leftover partial step is kept. In the example, 700000 % 300000
					// = 100000, so the new timestamp is _time - 100000 and the next point arrives
					// 200000 units later.
					double new_last_energy_update_time = ( _time - ((double) (( timeLeftToRegen % timeToRegen )) ) );
					global::mimevel.Utils.check_int_positive_or_0(((object) (new_last_energy_update_time) ), "Последний апдейт энергии игрока");
					global::haxe.root.globals.context.storage.set_property("player.last_energy_update_time", ((object) (new_last_energy_update_time) ));
				}
				
			}
			
			return energyRefilled;
		}
		
		
		/// <summary>
		/// Applies calculate_energy_regen and adds its points, capped at max_energy. The regen call
		/// always runs first, so the timestamp moves even when energy is already full and nothing
		/// is added. Example: energy 8 of 10 with 5 regenerated points stores 10.
		/// </summary>
		public virtual void calculate_energy(double _time) {
			int value = ((int) (this.calculate_energy_regen(((double) (_time) ))) );
			if (( (global::haxe.root.globals.context.storage.has_property("player.energy") ? ((int) (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.energy", true))) ) : 0) < (global::haxe.root.globals.context.storage.has_property("player.max_energy") ? ((int) (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.max_energy", true))) ) : 0) )) {
				int result = ((int) (global::System.Math.Min(((double) (( value + (global::haxe.root.globals.context.storage.has_property("player.energy") ? ((int) (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.energy", true))) ) : 0) )) ), ((double) ((global::haxe.root.globals.context.storage.has_property("player.max_energy") ? ((int) (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.max_energy", true))) ) : 0)) ))) );
				global::mimevel.Utils.check_int_positive_or_0(((object) (result) ), "Энергия игрока");
				if (global::haxe.root.globals.context.storage.has_property("player.energy")) {
					global::haxe.root.globals.context.storage.getProperty("player.energy", true);
				}
				
				global::haxe.root.globals.context.storage.set_property("player.energy", ((object) (result) ));
			}
			
		}
		
		
		/// <summary>
		/// Adds the value without capping at max_energy, so energy can go above the maximum.
		/// Negative values are accepted as long as the result passes check_int_positive_or_0. No
		/// tracker entry is written.
		/// </summary>
		public void addExtraEnergy(int value) {
			int result = ((int) (( (global::haxe.root.globals.context.storage.has_property("player.energy") ? ((int) (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.energy", true))) ) : 0) + value )) );
			global::mimevel.Utils.check_int_positive_or_0(((object) (result) ), "Энергия игрока");
			if (global::haxe.root.globals.context.storage.has_property("player.energy")) {
				global::haxe.root.globals.context.storage.getProperty("player.energy", true);
			}
			
			global::haxe.root.globals.context.storage.set_property("player.energy", ((object) (result) ));
		}
		
		
		/// <summary>
		/// Adds the value but caps at max_energy. If energy already exceeds the maximum (possible
		/// through addExtraEnergy), the result is max_energy, so the stored energy drops and the
		/// logged change is negative.
		/// </summary>
		public void addExtraEnergyCropped(int value, global::haxe.root.Array<object> reasons) {
			int result = ((int) (global::System.Math.Min(((double) (( (global::haxe.root.globals.context.storage.has_property("player.energy") ? ((int) (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.energy", true))) ) : 0) + value )) ), ((double) ((global::haxe.root.globals.context.storage.has_property("player.max_energy") ? ((int) (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.max_energy", true))) ) : 0)) ))) );
			global::mimevel.Utils.check_int_positive_or_0(((object) (result) ), "Энергия игрока");
			int beforeValue = ( (global::haxe.root.globals.context.storage.has_property("player.energy") ? ((int) (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.energy", true))) ) : 0) );
			global::haxe.root.globals.context.storage.set_property("player.energy", ((object) (result) ));
			if (( reasons != default(global::haxe.root.Array<object>) )) {
				global::haxe.root.globals.context.tracker.logResource("energy", ((int) (((double) (( (double) (( result - beforeValue )) )) )) ), ((global::haxe.root.Array<object>) (reasons) ));
			}
			
		}
		
		
		/// <summary>
		/// Spends energy after checking the balance. A value of 0 does nothing. A shortfall throws
		/// "not_enough_resources energy" before anything is written.
		/// </summary>
		public virtual void reduce_energy(int value, double _time) {
			if (( value == 0 )) {
				return;
			}
			
			global::mimevel.Utils.check_int_positive(((object) (value) ), null);
			int player_energy = ( (global::haxe.root.globals.context.storage.has_property("player.energy") ? ((int) (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.energy", true))) ) : 0) );
			if (( player_energy < value )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("not_enough_resources energy", ((string) (null) )));
			}
			
			int new_energy = ( player_energy - value );
			global::mimevel.Utils.check_int_positive_or_0(((object) (new_energy) ), "Энергия игрока");
			if (global::haxe.root.globals.context.storage.has_property("player.energy")) {
				global::haxe.root.globals.context.storage.getProperty("player.energy", true);
			}
			
			global::haxe.root.globals.context.storage.set_property("player.energy", ((object) (new_energy) ));
			// When energy was exactly full before spending, the regen timestamp restarts at _time,
			// so regeneration counts from the moment energy drops below the maximum and not from
			// an older timestamp.
			if (( player_energy == (global::haxe.root.globals.context.storage.has_property("player.max_energy") ? ((int) (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.max_energy", true))) ) : 0) )) {
				global::mimevel.Utils.check_int_positive_or_0(((object) (_time) ), "Последний апдейт энергии игрока");
				global::haxe.root.globals.context.storage.set_property("player.last_energy_update_time", ((object) (_time) ));
			}
			
		}
		
		
		/// <summary>
		/// Adds to max_energy without touching current energy. A negative value lowers the maximum,
		/// provided the result passes check_int_positive_or_0.
		/// </summary>
		public void add_max_energy(int value) {
			int result = ((int) (( (global::haxe.root.globals.context.storage.has_property("player.max_energy") ? ((int) (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.max_energy", true))) ) : 0) + value )) );
			global::mimevel.Utils.check_int_positive_or_0(((object) (result) ), "Максимальная энергия игрока");
			global::haxe.root.globals.context.storage.set_property("player.max_energy", ((object) (result) ));
		}
		
		
		/// <summary>
		/// There is no sign check on value, so a negative value lowers food, limited only by the
		/// check on the result. A value of 0 returns early without logging.
		/// </summary>
		public virtual void add_food(int value, global::haxe.root.Array<object> reasons) {
			if (( value == 0 )) {
				return;
			}
			
			double result = ( ((global::haxe.root.globals.context.storage.has_property("player.food") ? (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.food", true))) : 0.0)) + ((double) (value) ) );
			global::mimevel.Utils.check_int_positive_or_0(((object) (result) ), "Еда");
			double beforeValue = ( (global::haxe.root.globals.context.storage.has_property("player.food") ? (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.food", true))) : 0.0) );
			global::haxe.root.globals.context.storage.set_property("player.food", ((object) (result) ));
			if (( reasons != default(global::haxe.root.Array<object>) )) {
				global::haxe.root.globals.context.tracker.logResource("food", ((int) (((double) (( result - beforeValue )) )) ), ((global::haxe.root.Array<object>) (reasons) ));
			}
			
		}
		
		
		/// <summary>
		/// Unlike the balance reducers, there is no separate not_enough_resources check. Underflow
		/// is left to check_int_positive_or_0 on the result. A negative value raises food.
		/// </summary>
		public virtual void reduce_food(int value, global::haxe.root.Array<object> reasons) {
			if (( value == 0 )) {
				return;
			}
			
			double result = ( ((global::haxe.root.globals.context.storage.has_property("player.food") ? (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.food", true))) : 0.0)) - ((double) (value) ) );
			global::mimevel.Utils.check_int_positive_or_0(((object) (result) ), "Еда");
			double beforeValue = ( (global::haxe.root.globals.context.storage.has_property("player.food") ? (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.food", true))) : 0.0) );
			global::haxe.root.globals.context.storage.set_property("player.food", ((object) (result) ));
			if (( reasons != default(global::haxe.root.Array<object>) )) {
				global::haxe.root.globals.context.tracker.logResource("food", ((int) (( result - beforeValue )) ), ((global::haxe.root.Array<object>) (reasons) ));
			}
			
		}
		
		
		/// <summary>
		/// After the zero shortcut, any value at or below 0 throws, so only positive amounts are
		/// accepted. Fractions are allowed because value is a double, but the logged change is
		/// truncated to int (2.5 logs 2).
		/// </summary>
		public virtual void add_game_balance(double value, global::haxe.root.Array<object> reasons) {
			if (( value == 0 )) {
				return;
			}
			
			if (( value <= 0 )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Значение не может быть меньше 1.", ((string) (null) )));
			}
			
			double result = ( ((global::haxe.root.globals.context.storage.has_property("player.game_balance") ? (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.game_balance", true))) : 0.0)) + ((double) (( (double) (value) )) ) );
			global::mimevel.Utils.check_int_positive_or_0(((object) (result) ), "Игровые монеты");
			double beforeValue = ( (global::haxe.root.globals.context.storage.has_property("player.game_balance") ? (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.game_balance", true))) : 0.0) );
			global::haxe.root.globals.context.storage.set_property("player.game_balance", ((object) (result) ));
			if (( reasons != default(global::haxe.root.Array<object>) )) {
				global::haxe.root.globals.context.tracker.logResource("gold", ((int) (((double) (( (double) (( result - beforeValue )) )) )) ), ((global::haxe.root.Array<object>) (reasons) ));
			}
			
		}
		
		
		/// <summary>
		/// Throws "not_enough_resources game_balance" before writing anything when the balance is
		/// too small. Example: a balance of 40 with a value of 50 throws, and a value of 40 leaves
		/// 0.
		/// </summary>
		public virtual void reduce_game_balance(double value, global::haxe.root.Array<object> reasons) {
			if (( value == 0 )) {
				return;
			}
			
			if (( value <= 0 )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Значение не может быть меньше 1.", ((string) (null) )));
			}
			
			double globalBalance = ( (global::haxe.root.globals.context.storage.has_property("player.game_balance") ? (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.game_balance", true))) : 0.0) );
			if (( globalBalance < value )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("not_enough_resources game_balance", ((string) (null) )));
			}
			
			double result = ( globalBalance - value );
			global::mimevel.Utils.check_int_positive_or_0(((object) (result) ), "Игровые монеты");
			double beforeValue = ( (global::haxe.root.globals.context.storage.has_property("player.game_balance") ? (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.game_balance", true))) : 0.0) );
			global::haxe.root.globals.context.storage.set_property("player.game_balance", ((object) (result) ));
			if (( reasons != default(global::haxe.root.Array<object>) )) {
				global::haxe.root.globals.context.tracker.logResource("gold", ((int) (((double) (( (double) (( result - beforeValue )) )) )) ), ((global::haxe.root.Array<object>) (reasons) ));
			}
			
		}
		
		
		/// <summary>
		/// Takes an int amount that must pass check_int_positive. The sum is kept as a double in
		/// storage.
		/// </summary>
		public virtual void add_real_balance(int value, global::haxe.root.Array<object> reasons) {
			if (( value == 0 )) {
				return;
			}
			
			global::mimevel.Utils.check_int_positive(((object) (value) ), null);
			double result = ( ((global::haxe.root.globals.context.storage.has_property("player.real_balance") ? (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.real_balance", true))) : 0.0)) + ((double) (value) ) );
			global::mimevel.Utils.check_int_positive_or_0(((object) (result) ), "Игровые деньги");
			double beforeValue = ( (global::haxe.root.globals.context.storage.has_property("player.real_balance") ? (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.real_balance", true))) : 0.0) );
			global::haxe.root.globals.context.storage.set_property("player.real_balance", ((object) (result) ));
			if (( reasons != default(global::haxe.root.Array<object>) )) {
				global::haxe.root.globals.context.tracker.logResource("real", ((int) (((double) (( (double) (( result - beforeValue )) )) )) ), ((global::haxe.root.Array<object>) (reasons) ));
			}
			
		}
		
		
		/// <summary>
		/// Throws "not_enough_resources real_balance" before any write when the stored balance, 0
		/// if absent, is below the value.
		/// </summary>
		public virtual void reduce_real_balance(int value, global::haxe.root.Array<object> reasons) {
			if (( value == 0 )) {
				return;
			}
			
			global::mimevel.Utils.check_int_positive(((object) (value) ), null);
			double realBalance = ( (global::haxe.root.globals.context.storage.has_property("player.real_balance") ? (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.real_balance", true))) : 0.0) );
			if (( realBalance < value )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("not_enough_resources real_balance", ((string) (null) )));
			}
			
			double result = ( realBalance - value );
			global::mimevel.Utils.check_int_positive_or_0(((object) (result) ), "Игровые деньги");
			double beforeValue = ( (global::haxe.root.globals.context.storage.has_property("player.real_balance") ? (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.real_balance", true))) : 0.0) );
			global::haxe.root.globals.context.storage.set_property("player.real_balance", ((object) (result) ));
			if (( reasons != default(global::haxe.root.Array<object>) )) {
				global::haxe.root.globals.context.tracker.logResource("real", ((int) (((double) (( (double) (( result - beforeValue )) )) )) ), ((global::haxe.root.Array<object>) (reasons) ));
			}
			
		}
		
		
		/// <summary>
		/// Writes the level directly. It does not touch experience or notify the tournament module
		/// the way add_xp does.
		/// </summary>
		public void set_level(int value) {
			global::mimevel.Utils.check_int_positive(((object) (value) ), "Уровень игрока");
			global::haxe.root.globals.context.storage.set_property("player.level", ((object) (value) ));
		}
		
		
		/// <summary>
		/// Sets the current-level experience without running the level-up loop, so a value above
		/// the level's xp threshold stays as it is until the next add_xp.
		/// </summary>
		public void set_xp(int value) {
			global::mimevel.Utils.check_int_positive_or_0(((object) (value) ), "Опыт игрока");
			global::haxe.root.globals.context.storage.set_property("player.exp", ((object) (value) ));
		}
		
		
		/// <summary>
		/// Replaces the lifetime total and logs the difference, truncated to int, when reasons is
		/// given. A lower value produces a negative logged change.
		/// </summary>
		public void set_total_exp(double total_exp, global::haxe.root.Array<object> reasons) {
			if (( total_exp < 0 )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Значение не должно быть меньше нуля", ((string) (null) )));
			}
			
			double beforeValue = ( (global::haxe.root.globals.context.storage.has_property("player.total_exp") ? (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.total_exp", true))) : 0.0) );
			global::haxe.root.globals.context.storage.set_property("player.total_exp", ((object) (total_exp) ));
			if (( reasons != default(global::haxe.root.Array<object>) )) {
				global::haxe.root.globals.context.tracker.logResource("total_exp", ((int) (( total_exp - beforeValue )) ), ((global::haxe.root.Array<object>) (reasons) ));
			}
			
		}
		
		
		/// <summary>
		/// Sets energy outright, ignoring max_energy and the regen timestamp. The logged change can
		/// be negative.
		/// </summary>
		public void set_energy(int value, global::haxe.root.Array<object> reasons) {
			global::mimevel.Utils.check_int_positive_or_0(((object) (value) ), "Энергия игрока");
			int beforeValue = ( (global::haxe.root.globals.context.storage.has_property("player.energy") ? ((int) (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.energy", true))) ) : 0) );
			global::haxe.root.globals.context.storage.set_property("player.energy", ((object) (value) ));
			if (( reasons != default(global::haxe.root.Array<object>) )) {
				global::haxe.root.globals.context.tracker.logResource("energy", ((int) (((double) (( (double) (( value - beforeValue )) )) )) ), ((global::haxe.root.Array<object>) (reasons) ));
			}
			
		}
		
		
		public void set_max_energy(int value) {
			global::mimevel.Utils.check_int_positive_or_0(((object) (value) ), "Максимальная энергия игрока");
			global::haxe.root.globals.context.storage.set_property("player.max_energy", ((object) (value) ));
		}
		
		
		/// <summary>
		/// The timestamp goes through the same non-negative int check as the counters, even though
		/// it is a double.
		/// </summary>
		public void set_last_energy_update_time(double value) {
			global::mimevel.Utils.check_int_positive_or_0(((object) (value) ), "Последний апдейт энергии игрока");
			global::haxe.root.globals.context.storage.set_property("player.last_energy_update_time", ((object) (value) ));
		}
		
		
		/// <summary>
		/// The set methods for food, game_balance and real_balance log the signed difference
		/// between the new and old values, truncated to int, and only when reasons is non-null.
		/// </summary>
		public void set_food(double value, global::haxe.root.Array<object> reasons) {
			global::mimevel.Utils.check_int_positive_or_0(((object) (((double) (value) )) ), "Еда");
			double beforeValue = ( (global::haxe.root.globals.context.storage.has_property("player.food") ? (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.food", true))) : 0.0) );
			global::haxe.root.globals.context.storage.set_property("player.food", ((object) (value) ));
			if (( reasons != default(global::haxe.root.Array<object>) )) {
				global::haxe.root.globals.context.tracker.logResource("food", ((int) (( value - beforeValue )) ), ((global::haxe.root.Array<object>) (reasons) ));
			}
			
		}
		
		
		public void set_game_balance(double value, global::haxe.root.Array<object> reasons) {
			global::mimevel.Utils.check_int_positive_or_0(((object) (((double) (value) )) ), "Игровые монеты");
			double beforeValue = ( (global::haxe.root.globals.context.storage.has_property("player.game_balance") ? (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.game_balance", true))) : 0.0) );
			global::haxe.root.globals.context.storage.set_property("player.game_balance", ((object) (value) ));
			if (( reasons != default(global::haxe.root.Array<object>) )) {
				global::haxe.root.globals.context.tracker.logResource("gold", ((int) (( value - beforeValue )) ), ((global::haxe.root.Array<object>) (reasons) ));
			}
			
		}
		
		
		public void set_real_balance(double value, global::haxe.root.Array<object> reasons) {
			global::mimevel.Utils.check_int_positive_or_0(((object) (((double) (value) )) ), "Игровые деньги");
			double beforeValue = ( (global::haxe.root.globals.context.storage.has_property("player.real_balance") ? (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.real_balance", true))) : 0.0) );
			global::haxe.root.globals.context.storage.set_property("player.real_balance", ((object) (value) ));
			if (( reasons != default(global::haxe.root.Array<object>) )) {
				global::haxe.root.globals.context.tracker.logResource("real", ((int) (( value - beforeValue )) ), ((global::haxe.root.Array<object>) (reasons) ));
			}
			
		}
		
		
		/// <summary>
		/// Overwrites the flag that updateLeagueDragonTeam computes, and the next call to that
		/// method replaces it again.
		/// </summary>
		public void set_ready_to_fight(bool value) {
			global::haxe.root.globals.context.storage.set_property("player.ready_to_fight", ((object) (((bool) (value) )) ));
		}
		
		
		/// <summary>
		/// Applies the simple keys first, then the nested "resources" object through the resources
		/// module. Additions pass limitMaxCount (true when absent), and reductions ignore it. A
		/// failure in the resources step leaves the simple balance changes already stored.
		/// </summary>
		public virtual void change_resource_balance(object cost, bool positive, global::haxe.root.Array<object> reasons, object customReason, global::haxe.lang.Null<bool> limitMaxCount) {
			bool realLimitMaxCount = ( (!limitMaxCount.hasValue) ? (true) : (limitMaxCount.value) );
			this.change_simple_balance(((object) (cost) ), ((bool) (positive) ), ((global::haxe.root.Array<object>) (reasons) ), ((object) (customReason) ));
			if (( global::haxe.lang.Runtime.getField(cost, "resources", 967890917, true) != null )) {
				if (positive) {
					this.resources.addResources(global::haxe.lang.Runtime.getField(cost, "resources", 967890917, true), ((global::haxe.root.Array<object>) (reasons) ), ((object) (customReason) ), new global::haxe.lang.Null<bool>(((bool) (realLimitMaxCount) ), true));
				}
				else {
					this.resources.reduceResources(global::haxe.lang.Runtime.getField(cost, "resources", 967890917, true), ((global::haxe.root.Array<object>) (reasons) ), ((object) (customReason) ));
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Handles xp, then game_balance, then real_balance, then food. Each key is applied only
		/// when present and greater than 0, so zero, negative and unknown keys are skipped. Nothing
		/// is rolled back: if a later step throws, for example for too little real_balance, the
		/// earlier changes stay stored. have_resources can be used beforehand to avoid that.
		/// </summary>
		public virtual void change_simple_balance(object cost, bool positive, global::haxe.root.Array<object> reasons, object customReason) {
			if (( cost == null )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Ресурс не может быть null!", ((string) (null) )));
			}
			
			// Experience can only be added. A positive xp amount in a reduction throws before any
			// balance is touched, because xp is handled first.
			if (( global::haxe.root.Reflect.hasField(cost, "xp") && ( global::haxe.lang.Runtime.compare(((object) (global::haxe.lang.Runtime.getField(cost, "xp", 26872, true)) ), 0) > 0 ) )) {
				if (positive) {
					this.add_xp(global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(cost, "xp", 26872, true)), ((global::haxe.root.Array<object>) (reasons) ));
				}
				else {
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Нельзя уменьшить кол-во опыта игрока", ((string) (null) )));
				}
				
			}
			
			if (( global::haxe.root.Reflect.hasField(cost, "game_balance") && ( global::haxe.lang.Runtime.compare(((object) (global::haxe.lang.Runtime.getField(cost, "game_balance", 1048915087, true)) ), 0) > 0 ) )) {
				// For game_balance only, an array under customReason.game_balance replaces the
				// general reasons for tracker logging, as getRealReason does. real_balance and
				// food always log with reasons.
				global::haxe.root.Array<object> gameBalanceReasons = ( ( ((customReason != default(object)) && global::haxe.root.Reflect.hasField(customReason, "game_balance") )) ? (((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.Reflect.field(customReason, "game_balance")) )))) ) : ((global::haxe.root.Array<object>) (reasons)) );
				if (positive) {
					this.add_game_balance(global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(cost, "game_balance", 1048915087, true)), ((global::haxe.root.Array<object>) (gameBalanceReasons) ));
				}
				else {
					this.reduce_game_balance(global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(cost, "game_balance", 1048915087, true)), ((global::haxe.root.Array<object>) (gameBalanceReasons) ));
				}
				
			}
			
			if (( global::haxe.root.Reflect.hasField(cost, "real_balance") && ( global::haxe.lang.Runtime.compare(((object) (global::haxe.lang.Runtime.getField(cost, "real_balance", 1448398843, true)) ), 0) > 0 ) )) {
				if (( (customReason != default(object)) && global::haxe.root.Reflect.hasField(customReason, "real_balance") )) {
					global::haxe.root.Reflect.field(customReason, "real_balance");
				}
				
				if (positive) {
					this.add_real_balance(global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(cost, "real_balance", 1448398843, true)), ((global::haxe.root.Array<object>) (reasons) ));
				}
				else {
					this.reduce_real_balance(global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(cost, "real_balance", 1448398843, true)), ((global::haxe.root.Array<object>) (reasons) ));
				}
				
			}
			
			if (( global::haxe.root.Reflect.hasField(cost, "food") && ( global::haxe.lang.Runtime.compare(((object) (global::haxe.lang.Runtime.getField(cost, "food", 1136680606, true)) ), 0) > 0 ) )) {
				if (( (customReason != default(object)) && global::haxe.root.Reflect.hasField(customReason, "food") )) {
					global::haxe.root.Reflect.field(customReason, "food");
				}
				
				if (positive) {
					this.add_food(global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(cost, "food", 1136680606, true)), ((global::haxe.root.Array<object>) (reasons) ));
				}
				else {
					this.reduce_food(global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(cost, "food", 1136680606, true)), ((global::haxe.root.Array<object>) (reasons) ));
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Picks the per-resource reason list from customReason when it has a field of that name,
		/// and otherwise falls back to the shared reasons array. Example: customReason {gold:
		/// [...]} overrides reasons for "gold" only.
		/// </summary>
		public global::haxe.root.Array<object> getRealReason(string resourceName, global::haxe.root.Array<object> reasons, object customReason) {
			if (( (customReason != default(object)) && global::haxe.root.Reflect.hasField(customReason, resourceName) )) {
				return ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.Reflect.field(customReason, resourceName)) )))) ;
			}
			
			return reasons;
		}
		
		
		/// <summary>
		/// Assigns a submodule field by its name hash. The case numbers are the same hashes that
		/// appear next to the matching names elsewhere in this class (967890917 with "resources",
		/// for example). Only the fourteen submodules can be set here, and any other hash goes to
		/// the base class.
		/// </summary>
		public override object __hx_setField(string field, int hash, object value, bool handleProperties) {
			switch (hash) {
				case 468435379:
				{
					this.guild = ((global::mimevel.modules.Guild) (value) );
					return value;
				}
				
				
				case 409458619:
				{
					this.unityAds = ((global::mimevel.modules.UnityAds) (value) );
					return value;
				}
				
				
				case 1509416619:
				{
					this.monthDailyRewards = ((global::mimevel.modules.MonthDailyRewardModule) (value) );
					return value;
				}
				
				
				case 326926990:
				{
					this.hidden_events = ((global::mimevel.modules.HiddenEvents) (value) );
					return value;
				}
				
				
				case 967890917:
				{
					this.resources = ((global::mimevel.modules.ResourcesModule) (value) );
					return value;
				}
				
				
				case 1087370609:
				{
					this.giftForReview = ((global::mimevel.modules.GiftForReview) (value) );
					return value;
				}
				
				
				case 1263520827:
				{
					this.battles = ((global::mimevel.modules.DLFBattles) (value) );
					return value;
				}
				
				
				case 1981875738:
				{
					this.training = ((global::mimevel.modules.DLFTrainingCenter) (value) );
					return value;
				}
				
				
				case 1585520105:
				{
					this.tournament = ((global::mimevel.modules.DLFTournament) (value) );
					return value;
				}
				
				
				case 376426415:
				{
					this.league = ((global::mimevel.modules.DLFLeague) (value) );
					return value;
				}
				
				
				case 1310382875:
				{
					this.itemsStorage = ((global::mimevel.modules.PlayerItemStorage) (value) );
					return value;
				}
				
				
				case 733865508:
				{
					this.rewards = ((global::mimevel.modules.Rewards) (value) );
					return value;
				}
				
				
				case 1583724629:
				{
					this.friends = ((global::mimevel.modules.PlayerFriends) (value) );
					return value;
				}
				
				
				case 1224901651:
				{
					this.news = ((global::mimevel.modules.PlayerNews) (value) );
					return value;
				}
				
				
				default:
				{
					return base.__hx_setField(field, hash, value, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Method names resolve to a Closure bound to this instance, so calling through it later
		/// reaches __hx_invokeField with the same hash. Submodule names return the current
		/// instance. Unknown hashes fall through to the base class.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			switch (hash) {
				case 523699704:
				{
					return new global::haxe.lang.Closure(this, "getRealReason", 523699704);
				}
				
				
				case 1411011070:
				{
					return new global::haxe.lang.Closure(this, "change_simple_balance", 1411011070);
				}
				
				
				case 380801114:
				{
					return new global::haxe.lang.Closure(this, "change_resource_balance", 380801114);
				}
				
				
				case 147019429:
				{
					return new global::haxe.lang.Closure(this, "set_ready_to_fight", 147019429);
				}
				
				
				case 825600504:
				{
					return new global::haxe.lang.Closure(this, "set_real_balance", 825600504);
				}
				
				
				case 426116748:
				{
					return new global::haxe.lang.Closure(this, "set_game_balance", 426116748);
				}
				
				
				case 1910010779:
				{
					return new global::haxe.lang.Closure(this, "set_food", 1910010779);
				}
				
				
				case 339699896:
				{
					return new global::haxe.lang.Closure(this, "set_last_energy_update_time", 339699896);
				}
				
				
				case 479755520:
				{
					return new global::haxe.lang.Closure(this, "set_max_energy", 479755520);
				}
				
				
				case 1866315525:
				{
					return new global::haxe.lang.Closure(this, "set_energy", 1866315525);
				}
				
				
				case 2003012933:
				{
					return new global::haxe.lang.Closure(this, "set_total_exp", 2003012933);
				}
				
				
				case 1870156981:
				{
					return new global::haxe.lang.Closure(this, "set_xp", 1870156981);
				}
				
				
				case 425549287:
				{
					return new global::haxe.lang.Closure(this, "set_level", 425549287);
				}
				
				
				case 1442129268:
				{
					return new global::haxe.lang.Closure(this, "reduce_real_balance", 1442129268);
				}
				
				
				case 1879175193:
				{
					return new global::haxe.lang.Closure(this, "add_real_balance", 1879175193);
				}
				
				
				case 1042645512:
				{
					return new global::haxe.lang.Closure(this, "reduce_game_balance", 1042645512);
				}
				
				
				case 1479691437:
				{
					return new global::haxe.lang.Closure(this, "add_game_balance", 1479691437);
				}
				
				
				case 947000087:
				{
					return new global::haxe.lang.Closure(this, "reduce_food", 947000087);
				}
				
				
				case 1560359100:
				{
					return new global::haxe.lang.Closure(this, "add_food", 1560359100);
				}
				
				
				case 179390689:
				{
					return new global::haxe.lang.Closure(this, "add_max_energy", 179390689);
				}
				
				
				case 1192963457:
				{
					return new global::haxe.lang.Closure(this, "reduce_energy", 1192963457);
				}
				
				
				case 399434536:
				{
					return new global::haxe.lang.Closure(this, "addExtraEnergyCropped", 399434536);
				}
				
				
				case 264833751:
				{
					return new global::haxe.lang.Closure(this, "addExtraEnergy", 264833751);
				}
				
				
				case 1812676033:
				{
					return new global::haxe.lang.Closure(this, "calculate_energy", 1812676033);
				}
				
				
				case 1609300607:
				{
					return new global::haxe.lang.Closure(this, "calculate_energy_regen", 1609300607);
				}
				
				
				case 1095812163:
				{
					return new global::haxe.lang.Closure(this, "recover_energy", 1095812163);
				}
				
				
				case 521262998:
				{
					return new global::haxe.lang.Closure(this, "add_xp", 521262998);
				}
				
				
				case 1557880941:
				{
					return new global::haxe.lang.Closure(this, "add_simple_balance", 1557880941);
				}
				
				
				case 480729225:
				{
					return new global::haxe.lang.Closure(this, "add_resource_balance", 480729225);
				}
				
				
				case 441440100:
				{
					return new global::haxe.lang.Closure(this, "reduce_resource_balance", 441440100);
				}
				
				
				case 1730759873:
				{
					return new global::haxe.lang.Closure(this, "set_is_app_user", 1730759873);
				}
				
				
				case 1068079118:
				{
					return new global::haxe.lang.Closure(this, "have_resources", 1068079118);
				}
				
				
				case 1525922948:
				{
					return new global::haxe.lang.Closure(this, "get_real_balance", 1525922948);
				}
				
				
				case 1126439192:
				{
					return new global::haxe.lang.Closure(this, "get_game_balance", 1126439192);
				}
				
				
				case 1132141095:
				{
					return new global::haxe.lang.Closure(this, "get_food", 1132141095);
				}
				
				
				case 844999481:
				{
					return new global::haxe.lang.Closure(this, "get_total_exp", 844999481);
				}
				
				
				case 1369868716:
				{
					return new global::haxe.lang.Closure(this, "get_last_energy_update_time", 1369868716);
				}
				
				
				case 1968057118:
				{
					return new global::haxe.lang.Closure(this, "release_dragon_from_team", 1968057118);
				}
				
				
				case 2033561314:
				{
					return new global::haxe.lang.Closure(this, "has_team", 2033561314);
				}
				
				
				case 1010737634:
				{
					return new global::haxe.lang.Closure(this, "check_dragon_in_team", 1010737634);
				}
				
				
				case 2088277132:
				{
					return new global::haxe.lang.Closure(this, "get_max_energy", 2088277132);
				}
				
				
				case 1807751313:
				{
					return new global::haxe.lang.Closure(this, "get_energy", 1807751313);
				}
				
				
				case 590348353:
				{
					return new global::haxe.lang.Closure(this, "get_xp", 590348353);
				}
				
				
				case 367398303:
				{
					return new global::haxe.lang.Closure(this, "timeToDays", 367398303);
				}
				
				
				case 1669644808:
				{
					return new global::haxe.lang.Closure(this, "get_wishes_left", 1669644808);
				}
				
				
				case 1692482348:
				{
					return new global::haxe.lang.Closure(this, "get_wish_limit", 1692482348);
				}
				
				
				case 200335717:
				{
					return new global::haxe.lang.Closure(this, "get_sent_gifts", 200335717);
				}
				
				
				case 1528192397:
				{
					return new global::haxe.lang.Closure(this, "get_free_gifts_left", 1528192397);
				}
				
				
				case 814204041:
				{
					return new global::haxe.lang.Closure(this, "get_free_gifts_count", 814204041);
				}
				
				
				case 1719140029:
				{
					return new global::haxe.lang.Closure(this, "get_top_essence", 1719140029);
				}
				
				
				case 906785243:
				{
					return new global::haxe.lang.Closure(this, "get_level", 906785243);
				}
				
				
				case 784474450:
				{
					return new global::haxe.lang.Closure(this, "get_level_requared_for_element", 784474450);
				}
				
				
				case 1467942152:
				{
					return new global::haxe.lang.Closure(this, "updateLeagueDragonTeam", 1467942152);
				}
				
				
				case 1169898256:
				{
					return new global::haxe.lang.Closure(this, "init", 1169898256);
				}
				
				
				// The submodule fields share their hashes with the cases in __hx_setField, so a
				// dynamic read and a dynamic write of the same name hit the same field.
				case 468435379:
				{
					return this.guild;
				}
				
				
				case 409458619:
				{
					return this.unityAds;
				}
				
				
				case 1509416619:
				{
					return this.monthDailyRewards;
				}
				
				
				case 326926990:
				{
					return this.hidden_events;
				}
				
				
				case 967890917:
				{
					return this.resources;
				}
				
				
				case 1087370609:
				{
					return this.giftForReview;
				}
				
				
				case 1263520827:
				{
					return this.battles;
				}
				
				
				case 1981875738:
				{
					return this.training;
				}
				
				
				case 1585520105:
				{
					return this.tournament;
				}
				
				
				case 376426415:
				{
					return this.league;
				}
				
				
				case 1310382875:
				{
					return this.itemsStorage;
				}
				
				
				case 733865508:
				{
					return this.rewards;
				}
				
				
				case 1583724629:
				{
					return this.friends;
				}
				
				
				case 1224901651:
				{
					return this.news;
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
			switch (hash) {
				case 523699704:
				{
					return this.getRealReason(global::haxe.lang.Runtime.toString(dynargs[0]), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[1]) ))) ), dynargs[2]);
				}
				
				
				case 1411011070:
				{
					this.change_simple_balance(dynargs[0], global::haxe.lang.Runtime.toBool(dynargs[1]), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[2]) ))) ), dynargs[3]);
					break;
				}
				
				
				case 380801114:
				{
					// Optional bool arguments go through Null.ofDynamic, so a missing or null
					// argument arrives without a value and the callee's default of true applies.
					this.change_resource_balance(dynargs[0], global::haxe.lang.Runtime.toBool(dynargs[1]), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[2]) ))) ), dynargs[3], global::haxe.lang.Null<object>.ofDynamic<bool>(dynargs[4]));
					break;
				}
				
				
				case 147019429:
				{
					this.set_ready_to_fight(global::haxe.lang.Runtime.toBool(dynargs[0]));
					break;
				}
				
				
				case 825600504:
				{
					this.set_real_balance(global::haxe.lang.Runtime.toDouble(dynargs[0]), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[1]) ))) ));
					break;
				}
				
				
				case 426116748:
				{
					this.set_game_balance(global::haxe.lang.Runtime.toDouble(dynargs[0]), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[1]) ))) ));
					break;
				}
				
				
				case 1910010779:
				{
					this.set_food(global::haxe.lang.Runtime.toDouble(dynargs[0]), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[1]) ))) ));
					break;
				}
				
				
				case 339699896:
				{
					this.set_last_energy_update_time(global::haxe.lang.Runtime.toDouble(dynargs[0]));
					break;
				}
				
				
				case 479755520:
				{
					this.set_max_energy(global::haxe.lang.Runtime.toInt(dynargs[0]));
					break;
				}
				
				
				case 1866315525:
				{
					this.set_energy(global::haxe.lang.Runtime.toInt(dynargs[0]), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[1]) ))) ));
					break;
				}
				
				
				case 2003012933:
				{
					this.set_total_exp(global::haxe.lang.Runtime.toDouble(dynargs[0]), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[1]) ))) ));
					break;
				}
				
				
				case 1870156981:
				{
					this.set_xp(global::haxe.lang.Runtime.toInt(dynargs[0]));
					break;
				}
				
				
				case 425549287:
				{
					this.set_level(global::haxe.lang.Runtime.toInt(dynargs[0]));
					break;
				}
				
				
				case 1442129268:
				{
					this.reduce_real_balance(global::haxe.lang.Runtime.toInt(dynargs[0]), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[1]) ))) ));
					break;
				}
				
				
				case 1879175193:
				{
					this.add_real_balance(global::haxe.lang.Runtime.toInt(dynargs[0]), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[1]) ))) ));
					break;
				}
				
				
				case 1042645512:
				{
					this.reduce_game_balance(global::haxe.lang.Runtime.toDouble(dynargs[0]), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[1]) ))) ));
					break;
				}
				
				
				case 1479691437:
				{
					this.add_game_balance(global::haxe.lang.Runtime.toDouble(dynargs[0]), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[1]) ))) ));
					break;
				}
				
				
				case 947000087:
				{
					this.reduce_food(global::haxe.lang.Runtime.toInt(dynargs[0]), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[1]) ))) ));
					break;
				}
				
				
				case 1560359100:
				{
					this.add_food(global::haxe.lang.Runtime.toInt(dynargs[0]), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[1]) ))) ));
					break;
				}
				
				
				case 179390689:
				{
					this.add_max_energy(global::haxe.lang.Runtime.toInt(dynargs[0]));
					break;
				}
				
				
				case 1192963457:
				{
					this.reduce_energy(global::haxe.lang.Runtime.toInt(dynargs[0]), global::haxe.lang.Runtime.toDouble(dynargs[1]));
					break;
				}
				
				
				case 399434536:
				{
					this.addExtraEnergyCropped(global::haxe.lang.Runtime.toInt(dynargs[0]), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[1]) ))) ));
					break;
				}
				
				
				case 264833751:
				{
					this.addExtraEnergy(global::haxe.lang.Runtime.toInt(dynargs[0]));
					break;
				}
				
				
				case 1812676033:
				{
					this.calculate_energy(global::haxe.lang.Runtime.toDouble(dynargs[0]));
					break;
				}
				
				
				case 1609300607:
				{
					return this.calculate_energy_regen(global::haxe.lang.Runtime.toDouble(dynargs[0]));
				}
				
				
				case 1095812163:
				{
					this.recover_energy(((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[0]) ))) ));
					break;
				}
				
				
				case 521262998:
				{
					this.add_xp(global::haxe.lang.Runtime.toInt(dynargs[0]), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[1]) ))) ));
					break;
				}
				
				
				case 1557880941:
				{
					this.add_simple_balance(dynargs[0], ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[1]) ))) ), dynargs[2]);
					break;
				}
				
				
				case 480729225:
				{
					this.add_resource_balance(dynargs[0], ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[1]) ))) ), dynargs[2], global::haxe.lang.Null<object>.ofDynamic<bool>(dynargs[3]));
					break;
				}
				
				
				case 441440100:
				{
					this.reduce_resource_balance(dynargs[0], ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[1]) ))) ), dynargs[2]);
					break;
				}
				
				
				case 1730759873:
				{
					this.set_is_app_user();
					break;
				}
				
				
				case 1068079118:
				{
					return this.have_resources(dynargs[0]);
				}
				
				
				case 1525922948:
				{
					return this.get_real_balance();
				}
				
				
				case 1126439192:
				{
					return this.get_game_balance();
				}
				
				
				case 1132141095:
				{
					return this.get_food();
				}
				
				
				case 844999481:
				{
					return this.get_total_exp();
				}
				
				
				case 1369868716:
				{
					return this.get_last_energy_update_time();
				}
				
				
				case 1968057118:
				{
					this.release_dragon_from_team(global::haxe.lang.Runtime.toInt(dynargs[0]));
					break;
				}
				
				
				case 2033561314:
				{
					return this.has_team();
				}
				
				
				case 1010737634:
				{
					return this.check_dragon_in_team(global::haxe.lang.Runtime.toInt(dynargs[0]));
				}
				
				
				case 2088277132:
				{
					return this.get_max_energy();
				}
				
				
				case 1807751313:
				{
					return this.get_energy();
				}
				
				
				case 590348353:
				{
					return this.get_xp();
				}
				
				
				case 367398303:
				{
					return this.timeToDays(global::haxe.lang.Runtime.toDouble(dynargs[0]));
				}
				
				
				case 1669644808:
				{
					return this.get_wishes_left();
				}
				
				
				case 1692482348:
				{
					return this.get_wish_limit();
				}
				
				
				case 200335717:
				{
					return this.get_sent_gifts();
				}
				
				
				case 1528192397:
				{
					return this.get_free_gifts_left();
				}
				
				
				case 814204041:
				{
					return this.get_free_gifts_count();
				}
				
				
				case 1719140029:
				{
					return this.get_top_essence();
				}
				
				
				case 906785243:
				{
					return this.get_level();
				}
				
				
				case 784474450:
				{
					return this.get_level_requared_for_element(global::haxe.lang.Runtime.toInt(dynargs[0]));
				}
				
				
				case 1467942152:
				{
					this.updateLeagueDragonTeam();
					break;
				}
				
				
				case 1169898256:
				{
					this.init(((object) (dynargs[0]) ));
					break;
				}
				
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			
			// Reached only by the void methods above, which have nothing to return.
			return default(object);
		}
		
		
		/// <summary>
		/// Lists the fourteen submodule field names before the base class adds its own. The static
		/// strings and the storage-backed values are not listed, because they are not instance
		/// fields.
		/// </summary>
		public override void __hx_getFields(global::haxe.root.Array<object> baseArr) {
			baseArr.push("guild");
			baseArr.push("unityAds");
			baseArr.push("monthDailyRewards");
			baseArr.push("hidden_events");
			baseArr.push("resources");
			baseArr.push("giftForReview");
			baseArr.push("battles");
			baseArr.push("training");
			baseArr.push("tournament");
			baseArr.push("league");
			baseArr.push("itemsStorage");
			baseArr.push("rewards");
			baseArr.push("friends");
			baseArr.push("news");
			{
				base.__hx_getFields(baseArr);
			}
			
		}
		
	}
}

/*
 * Sends analytics events to globals.context.env.trackEvent, which takes seven positional values:
 * three string parameters, an event name, an integer value, the player's level boxed as a nullable
 * int, and a data payload. Most log methods read the player level from the storage key
 * "player.level" and use 0 when the key is absent. Guild events also send a guild level and a
 * payload object holding the guild id, taken either from player.guild or from a StatisticsInfo
 * record on the event arguments. Static helpers map guild type codes, role names and request
 * states to the strings that are sent; on unknown input they throw a wrapped Error, which ends the
 * log call before trackEvent runs. The overrides at the end let the haxe.lang dynamic runtime
 * read, write and call members by integer field hash.
 */
using System;
using haxe.lang;
using haxe.root;
using mimevel.modules;

namespace mimevel.modules {
	/// <summary>
	/// Holds one instance field, EMPTY_DATA, which is shared as the payload of every event here
	/// that carries no extra data. All other state is read from haxe.root.globals.context at call
	/// time, so the same instance reports whatever the storage and guild objects hold at that
	/// moment.
	/// </summary>
	public class Tracker : haxe.lang.HxObject {
		
		#region Fields
		// Public fields
		
		public	object EMPTY_DATA;
		
		#endregion
		
		#region Constructor
		
		/// <summary>
		/// Leaves EMPTY_DATA unset, so it stays null; events that pass EMPTY_DATA then send a null
		/// payload unless the field is assigned later, for example through __hx_setField.
		/// </summary>
		public Tracker(EmptyObject empty) {}
		
		
		/// <summary>
		/// Runs the static initializer below, which creates the shared empty payload.
		/// </summary>
		public Tracker() {
			mimevel.modules.Tracker.__hx_ctor_mimevel_modules_Tracker(this);
		}
		
		#endregion
		
		#region  Methods
		
		// ## Static methods ###
		
		public static   void __hx_ctor_mimevel_modules_Tracker(mimevel.modules.Tracker __hx_this) {
			// Creates one empty DynamicObject with no object or numeric fields. The same instance
			// is handed to trackEvent by several log methods, so anything that adds fields to it
			// changes the payload of later events too.
			__hx_this.EMPTY_DATA = new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
		}
		
		
		/// <summary>
		/// Maps a numeric guild type to its event string: 0 gives "open", 1 gives "by_request" and
		/// 2 gives "closed". Any other code throws; for example, 3 produces the message "Unknown
		/// guild type: 3". No method in this class catches that exception.
		/// </summary>
		public static   string GetGuildType(int guildType) {
			switch (guildType) {
				case 0:
				{
					return "open";
				}
				
				
				case 1:
				{
					return "by_request";
				}
				
				
				case 2:
				{
					return "closed";
				}
				
				
				default:
				{
					// Wraps the Error in HaxeException so it travels as a .NET exception. The
					// caller's trackEvent call is then skipped.
					throw haxe.lang.HaxeException.wrap(new haxe.root.Error(haxe.lang.Runtime.concat(@"Unknown guild type: ", haxe.lang.Runtime.toString(guildType)), default(string)));
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Maps role names to event strings with case-sensitive matching; note that "Head" becomes
		/// "lead" and "GuildMember" becomes "member". Any other string, including null (a C# string
		/// switch sends null to default), throws.
		/// </summary>
		public static   string GetGuildRole(string guildRole) {{
				switch (guildRole) {
					case "Elder":
					{
						return "elder";
					}
					
					
					case "GuildMember":
					{
						return "member";
					}
					
					
					case "Head":
					{
						return "lead";
					}
					
					
					case "Mentor":
					{
						return "mentor";
					}
					
					
					case "NotInGuild":
					{
						return "not_in_guild";
					}
					
					
					default:
					{
						throw haxe.lang.HaxeException.wrap(new haxe.root.Error(haxe.lang.Runtime.concat(@"Unknown guild role: ", guildRole), default(string)));
					}
					
				}
				
				
			}
			
		}
		
		
		/// <summary>
		/// Turns a request state into a bool: "Accepted" gives true and "Rejected" gives false.
		/// object.Equals compares the strings by value. Null or any other text throws, so a caller
		/// that receives an unexpected state sends no event.
		/// </summary>
		public static   bool GetResponseResult(string requestState) {
			if (object.Equals(requestState, "Accepted")) {
				return true;
			}
			else if (object.Equals(requestState, "Rejected")) {
				return false;
			}
			else {
				throw haxe.lang.HaxeException.wrap(new haxe.root.Error(haxe.lang.Runtime.concat(@"Unknown response ", requestState), default(string)));
			}
			
		}
		
		
		/// <summary>
		/// Reorders its arguments into trackEvent's order: the three strings first, then name,
		/// value, level and data. Unlike the other methods, the level comes from the caller and is
		/// not read from storage.
		/// </summary>
		public   void log(string name, int value, int level, object data, string st1, string st2, string st3) {
			haxe.root.globals.context.env.trackEvent(st1, st2, st3, name, value, ((object) (new haxe.lang.Null<int>(level, true)) ), data);
		}
		
		
		/// <summary>
		/// Checks has_property before reading, so a missing key gives 0 and the key is never read
		/// when it is absent. The log methods repeat this same expression inline.
		/// </summary>
		public   int getPlayerLevel() {
			if (haxe.root.globals.context.storage.has_property("player.level")) {
				return haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true));
			}
			
			return 0;
		}
		
		
		/// <summary>
		/// Returns the guild level exactly as player.guild gives it, with no conversion. The guild
		/// log methods convert it themselves with Runtime.toInt.
		/// </summary>
		public   object getGuildLevel() {
			return haxe.root.globals.context.player.guild.currentGuildLevel();
		}
		
		
		public   object getGuildData() {
			string id = haxe.root.globals.context.player.guild.currentGuildId();
			{
				// Builds a one-field payload holding the current guild id, the same shape the
				// guild log methods build inline.
				object guildData = new haxe.lang.DynamicObject(new int[]{1908179495}, new object[]{id}, new int[]{}, new double[]{});
				return guildData;
			}
			
		}
		
		
		/// <summary>
		/// Builds the same one-field payload for a guild id passed in by the caller, so no guild
		/// lookup is done.
		/// </summary>
		public   object getGuildDataOf(string guildId) {
			{
				object guildData = new haxe.lang.DynamicObject(new int[]{1908179495}, new object[]{guildId}, new int[]{}, new double[]{});
				return guildData;
			}
			
		}
		
		
		/// <summary>
		/// Sends one event per reason, reading st1, st2, st3, name, level and data off each dynamic
		/// reason object; every event gets the same value. If reasons is null or empty, nothing is
		/// sent. The index is advanced before trackEvent runs, so the loop still moves forward if a
		/// field read returns something unexpected.
		/// </summary>
		public virtual  void simpleLogEvent(int value, haxe.root.Array<object> reasons) {
			if (( reasons != default(haxe.root.Array<object>) ) && ( reasons.length > 0 )) {
				int i = 0;
				haxe.root.Array<object> list = reasons;
				while (( i < list.length )) {
					object reason = list[i];
					 ++ i;
					// The reason's level is read as a double through getField_f and cast to int,
					// which truncates; for example, 4.7 becomes 4.
					haxe.root.globals.context.env.trackEvent(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(reason, "st1", 5744752, true)), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(reason, "st2", 5744753, true)), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(reason, "st3", 5744754, true)), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(reason, "name", 1224700491, true)), value, ((object) (new haxe.lang.Null<int>(((int) (haxe.lang.Runtime.getField_f(reason, "level", 1919096196, true)) ), true)) ), haxe.lang.Runtime.getField(reason, "data", 1113806378, true));
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Works like simpleLogEvent, with two differences. The first parameter comes from
		/// Reason_Impl_.getParam(reason, type, value). The third parameter is the resource type
		/// when the reason's format field is 0 and the reason's st3 otherwise; for example, with
		/// format 0 and type "gold" the third parameter is "gold".
		/// </summary>
		public virtual  void logResource(string type, int value, haxe.root.Array<object> reasons) {
			if (( reasons != default(haxe.root.Array<object>) ) && ( reasons.length > 0 )) {
				int i = 0;
				haxe.root.Array<object> list = reasons;
				while (( i < list.length )) {
					object reason = list[i];
					 ++ i;
					haxe.root.globals.context.env.trackEvent(mimevel.modules._Reason.Reason_Impl_.getParam(reason, type, value), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(reason, "st2", 5744753, true)), ((int) (haxe.lang.Runtime.getField_f(reason, "format", 2106494775, true)) == 0 ? type : haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(reason, "st3", 5744754, true))), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(reason, "name", 1224700491, true)), value, ((object) (new haxe.lang.Null<int>(((int) (haxe.lang.Runtime.getField_f(reason, "level", 1919096196, true)) ), true)) ), haxe.lang.Runtime.getField(reason, "data", 1113806378, true));
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Sends "get_dragon" with second parameter "sell" or "place", a null third parameter, the
		/// dragon type id as name and a fixed value of 1.
		/// </summary>
		public virtual  void logEgg(string dragon_type_id, bool sell) {
			int level = (haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0);
			haxe.root.globals.context.env.trackEvent("get_dragon", sell ? "sell" : "place", default(string), dragon_type_id, 1, ((object) (new haxe.lang.Null<int>(level, true)) ), this.EMPTY_DATA);
		}
		
		
		/// <summary>
		/// Sends event "Book": the getLose argument goes in the second slot and the token id in the
		/// third, with the dragon type id as name and a value of 1.
		/// </summary>
		public virtual  void logDragonToken(string dragonTypeId, string tokenId, string getLose) {
			int level = (haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0);
			haxe.root.globals.context.env.trackEvent("Book", getLose, tokenId, dragonTypeId, 1, ((object) (new haxe.lang.Null<int>(level, true)) ), this.EMPTY_DATA);
		}
		
		
		/// <summary>
		/// Records a one-shot defeat as name "one_shot" under "fight_strike" with a value of 1;
		/// logStrikeInFight uses the same event with the strike count as value.
		/// </summary>
		public virtual  void logOneShotDefeat() {
			int level = (haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0);
			haxe.root.globals.context.env.trackEvent("fight_strike", default(string), default(string), "one_shot", 1, ((object) (new haxe.lang.Null<int>(level, true)) ), this.EMPTY_DATA);
		}
		
		
		public virtual  void logStrikeInFight(int count) {
			int level = (haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0);
			haxe.root.globals.context.env.trackEvent("fight_strike", default(string), default(string), "strike_count", count, ((object) (new haxe.lang.Null<int>(level, true)) ), this.EMPTY_DATA);
		}
		
		
		/// <summary>
		/// The stage number is sent as the value, not as a string parameter, under event "league"
		/// with name "dlf_league_new_stage".
		/// </summary>
		public virtual  void logLeagueNewStage(int stage) {
			int level = (haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0);
			haxe.root.globals.context.env.trackEvent("league", default(string), default(string), "dlf_league_new_stage", stage, ((object) (new haxe.lang.Null<int>(level, true)) ), this.EMPTY_DATA);
		}
		
		
		/// <summary>
		/// Sends a team snapshot. The stage, team power and battle team ids are read from storage
		/// without has_property checks, unlike the player level. Each dragon id is resolved to its
		/// stored record and turned into a small object, and the array of those objects becomes the
		/// payload. The stage is sent as the second parameter and the team power as the value.
		/// </summary>
		public virtual  void logLeagueChange() {
			int leageStage = haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.league.stage", true));
			int team_strength = haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.dragons_team_power", true));
			// Casts the stored untyped array to Array<int> so each entry can be used directly as a
			// dragon id.
			haxe.root.Array<int> battle_team_ids = ((haxe.root.Array<int>) (haxe.root.Array<object>.__hx_cast<int>(((haxe.root.Array) (haxe.root.globals.context.storage.getProperty("player.battle_team", true)) ))) );
			haxe.root.Array<object> dragons = new haxe.root.Array<object>(new object[]{});
			{
				int i = 0;
				while (( i < battle_team_ids.length )) {
					int dragonId = battle_team_ids[i];
					 ++ i;
					// Builds each dragon's storage key by appending its id; for example, id 42
					// reads "map.dragons.42".
					object vo = haxe.root.globals.context.storage.getProperty(haxe.lang.Runtime.concat("map.dragons.", haxe.lang.Runtime.toString(dragonId)), true);
					// Passes the record's skill_slots array to getSelectedSkillIds and keeps the
					// returned ids for the payload.
					haxe.root.Array<int> slot_ids = haxe.root.globals.context.map.dragons.getSelectedSkillIds(((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.lang.Runtime.getField(vo, "skill_slots", 1863860295, true)) ))) ));
					object dragon = default(object);
					{
						string type_id = haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(vo, "type_id", 2027188096, true));
						// victory_count is read as a nullable int and passed on through toDynamic,
						// while feed_counter is read as a number and cast to int.
						haxe.lang.Null<int> victory_count = haxe.lang.Null<object>.ofDynamic<int>(haxe.lang.Runtime.getField(vo, "victory_count", 1930600802, true));
						int feeding_count = ((int) (haxe.lang.Runtime.getField_f(vo, "feed_counter", 616977883, true)) );
						// Packs the skill ids, type id and victory count as object fields, and the
						// feed count and dragon id as numeric fields stored as doubles.
						dragon = ((object) (new haxe.lang.DynamicObject(new int[]{115, 116, 118}, new object[]{slot_ids, type_id, victory_count.toDynamic()}, new int[]{102, 23515}, new double[]{((double) (feeding_count) ), ((double) (dragonId) )})) );
					}
					
					dragons.push(dragon);
					}
				
			}
			
			int level = (haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0);
			// The stage goes into the second string parameter through Std.string; for example,
			// stage 3 is sent as "3".
			string param = haxe.root.Std.@string(leageStage);
			haxe.root.globals.context.env.trackEvent("league_change", param, default(string), "team_strength", team_strength, ((object) (new haxe.lang.Null<int>(level, true)) ), dragons);
		}
		
		
		/// <summary>
		/// Sends the new team power as the value under "league" with name "dragons_team_power".
		/// </summary>
		public virtual  void logDragonsTeamPowerChange(int dragons_team_power) {
			int level = (haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0);
			haxe.root.globals.context.env.trackEvent("league", default(string), default(string), "dragons_team_power", dragons_team_power, ((object) (new haxe.lang.Null<int>(level, true)) ), this.EMPTY_DATA);
		}
		
		
		/// <summary>
		/// Same event shape as the team power change, with name "team_power_league".
		/// </summary>
		public virtual  void logTeamPowerLeagueChange(int team_power_league) {
			int level = (haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0);
			haxe.root.globals.context.env.trackEvent("league", default(string), default(string), "team_power_league", team_power_league, ((object) (new haxe.lang.Null<int>(level, true)) ), this.EMPTY_DATA);
		}
		
		
		/// <summary>
		/// Builds a fresh payload holding dragon_id instead of using EMPTY_DATA, so the shared
		/// object is not changed. The rank is sent as the value.
		/// </summary>
		public virtual  void logDragonNewRank(int rank, int dragonId) {
			object data = ((object) (new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{})) );
			haxe.root.Reflect.setField(data, "dragon_id", dragonId);
			int level = (haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0);
			haxe.root.globals.context.env.trackEvent("league", default(string), default(string), "dlf_dragon_new_rank", rank, ((object) (new haxe.lang.Null<int>(level, true)) ), data);
		}
		
		
		/// <summary>
		/// Sends event "clow" with parameter "fall" and the claw kind as name; the payload is a new
		/// empty Array rather than EMPTY_DATA.
		/// </summary>
		public virtual  void logClawDrop(string clawKind) {
			int level = (haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0);
			haxe.root.globals.context.env.trackEvent("clow", "fall", default(string), clawKind, 1, ((object) (new haxe.lang.Null<int>(level, true)) ), new haxe.root.Array<object>(new object[]{}));
		}
		
		
		public virtual  void logClawPay(string paymentId, double rewardValue) {
			// Casting to int truncates toward zero; for example, 12.9 is sent as 12 and -1.5 as
			// -1.
			int RewardValue = ((int) (rewardValue) );
			int level = (haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0);
			haxe.root.globals.context.env.trackEvent("clow", "pay", default(string), paymentId, RewardValue, ((object) (new haxe.lang.Null<int>(level, true)) ), new haxe.root.Array<object>(new object[]{}));
		}
		
		
		/// <summary>
		/// Sends "daily_reward". The second parameter is the step label, the third is a category
		/// derived from def_type, the name is def_name (renamed for simple resources) and the value
		/// is the reward count. An unknown def_type or resource name throws before anything is
		/// sent.
		/// </summary>
		public virtual  void logDailyReward(object reward, int step) {
			string def_type = haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(reward, "def_type", 137185972, true));
			string def_name = haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(reward, "def_name", 69454405, true));
			// This local named level holds the step label and not a player level, which is level2
			// below. Steps count from zero, so step 0 becomes "step_1".
			string level = haxe.lang.Runtime.concat("step_", haxe.lang.Runtime.toString((step + 1)));
			string category = default(string);
			switch (def_type) {
				case "Amulet":
				{
					category = "amulet";
					break;
				}
				
				
				case "Armor":
				{
					category = "armor";
					break;
				}
				
				
				case "Decor":
				{
					category = "decor";
					break;
				}
				
				
				// Egg rewards are filed under category "dragon", and Resource rewards under
				// "essence".
				case "Egg":
				{
					category = "dragon";
					break;
				}
				
				
				case "Resource":
				{
					category = "essence";
					break;
				}
				
				
				case "SimpleResource":
				{
					// Reads def_name again and renames it: game_balance becomes "gold",
					// real_balance becomes "crystals" and xp becomes "exp", while food stays
					// "food".
					string resourceName = haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(reward, "def_name", 69454405, true));
					switch (resourceName) {
						case "food":
						{
							def_name = "food";
							break;
						}
						
						
						case "game_balance":
						{
							def_name = "gold";
							break;
						}
						
						
						case "real_balance":
						{
							def_name = "crystals";
							break;
						}
						
						
						case "xp":
						{
							def_name = "exp";
							break;
						}
						
						
						default:
						{
							// Any other simple resource name throws, so no event is sent for it.
							throw haxe.lang.HaxeException.wrap(new haxe.root.Error(haxe.lang.Runtime.concat("Не верный тип нарграды:", resourceName), default(string)));
						}
						
					}
					
					// For simple resources the category and the name end up the same; for example,
					// game_balance sends "gold" as both the third parameter and the name.
					category = def_name;
					break;
				}
				
				
				default:
				{
					// An unknown def_type throws before the count or level is read.
					throw haxe.lang.HaxeException.wrap(new haxe.root.Error(haxe.lang.Runtime.concat("Неверный тип нарграды:", def_type), default(string)));
				}
				
			}
			
			// The reward count is converted with Runtime.toInt and sent as the event value.
			int param = haxe.lang.Runtime.toInt(haxe.lang.Runtime.getField(reward, "count", 1248019663, true));
			int level2 = (haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0);
			haxe.root.globals.context.env.trackEvent("daily_reward", level, category, def_name, param, ((object) (new haxe.lang.Null<int>(level2, true)) ), new haxe.root.Array<object>(new object[]{}));
		}
		
		
		/// <summary>
		/// Maps the current guild's type code through GetGuildType, so a code outside 0 to 2 throws
		/// for every caller of this method.
		/// </summary>
		public virtual  string getCurrentGuildType() {
			return mimevel.modules.Tracker.GetGuildType(haxe.root.globals.context.player.guild.currentGuildType());
		}
		
		
		/// <summary>
		/// Sends "guild"/"requests"/"ask" with the resource id as name. The value is the current
		/// guild level, not a resource amount, and the payload holds the current guild id.
		/// </summary>
		public virtual  void logGuild_HelpRequest(string resourceId) {
			int guildLevel = ((int) (haxe.lang.Runtime.toInt(haxe.root.globals.context.player.guild.currentGuildLevel())) );
			int playerLevel = (haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0);
			object data = default(object);
			{
				string id = haxe.root.globals.context.player.guild.currentGuildId();
				data = ((object) (new haxe.lang.DynamicObject(new int[]{1908179495}, new object[]{id}, new int[]{}, new double[]{})) );
			}
			
			haxe.root.globals.context.env.trackEvent("guild", "requests", "ask", resourceId, guildLevel, ((object) (new haxe.lang.Null<int>(playerLevel, true)) ), data);
		}
		
		
		/// <summary>
		/// Same event shape as the help request, with "gift" in place of "ask".
		/// </summary>
		public virtual  void logGuild_HelpResponse(string resourceId) {
			int guildLevel = ((int) (haxe.lang.Runtime.toInt(haxe.root.globals.context.player.guild.currentGuildLevel())) );
			int playerLevel = (haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0);
			object data = default(object);
			{
				string id = haxe.root.globals.context.player.guild.currentGuildId();
				data = ((object) (new haxe.lang.DynamicObject(new int[]{1908179495}, new object[]{id}, new int[]{}, new double[]{})) );
			}
			
			haxe.root.globals.context.env.trackEvent("guild", "requests", "gift", resourceId, guildLevel, ((object) (new haxe.lang.Null<int>(playerLevel, true)) ), data);
		}
		
		
		/// <summary>
		/// The third parameter is the ScreenName field of args, and the name is the fixed string
		/// "invite"; guild level and id come from the current guild.
		/// </summary>
		public virtual  void logGuild_Invited(object args) {
			int guildLevel = ((int) (haxe.lang.Runtime.toInt(haxe.root.globals.context.player.guild.currentGuildLevel())) );
			int playerLevel = (haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0);
			object data = default(object);
			{
				string id = haxe.root.globals.context.player.guild.currentGuildId();
				data = ((object) (new haxe.lang.DynamicObject(new int[]{1908179495}, new object[]{id}, new int[]{}, new double[]{})) );
			}
			
			haxe.root.globals.context.env.trackEvent("guild", "invite", haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(args, "ScreenName", 937886711, true)), "invite", guildLevel, ((object) (new haxe.lang.Null<int>(playerLevel, true)) ), data);
		}
		
		
		/// <summary>
		/// The state is checked first, so an unknown state throws before any other field is read.
		/// Guild level, id and type all come from args.StatisticsInfo, not from player.guild. An
		/// accepted state sends "accept" as the name and a rejected one sends "refusal".
		/// </summary>
		public virtual  void logGuild_InviteResponded(object args) {
			bool result = mimevel.modules.Tracker.GetResponseResult(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(args, "State", 389604849, true)));
			// GuildLevel is read as a number through getField_f on the nested StatisticsInfo
			// object and cast to int.
			int guildLevel = ((int) (haxe.lang.Runtime.getField_f(haxe.lang.Runtime.getField(args, "StatisticsInfo", 518036817, true), "GuildLevel", 1056685809, true)) );
			int playerLevel = (haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0);
			object data = default(object);
			{
				string id = haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "StatisticsInfo", 518036817, true), "GuildId", 217529422, true));
				data = ((object) (new haxe.lang.DynamicObject(new int[]{1908179495}, new object[]{id}, new int[]{}, new double[]{})) );
			}
			
			string guildType = mimevel.modules.Tracker.GetGuildType(((int) (haxe.lang.Runtime.getField_f(haxe.lang.Runtime.getField(args, "StatisticsInfo", 518036817, true), "GuildType", 768546285, true)) ));
			haxe.root.globals.context.env.trackEvent("guild", "invite", guildType, result ? "accept" : "refusal", guildLevel, ((object) (new haxe.lang.Null<int>(playerLevel, true)) ), data);
		}
		
		
		/// <summary>
		/// Takes every guild value from args.StatisticsInfo and sends "invite_request" with the
		/// name "request".
		/// </summary>
		public virtual  void logGuild_EntryRequested(object args) {
			int guildLevel = ((int) (haxe.lang.Runtime.getField_f(haxe.lang.Runtime.getField(args, "StatisticsInfo", 518036817, true), "GuildLevel", 1056685809, true)) );
			int playerLevel = (haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0);
			object data = default(object);
			{
				string id = haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "StatisticsInfo", 518036817, true), "GuildId", 217529422, true));
				data = ((object) (new haxe.lang.DynamicObject(new int[]{1908179495}, new object[]{id}, new int[]{}, new double[]{})) );
			}
			
			string guildType = mimevel.modules.Tracker.GetGuildType(((int) (haxe.lang.Runtime.getField_f(haxe.lang.Runtime.getField(args, "StatisticsInfo", 518036817, true), "GuildType", 768546285, true)) ));
			haxe.root.globals.context.env.trackEvent("guild", "invite_request", guildType, "request", guildLevel, ((object) (new haxe.lang.Null<int>(playerLevel, true)) ), data);
		}
		
		
		/// <summary>
		/// The result comes from args.State, but guild level, id and type come from the current
		/// guild, unlike logGuild_InviteResponded.
		/// </summary>
		public virtual  void logGuild_EntryRequestResponded(object args) {
			bool result = mimevel.modules.Tracker.GetResponseResult(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(args, "State", 389604849, true)));
			int guildLevel = ((int) (haxe.lang.Runtime.toInt(haxe.root.globals.context.player.guild.currentGuildLevel())) );
			int playerLevel = (haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0);
			object data = default(object);
			{
				string id = haxe.root.globals.context.player.guild.currentGuildId();
				data = ((object) (new haxe.lang.DynamicObject(new int[]{1908179495}, new object[]{id}, new int[]{}, new double[]{})) );
			}
			
			string guildType = ((string) (this.getCurrentGuildType()) );
			haxe.root.globals.context.env.trackEvent("guild", "invite_request", guildType, result ? "accept" : "refusal", guildLevel, ((object) (new haxe.lang.Null<int>(playerLevel, true)) ), data);
		}
		
		
		/// <summary>
		/// Sends "guild"/"requests" with a null third parameter and name "post"; guild level and id
		/// come from the current guild.
		/// </summary>
		public virtual  void logGuild_AnnouncementAdded(object announcement) {
			int guildLevel = ((int) (haxe.lang.Runtime.toInt(haxe.root.globals.context.player.guild.currentGuildLevel())) );
			int playerLevel = (haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0);
			object data = default(object);
			{
				string id = haxe.root.globals.context.player.guild.currentGuildId();
				data = ((object) (new haxe.lang.DynamicObject(new int[]{1908179495}, new object[]{id}, new int[]{}, new double[]{})) );
			}
			
			haxe.root.globals.context.env.trackEvent("guild", "requests", default(string), "post", guildLevel, ((object) (new haxe.lang.Null<int>(playerLevel, true)) ), data);
		}
		
		
		/// <summary>
		/// Guild level, id and type are read from player.guild at call time, so they describe
		/// whichever guild is current at that point.
		/// </summary>
		public virtual  void logGuild_CreateGuild(object args) {
			int guildLevel = ((int) (haxe.lang.Runtime.toInt(haxe.root.globals.context.player.guild.currentGuildLevel())) );
			int playerLevel = (haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0);
			object data = default(object);
			{
				string id = haxe.root.globals.context.player.guild.currentGuildId();
				data = ((object) (new haxe.lang.DynamicObject(new int[]{1908179495}, new object[]{id}, new int[]{}, new double[]{})) );
			}
			
			string guildType = ((string) (this.getCurrentGuildType()) );
			haxe.root.globals.context.env.trackEvent("guild", "new", guildType, "create", guildLevel, ((object) (new haxe.lang.Null<int>(playerLevel, true)) ), data);
		}
		
		
		/// <summary>
		/// The role is mapped first, so an unknown role throws before the guild is read.
		/// </summary>
		public virtual  void logGuild_RoleAssigned(string role) {
			string guildRole = mimevel.modules.Tracker.GetGuildRole(role);
			int guildLevel = ((int) (haxe.lang.Runtime.toInt(haxe.root.globals.context.player.guild.currentGuildLevel())) );
			int playerLevel = (haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0);
			object data = default(object);
			{
				string id = haxe.root.globals.context.player.guild.currentGuildId();
				data = ((object) (new haxe.lang.DynamicObject(new int[]{1908179495}, new object[]{id}, new int[]{}, new double[]{})) );
			}
			
			string guildType = ((string) (this.getCurrentGuildType()) );
			haxe.root.globals.context.env.trackEvent("guild", "role", guildType, guildRole, guildLevel, ((object) (new haxe.lang.Null<int>(playerLevel, true)) ), data);
		}
		
		
		/// <summary>
		/// Sends "exit" with name "kick"; logGuild_GuildLeft sends the same event with name "self".
		/// </summary>
		public virtual  void logGuild_GuildKick() {
			int guildLevel = ((int) (haxe.lang.Runtime.toInt(haxe.root.globals.context.player.guild.currentGuildLevel())) );
			int playerLevel = (haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0);
			object data = default(object);
			{
				string id = haxe.root.globals.context.player.guild.currentGuildId();
				data = ((object) (new haxe.lang.DynamicObject(new int[]{1908179495}, new object[]{id}, new int[]{}, new double[]{})) );
			}
			
			string guildType = ((string) (this.getCurrentGuildType()) );
			haxe.root.globals.context.env.trackEvent("guild", "exit", guildType, "kick", guildLevel, ((object) (new haxe.lang.Null<int>(playerLevel, true)) ), data);
		}
		
		
		public virtual  void logGuild_GuildLeft() {
			int guildLevel = ((int) (haxe.lang.Runtime.toInt(haxe.root.globals.context.player.guild.currentGuildLevel())) );
			int playerLevel = (haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0);
			object data = default(object);
			{
				string id = haxe.root.globals.context.player.guild.currentGuildId();
				data = ((object) (new haxe.lang.DynamicObject(new int[]{1908179495}, new object[]{id}, new int[]{}, new double[]{})) );
			}
			
			string guildType = ((string) (this.getCurrentGuildType()) );
			haxe.root.globals.context.env.trackEvent("guild", "exit", guildType, "self", guildLevel, ((object) (new haxe.lang.Null<int>(playerLevel, true)) ), data);
		}
		
		
		public virtual  void logGuild_GuildRemove() {
		}
		
		
		/// <summary>
		/// The name is the EntryWay field of args, sent as text; the guild values come from the
		/// current guild.
		/// </summary>
		public virtual  void logGuild_GuildEnter(object args) {
			string entryType = haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(args, "EntryWay", 505606141, true));
			int guildLevel = ((int) (haxe.lang.Runtime.toInt(haxe.root.globals.context.player.guild.currentGuildLevel())) );
			int playerLevel = (haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0);
			object data = default(object);
			{
				string id = haxe.root.globals.context.player.guild.currentGuildId();
				data = ((object) (new haxe.lang.DynamicObject(new int[]{1908179495}, new object[]{id}, new int[]{}, new double[]{})) );
			}
			
			string guildType = ((string) (this.getCurrentGuildType()) );
			haxe.root.globals.context.env.trackEvent("guild", "enter", guildType, entryType, guildLevel, ((object) (new haxe.lang.Null<int>(playerLevel, true)) ), data);
		}
		
		
		/// <summary>
		/// Sends the old type as the third parameter and the new type as the name. Both codes go
		/// through GetGuildType, and the new one is converted first, so a bad new code throws
		/// before the old one is checked. For example, old code 0 and new code 2 send "open" and
		/// "closed".
		/// </summary>
		public virtual  void logGuild_GuildChange(object oldGuild, object args) {
			int oldType = ((int) (haxe.lang.Runtime.getField_f(oldGuild, "GuildType", 768546285, true)) );
			string newType = mimevel.modules.Tracker.GetGuildType(((int) (haxe.lang.Runtime.getField_f(args, "GuildType", 768546285, true)) ));
			int guildLevel = ((int) (haxe.lang.Runtime.toInt(haxe.root.globals.context.player.guild.currentGuildLevel())) );
			int playerLevel = (haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0);
			object data = default(object);
			{
				string id = haxe.root.globals.context.player.guild.currentGuildId();
				data = ((object) (new haxe.lang.DynamicObject(new int[]{1908179495}, new object[]{id}, new int[]{}, new double[]{})) );
			}
			
			string oldGuildType = mimevel.modules.Tracker.GetGuildType(oldType);
			haxe.root.globals.context.env.trackEvent("guild", "type", oldGuildType, newType, guildLevel, ((object) (new haxe.lang.Null<int>(playerLevel, true)) ), data);
		}
		
		
		/// <summary>
		/// Picks an event from the message's meta type, and each branch reads guild values from
		/// args.StatisticsInfo. A kick notice sends "exit" and a role change sends "role". A
		/// refused entry response sends "invite_request", while an accepted one returns early. An
		/// invitation sends "invite". Names carry a "_notification" suffix, and any other message
		/// type sends nothing.
		/// </summary>
		public virtual  void logGuild_PrivateMessage(object args) {
			object message = haxe.lang.Runtime.getField(args, "Message", 1734499751, true);
			string param = _MetaType.MetaType_Impl_.Get(message);
			if (object.Equals(param, "KickedPrivateMessage")) {
				int guildLevel = ((int) (haxe.lang.Runtime.getField_f(haxe.lang.Runtime.getField(args, "StatisticsInfo", 518036817, true), "GuildLevel", 1056685809, true)) );
				int playerLevel = (haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0);
				object data = default(object);
				{
					string id = haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "StatisticsInfo", 518036817, true), "GuildId", 217529422, true));
					data = ((object) (new haxe.lang.DynamicObject(new int[]{1908179495}, new object[]{id}, new int[]{}, new double[]{})) );
				}
				
				string guildType = mimevel.modules.Tracker.GetGuildType(((int) (haxe.lang.Runtime.getField_f(haxe.lang.Runtime.getField(args, "StatisticsInfo", 518036817, true), "GuildType", 768546285, true)) ));
				// The concatenation yields "kick_notification".
				haxe.root.globals.context.env.trackEvent("guild", "exit", guildType, haxe.lang.Runtime.concat("kick", "_notification"), guildLevel, ((object) (new haxe.lang.Null<int>(playerLevel, true)) ), data);
			}
			else if (object.Equals(param, "RoleChangingPrivateMessage")) {
				// The message's NewRole is mapped through GetGuildRole, so "Elder" is sent as
				// "elder_notification", and an unknown role throws.
				string guildRole = mimevel.modules.Tracker.GetGuildRole(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(message, "NewRole", 1221378006, true)));
				int guildLevel2 = ((int) (haxe.lang.Runtime.getField_f(haxe.lang.Runtime.getField(args, "StatisticsInfo", 518036817, true), "GuildLevel", 1056685809, true)) );
				int playerLevel2 = (haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0);
				object data2 = default(object);
				{
					string id2 = haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "StatisticsInfo", 518036817, true), "GuildId", 217529422, true));
					data2 = ((object) (new haxe.lang.DynamicObject(new int[]{1908179495}, new object[]{id2}, new int[]{}, new double[]{})) );
				}
				
				string guildType2 = mimevel.modules.Tracker.GetGuildType(((int) (haxe.lang.Runtime.getField_f(haxe.lang.Runtime.getField(args, "StatisticsInfo", 518036817, true), "GuildType", 768546285, true)) ));
				haxe.root.globals.context.env.trackEvent("guild", "role", guildType2, haxe.lang.Runtime.concat(guildRole, "_notification"), guildLevel2, ((object) (new haxe.lang.Null<int>(playerLevel2, true)) ), data2);
			}
			else if (object.Equals(param, "EntryResponseMessage")) {
				// An accepted entry response returns without an event, and an unknown state
				// throws; only a rejection reaches trackEvent.
				if (mimevel.modules.Tracker.GetResponseResult(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(message, "EntryRequest", 1142402333, true), "State", 389604849, true)))) {
					return ;
				}
				
				int guildLevel3 = ((int) (haxe.lang.Runtime.getField_f(haxe.lang.Runtime.getField(args, "StatisticsInfo", 518036817, true), "GuildLevel", 1056685809, true)) );
				int playerLevel3 = (haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0);
				object data3 = default(object);
				{
					string id3 = haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "StatisticsInfo", 518036817, true), "GuildId", 217529422, true));
					data3 = ((object) (new haxe.lang.DynamicObject(new int[]{1908179495}, new object[]{id3}, new int[]{}, new double[]{})) );
				}
				
				string guildType3 = mimevel.modules.Tracker.GetGuildType(((int) (haxe.lang.Runtime.getField_f(haxe.lang.Runtime.getField(args, "StatisticsInfo", 518036817, true), "GuildType", 768546285, true)) ));
				haxe.root.globals.context.env.trackEvent("guild", "invite_request", guildType3, haxe.lang.Runtime.concat("refusal", "_notification"), guildLevel3, ((object) (new haxe.lang.Null<int>(playerLevel3, true)) ), data3);
			}
			
			// This check stands apart from the chain above, but param can equal only one of these
			// strings, so at most one branch sends an event.
			if (object.Equals(param, "InvitationRequestMessage")) {
				int guildLevel4 = ((int) (haxe.lang.Runtime.getField_f(haxe.lang.Runtime.getField(args, "StatisticsInfo", 518036817, true), "GuildLevel", 1056685809, true)) );
				int playerLevel4 = (haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0);
				object data4 = default(object);
				{
					string id4 = haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "StatisticsInfo", 518036817, true), "GuildId", 217529422, true));
					data4 = ((object) (new haxe.lang.DynamicObject(new int[]{1908179495}, new object[]{id4}, new int[]{}, new double[]{})) );
				}
				
				string guildType4 = mimevel.modules.Tracker.GetGuildType(((int) (haxe.lang.Runtime.getField_f(haxe.lang.Runtime.getField(args, "StatisticsInfo", 518036817, true), "GuildType", 768546285, true)) ));
				haxe.root.globals.context.env.trackEvent("guild", "invite", guildType4, haxe.lang.Runtime.concat("invite", "_notification"), guildLevel4, ((object) (new haxe.lang.Null<int>(playerLevel4, true)) ), data4);
			}
			
		}
		
		#endregion
		
		
		/// <summary>
		/// A numeric write whose hash matches EMPTY_DATA stores the double, boxed, in that object
		/// field. Every other hash goes to the base class.
		/// </summary>
		public override   double __hx_setField_f(string field, int hash, double value, bool handleProperties) {
			switch (hash) {
				case 1098243196:
				{
					this.EMPTY_DATA = value;
					return value;
				}
				
				
				default:
				{
					return base.__hx_setField_f(field, hash, value, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// A dynamic write to the EMPTY_DATA hash replaces the shared payload for all later events.
		/// Other hashes are left to the base class.
		/// </summary>
		public override   object __hx_setField(string field, int hash, object value, bool handleProperties) {
			switch (hash) {
				case 1098243196:
				{
					this.EMPTY_DATA = value;
					return value;
				}
				
				
				default:
				{
					return base.__hx_setField(field, hash, value, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Returns EMPTY_DATA, or a new Closure bound to this instance for each instance method, so
		/// every lookup creates a fresh closure. The static helpers are not listed here, and
		/// unknown hashes fall through to the base class.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			switch (hash) {
				case 1098243196:
				{
					return this.EMPTY_DATA;
				}
				
				
				case 5395588:
				{
					return new haxe.lang.Closure(this, "log", 5395588);
				}
				
				
				case 14683501:
				{
					return new haxe.lang.Closure(this, "getPlayerLevel", 14683501);
				}
				
				
				case 616371975:
				{
					return new haxe.lang.Closure(this, "getGuildLevel", 616371975);
				}
				
				
				case 279787015:
				{
					return new haxe.lang.Closure(this, "getGuildData", 279787015);
				}
				
				
				case 2129414910:
				{
					return new haxe.lang.Closure(this, "getGuildDataOf", 2129414910);
				}
				
				
				case 46548808:
				{
					return new haxe.lang.Closure(this, "simpleLogEvent", 46548808);
				}
				
				
				case 160600434:
				{
					return new haxe.lang.Closure(this, "logResource", 160600434);
				}
				
				
				case 1548684193:
				{
					return new haxe.lang.Closure(this, "logEgg", 1548684193);
				}
				
				
				case 1258710466:
				{
					return new haxe.lang.Closure(this, "logDragonToken", 1258710466);
				}
				
				
				case 1574370159:
				{
					return new haxe.lang.Closure(this, "logOneShotDefeat", 1574370159);
				}
				
				
				case 1163292789:
				{
					return new haxe.lang.Closure(this, "logStrikeInFight", 1163292789);
				}
				
				
				case 1035356337:
				{
					return new haxe.lang.Closure(this, "logLeagueNewStage", 1035356337);
				}
				
				
				case 1673238819:
				{
					return new haxe.lang.Closure(this, "logLeagueChange", 1673238819);
				}
				
				
				case 889508412:
				{
					return new haxe.lang.Closure(this, "logDragonsTeamPowerChange", 889508412);
				}
				
				
				case 616991139:
				{
					return new haxe.lang.Closure(this, "logTeamPowerLeagueChange", 616991139);
				}
				
				
				case 1222697269:
				{
					return new haxe.lang.Closure(this, "logDragonNewRank", 1222697269);
				}
				
				
				case 454614098:
				{
					return new haxe.lang.Closure(this, "logClawDrop", 454614098);
				}
				
				
				case 1389347493:
				{
					return new haxe.lang.Closure(this, "logClawPay", 1389347493);
				}
				
				
				case 2022081028:
				{
					return new haxe.lang.Closure(this, "logDailyReward", 2022081028);
				}
				
				
				case 961745738:
				{
					return new haxe.lang.Closure(this, "getCurrentGuildType", 961745738);
				}
				
				
				case 926317950:
				{
					return new haxe.lang.Closure(this, "logGuild_HelpRequest", 926317950);
				}
				
				
				case 180713842:
				{
					return new haxe.lang.Closure(this, "logGuild_HelpResponse", 180713842);
				}
				
				
				case 43697515:
				{
					return new haxe.lang.Closure(this, "logGuild_Invited", 43697515);
				}
				
				
				case 30745819:
				{
					return new haxe.lang.Closure(this, "logGuild_InviteResponded", 30745819);
				}
				
				
				case 24529324:
				{
					return new haxe.lang.Closure(this, "logGuild_EntryRequested", 24529324);
				}
				
				
				case 1134166823:
				{
					return new haxe.lang.Closure(this, "logGuild_EntryRequestResponded", 1134166823);
				}
				
				
				case 535648617:
				{
					return new haxe.lang.Closure(this, "logGuild_AnnouncementAdded", 535648617);
				}
				
				
				case 790648839:
				{
					return new haxe.lang.Closure(this, "logGuild_CreateGuild", 790648839);
				}
				
				
				case 21727476:
				{
					return new haxe.lang.Closure(this, "logGuild_RoleAssigned", 21727476);
				}
				
				
				case 743169545:
				{
					return new haxe.lang.Closure(this, "logGuild_GuildKick", 743169545);
				}
				
				
				case 754060874:
				{
					return new haxe.lang.Closure(this, "logGuild_GuildLeft", 754060874);
				}
				
				
				case 1124792647:
				{
					return new haxe.lang.Closure(this, "logGuild_GuildRemove", 1124792647);
				}
				
				
				case 621404533:
				{
					return new haxe.lang.Closure(this, "logGuild_GuildEnter", 621404533);
				}
				
				
				case 1978986099:
				{
					return new haxe.lang.Closure(this, "logGuild_GuildChange", 1978986099);
				}
				
				
				case 1947385364:
				{
					return new haxe.lang.Closure(this, "logGuild_PrivateMessage", 1947385364);
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		public override   double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties) {
			switch (hash) {
				case 1098243196:
				{
					return ((double) (haxe.lang.Runtime.toDouble(this.EMPTY_DATA)) );
				}
				
				
				default:
				{
					return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Calls a method by hash, unpacking dynargs by position with the matching Runtime
		/// conversion for each parameter. Methods that return a value return it directly; void
		/// methods break out of the switch and end with null.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, haxe.root.Array dynargs) {
			switch (hash) {
				case 5395588:
				{
					// The seven arguments are taken in log's own order: name, value, level, data,
					// then the three strings.
					this.log(haxe.lang.Runtime.toString(dynargs[0]), haxe.lang.Runtime.toInt(dynargs[1]), haxe.lang.Runtime.toInt(dynargs[2]), dynargs[3], haxe.lang.Runtime.toString(dynargs[4]), haxe.lang.Runtime.toString(dynargs[5]), haxe.lang.Runtime.toString(dynargs[6]));
					break;
				}
				
				
				case 14683501:
				{
					return this.getPlayerLevel();
				}
				
				
				case 616371975:
				{
					return this.getGuildLevel();
				}
				
				
				case 279787015:
				{
					return this.getGuildData();
				}
				
				
				case 2129414910:
				{
					return this.getGuildDataOf(haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 46548808:
				{
					// The second argument is cast from an untyped Array to Array<object> before it
					// is passed to simpleLogEvent.
					this.simpleLogEvent(haxe.lang.Runtime.toInt(dynargs[0]), ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (dynargs[1]) ))) ));
					break;
				}
				
				
				case 160600434:
				{
					this.logResource(haxe.lang.Runtime.toString(dynargs[0]), haxe.lang.Runtime.toInt(dynargs[1]), ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (dynargs[2]) ))) ));
					break;
				}
				
				
				case 1548684193:
				{
					// The second argument is converted with Runtime.toBool to fill the sell flag.
					this.logEgg(haxe.lang.Runtime.toString(dynargs[0]), haxe.lang.Runtime.toBool(dynargs[1]));
					break;
				}
				
				
				case 1258710466:
				{
					this.logDragonToken(haxe.lang.Runtime.toString(dynargs[0]), haxe.lang.Runtime.toString(dynargs[1]), haxe.lang.Runtime.toString(dynargs[2]));
					break;
				}
				
				
				case 1574370159:
				{
					this.logOneShotDefeat();
					break;
				}
				
				
				case 1163292789:
				{
					this.logStrikeInFight(haxe.lang.Runtime.toInt(dynargs[0]));
					break;
				}
				
				
				case 1035356337:
				{
					this.logLeagueNewStage(haxe.lang.Runtime.toInt(dynargs[0]));
					break;
				}
				
				
				case 1673238819:
				{
					this.logLeagueChange();
					break;
				}
				
				
				case 889508412:
				{
					this.logDragonsTeamPowerChange(haxe.lang.Runtime.toInt(dynargs[0]));
					break;
				}
				
				
				case 616991139:
				{
					this.logTeamPowerLeagueChange(haxe.lang.Runtime.toInt(dynargs[0]));
					break;
				}
				
				
				case 1222697269:
				{
					this.logDragonNewRank(haxe.lang.Runtime.toInt(dynargs[0]), haxe.lang.Runtime.toInt(dynargs[1]));
					break;
				}
				
				
				case 454614098:
				{
					this.logClawDrop(haxe.lang.Runtime.toString(dynargs[0]));
					break;
				}
				
				
				case 1389347493:
				{
					// The reward is passed as a double; logClawPay then truncates it to int.
					this.logClawPay(haxe.lang.Runtime.toString(dynargs[0]), haxe.lang.Runtime.toDouble(dynargs[1]));
					break;
				}
				
				
				case 2022081028:
				{
					this.logDailyReward(dynargs[0], haxe.lang.Runtime.toInt(dynargs[1]));
					break;
				}
				
				
				case 961745738:
				{
					return this.getCurrentGuildType();
				}
				
				
				case 926317950:
				{
					this.logGuild_HelpRequest(haxe.lang.Runtime.toString(dynargs[0]));
					break;
				}
				
				
				case 180713842:
				{
					this.logGuild_HelpResponse(haxe.lang.Runtime.toString(dynargs[0]));
					break;
				}
				
				
				case 43697515:
				{
					this.logGuild_Invited(dynargs[0]);
					break;
				}
				
				
				case 30745819:
				{
					this.logGuild_InviteResponded(dynargs[0]);
					break;
				}
				
				
				case 24529324:
				{
					this.logGuild_EntryRequested(dynargs[0]);
					break;
				}
				
				
				case 1134166823:
				{
					this.logGuild_EntryRequestResponded(dynargs[0]);
					break;
				}
				
				
				case 535648617:
				{
					this.logGuild_AnnouncementAdded(dynargs[0]);
					break;
				}
				
				
				case 790648839:
				{
					this.logGuild_CreateGuild(dynargs[0]);
					break;
				}
				
				
				case 21727476:
				{
					this.logGuild_RoleAssigned(haxe.lang.Runtime.toString(dynargs[0]));
					break;
				}
				
				
				case 743169545:
				{
					this.logGuild_GuildKick();
					break;
				}
				
				
				case 754060874:
				{
					this.logGuild_GuildLeft();
					break;
				}
				
				
				case 1124792647:
				{
					this.logGuild_GuildRemove();
					break;
				}
				
				
				case 621404533:
				{
					this.logGuild_GuildEnter(dynargs[0]);
					break;
				}
				
				
				case 1978986099:
				{
					this.logGuild_GuildChange(dynargs[0], dynargs[1]);
					break;
				}
				
				
				case 1947385364:
				{
					this.logGuild_PrivateMessage(dynargs[0]);
					break;
				}
				
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			
			// Reached only by the void methods above, which have nothing to return.
			return null;
		}
		
		
		/// <summary>
		/// Adds this class's single instance field before asking the base class to add its own.
		/// </summary>
		public override   void __hx_getFields(haxe.root.Array<object> baseArr) {
			baseArr.push("EMPTY_DATA");
			base.__hx_getFields(baseArr);
		}
		
		
	}
}

/*
 * Builds the reason records that tag resource changes, and reads fields back out of them. Each
 * record is a dynamic object with four text slots (st1, st2, st3, name), an empty data object for
 * extra keys, and two numeric slots (level and format). Format 0 marks the server-logic layout and
 * format 1 the extended layout; getSt3, getFormat and the two list-rewriting helpers branch on it.
 * Most Create methods return a list that pairs one format 0 record with one format 1 record: the
 * first is named after the action and carries ids in data, and the second describes the same
 * action through st2 and name. Every factory stamps the player level read from storage at build
 * time, using 0 when player.level is absent. Several factories also read the definitions tree
 * under map_items or the storage paths map.dragons and map.items, so that global context must be
 * populated before they are called.
 */
using System;
namespace mimevel.modules._Reason
{
	/// <summary>
	/// Holds only static members. Records are plain dynamic objects passed around as object, so
	/// every accessor and helper takes the record as its first argument (this1 or reason) rather
	/// than being called on an instance.
	/// </summary>
	public sealed class Reason_Impl_
	{
		/// <summary>
		/// Reason name constants. The factories in this class spell the same text out as literals
		/// instead of reading these fields, so changing a value here alters only code that reads
		/// the field. To keep records and constants in step, the matching literal below has to
		/// change as well.
		/// </summary>
		public static string BUY_OBJECT = "buy";
		public static string COMPLETE_BUILD = "complete_build";
		public static string UPGRADE = "upgrade";
		public static string COMPLETE_UPGRADE = "complete_upgrade";
		public static string FEED = "feed";
		public static string PICK_UP_CROP = "pick_crop";
		public static string PLANT = "plant";
		public static string SELL = "sell";
		public static string HELP = "help";
		public static string SELL_ESSENCES = "sell_essences";
		public static string RERANDOM_REWARD = "rerandom_reward";
		public static string COLLECT_DRAGON_QUEST_REWARD = "collect_dragon_quest_reward";
		public static string COLLECT_ESSENCES = "collect_essences";
		public static string START_EVOLUTION = "start_evolution";
		public static string GIFT = "gift";
		public static string COLLECT_QUEST_REWARD = "collect_quest_reward";
		public static string COLLECT_ACHIEVEMENT_REWARD = "collect_achievement_reward";
		public static string RESET_PERKS = "reset_perks";
		public static string BUY_QUEST_STATE = "buy_quest_state";
		public static string BUY_ENERGY = "buy_energy";
		public static string BUY_OBSTACLE_DRAGON = "buy_obstacle_dragon";
		public static string CLEAN_OBSTACLE = "clean_obstacle";
		public static string BUILDINGS = "buildings";
		public static string COMPLETE_CLEAN_OBSTACLE = "complete_clean_obstacle";
		public static string COMPLETE_CLEAN_DRAGON_OBSTACLE = "complete_clean_dragon_obstacle";
		public static string COLLECT_CASH = "collect_cash";
		public static string BUY_NEXT_STATE = "buy_next_state";
		public static string RECEIVE_DAILY_REWARD = "receive_daily_reward";
		/// <summary>
		/// The value is receive_league_reward, which is also the server record name that
		/// CreateLeagueComplete writes; the field name and its text differ.
		/// </summary>
		public static string LEAGUE_COMPLETE = "receive_league_reward";
		public static string DLF_BUY_SUPER_SKILL = "dlf_buy_super_skill";
		public static string DLF_BUY_ENERGY_RECOVER = "dlf_buy_energy_recover";
		public static string DLF_UNLOCK_DRAGON_SLOT = "dlf_unlock_dragon_slot";
		public static string DLF_UPGRADE_SPELL = "dlf_upgrade_spell";
		public static string FIRST_TIME_GAMECENTER_REWARD = "first_time_gamecenter_reward";
		public static string PAYMENT = "payment";
		public static string SHARING = "sharing";
		public static string STATE = "state";
		public static string HATCH = "hatch";
		public static string DLF_SKILL_LEARNING_SPEED_UP = "dlf_skill_learning_speed_up";
		public static string DLF_TOURNAMENT_REWARD = "dlf_tournament_reward";
		public static string BUY_ESSENCES = "buy_essences";
		/// <summary>
		/// The trailing underscore makes this a prefix. createBuyResourceForRealBalance appends the
		/// resource balance type to the same text, so a balance type of food produces the record
		/// name buy_resource_food.
		/// </summary>
		public static string BUY_RESOURCE = "buy_resource_";
		public static string AD_REWARD = "ad_reward";
		public static string OFFER_REWARD = "offer_reward";
		public static string CRAFT_AMULET = "craft_amulet";
		public static string REMOVE_AMULET = "remove_amulet";
		public static string INSERT_AMULET = "insert_amulet";
		public static string SELL_AMULET = "sell_amulet";
		public static string DESTROY_AMULET = "destroy_amulet";
		public static string AUTOSELL_AMULET = "autosell_amulet";
		public static string AUGMENT_ARMOR = "augment_armor";
		public static string CRAFT_ARMOR = "craft_armor";
		public static string REWARD_ARMOR = "reward_armor";
		public static string SELL_ARMOR = "sell_armor";
		public static string WEAR_ARMOR = "wear_armor";
		public static string UNWEAR_ARMOR = "unwear_armor";
		/// <summary>
		/// Holds receive_by_cheat, the same name that createCheat writes into its single server
		/// record.
		/// </summary>
		public static string CHEAT = "receive_by_cheat";
		public static string INVITE_GIFT = "invite_gift";
		public static string SPRAY_MAP_DRAGON = "spray_map_dragon";
		public static string USE_DEFFERED_DRAGON = "use_deffered_dragon";
		public static string PLACE_DRAGON = "place_dragon";
		public static string GET_GIFTED_DRAGON = "get_gifted_dragon";
		public static string BREED_NEW_DRAGON = "breed_new_dragon";
		public static string FIRST_BATTLE_TOURNAMENT = "first_battle_tournament";
		public static string FIRST_BATTLE_LEAGUE = "first_battle_league";
		public static string TOURNAMENT_WIN = "tournament_win";
		public static string LEAGUE_WIN = "league_win";
		public static string GIFT_FREE = "gift_free";
		public static string GIFT_PAID = "gift_paid";
		/// <summary>
		/// FREE and PAID are suffixes, not full names. CreateForSentGift appends one of them to the
		/// resource type, so real_balance sent for free becomes crystal_free, and the paid crystal
		/// combination is the one case that yields no record.
		/// </summary>
		public static string FREE = "_free";
		public static string PAID = "_paid";
		public static string SEND_GIFT = "send_gift";
		public static string GIFT_REQUEST = "gift_request";
		public static string BUY_GIFT_ESS = "buy_gift_ess";
		public static string LEAGUE = "league";
		public static string AD_WATCH = "ad_watch";
		/// <summary>
		/// From here on the values are mostly keys written into a record's data object (user_id,
		/// item_id, type_id, quest_id and so on), plus a few fixed texts that factories place in
		/// name or st slots.
		/// </summary>
		public static string USER_ID = "user_id";
		public static string ITEM_ID = "item_id";
		/// <summary>
		/// Short key lvl, used by the forge helpers for item level. It is distinct from the
		/// record's own numeric level slot, which holds the player level.
		/// </summary>
		public static string LEVEL = "lvl";
		public static string TYPE_ID = "type_id";
		public static string CROP_TYPE_ID = "crop_type_id";
		public static string FARM_TYPE_ID = "farm_type_id";
		public static string EXTRA = "extra";
		public static string QUEST_ID = "quest_id";
		public static string CONDITION_ID = "condition_id";
		public static string SKILL_ID = "skill_id";
		public static string SUPER_SKILL_ID = "super_skill_id";
		public static string DRAGON_ID = "dragon_id";
		public static string FOR_REAL = "for_real";
		public static string REAL_BALANCE = "real_balance";
		public static string OBJECT_ID = "object_id";
		public static string ARMOR_TYPE_ID = "armor_type";
		public static string TOURNAMENT_REWARD_TYPE = "reward_type";
		public static string TOURNAMENT_REWARD_NAME = "reward_name";
		public static string TOURNAMENT_REWARD_CONTENT = "reward_content";
		public static string COST = "cost";
		public static string CONTENTS_COST = "contents_cost";
		public static string HAS_IAP_PACK = "has_iap_pack";
		public static string LEAGUE_COUNT = "league_count";
		public static string EVOLVE_STAGE = "evolve_stage";
		public static string FRIEND_GIFT = "friend_gift";
		public static string FRIEND_HABITAT = "friend_habitat";
		/// <summary>
		/// Used as a record name rather than a data key: CreateRerandomReward puts this exact text
		/// into its extended record's name slot.
		/// </summary>
		public static string RERANDOM_REWARD_PARAM = "flying_island_random_reward";
		/// <summary>
		/// Prefix for the evolution stage text. createStartEvolution appends the dragon's evolution
		/// counter to it, so a counter of 2 gives evolve_stage_2 in st3.
		/// </summary>
		public static string EVOLUTION_STAGE_PREFIX = "evolve_stage_";
		/// <summary>
		/// The text flying_island appears in two places: as the extended name in
		/// CreateCollectDragonQuestReward, and as a unit type matched in
		/// createBuyNextStateExtendedFormat.
		/// </summary>
		public static string DRAGON_QUEST = "flying_island";
		public static string SERVER_LOGIC = "server_logic";
		public static string RECEIVE_DAILY_REWARD_PARAM = "daily_reward";
		public static string ONE_SHOT = "one_shot";
		public static string STRIKE_COUNT = "strike_count";
		/// <summary>
		/// Guild record names. CreateGuild writes guild_create, the guild spend helpers write
		/// guild_gift, and the guild receive helpers write guild_request.
		/// </summary>
		public static string GUILD_CREATE = "guild_create";
		public static string GUILD_GIFT = "guild_gift";
		public static string GUILD_REQUEST = "guild_request";
		
		
		/// <summary>
		/// Builds one record from explicit parts. st1, st2, st3 and name go into the text slots,
		/// level and format into the numeric slots, and data starts as a fresh empty object, so
		/// addData on this record never touches another record's data. Unlike the Create factories,
		/// it does not read the player level from storage and applies no defaults to null text.
		/// </summary>
		public static object _new(int format, string name, string st1, string st2, string st3, int level)
		{
			unchecked
			{
				object __temp_re175 = default(object);
				object __temp_rv257 = default(object);
				// The constructor takes parallel arrays. The first key array pairs with st1, st2,
				// st3, data and name; the second pairs with level and format, stored as doubles.
				// The getters further down read the same keys.
				__temp_rv257 = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{st1, st2, st3, new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), name}, new int[]{1919096196, 2106494775}, new double[]{level, format});
				__temp_re175 = __temp_rv257;
				return __temp_re175;
			}
		}
		
		
		/// <summary>
		/// Makes a format 0 record for reasonName, with the player level taken from storage. A null
		/// st1 becomes server_logic and a null st2 becomes changes, the same pair most Create
		/// factories write by hand. st3 is kept as given, including null.
		/// </summary>
		public static object createUsualFormatReason(string reasonName, string st1, string st2, string st3)
		{
			unchecked
			{
				object __temp_re178 = default(object);
				 // player.level may be absent, for example before player state exists. Falling
				 // back to 0 keeps the record buildable, and Runtime.toInt turns the stored value
				 // into an int.
				 int  __temp_level180 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// Only null triggers a default. A caller passing explicit text for st1 or st2 gets
				// that text unchanged.
				object __temp_ret179 = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{((global::haxe.lang.Runtime.eq(st1, default(object))) ? ("server_logic") : (st1)), ((global::haxe.lang.Runtime.eq(st2, default(object))) ? ("changes") : (st2)), st3, new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), reasonName}, new int[]{1919096196, 2106494775}, new double[]{__temp_level180, 0});
				__temp_re178 = __temp_ret179;
				return __temp_re178;
			}
		}
		
		
		/// <summary>
		/// Extended counterpart of createUsualFormatReason, with format 1 and the event name in the
		/// name slot. st1 and st2 are stored exactly as given, with no defaults. A null st1
		/// therefore stays null, and getParam will later derive the action text from the resource
		/// type and amount.
		/// </summary>
		public static object createExtendeFormatReason(string eventName, string st1, string st2, string st3)
		{
			unchecked
			{
				object __temp_re177 = default(object);
				object __temp_rv258 = default(object);
				 // Same storage read with the same fallback to 0 as in the usual-format builder.
				 int  __temp_level181 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				__temp_rv258 = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{st1, st2, st3, new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), eventName}, new int[]{1919096196, 2106494775}, new double[]{__temp_level181, 1});
				__temp_re177 = __temp_rv258;
				return __temp_re177;
			}
		}
		
		
		/// <summary>
		/// Writes _param under key _id in the record's data object, replacing any earlier value
		/// stored under that key. Every constructor in this class creates a data object, so records
		/// built here always have one to write into.
		/// </summary>
		public static void addData(object this1, string _id, object _param)
		{
			unchecked
			{
				global::haxe.root.Reflect.setField(global::haxe.lang.Runtime.getField(this1, "data", 1113806378, true), _id, _param);
			}
		}
		
		
		/// <summary>
		/// Returns the data object held in the record, not a fresh object. Writes made through the
		/// result are visible when the record is read again.
		/// </summary>
		public static object get_data(object this1)
		{
			unchecked
			{
				return global::haxe.lang.Runtime.getField(this1, "data", 1113806378, true);
			}
		}
		
		
		/// <summary>
		/// Reads st1 as a string. On extended records from the gift, guild and amulet helpers it
		/// holds an action text such as spend_gold. On format 0 records from the factories it is
		/// server_logic.
		/// </summary>
		public static string @get_st1(object this1)
		{
			unchecked
			{
				return global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(this1, "st1", 5744752, true));
			}
		}
		
		
		/// <summary>
		/// st2 is the grouping slot. It is changes on most format 0 records and error on records
		/// from createError. On format 1 records it names the action group, such as feed_dragon or
		/// grow_food.
		/// </summary>
		public static string @get_st2(object this1)
		{
			unchecked
			{
				return global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(this1, "st2", 5744753, true));
			}
		}
		
		
		/// <summary>
		/// Returns the stored st3 regardless of format; getSt3 is the variant that checks the
		/// format first.
		/// </summary>
		public static string @get_st3(object this1)
		{
			unchecked
			{
				return global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(this1, "st3", 5744754, true));
			}
		}
		
		
		/// <summary>
		/// On format 0 records name is the reason name, such as buy or feed. On format 1 records it
		/// is usually a type id, a reward id or a fixed label; for example CreateFeed puts the fed
		/// type id there.
		/// </summary>
		public static string @get_name(object this1)
		{
			unchecked
			{
				return global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(this1, "name", 1224700491, true));
			}
		}
		
		
		/// <summary>
		/// level lives among the numeric slots as a double and is cast back to int here. It is the
		/// player level at the moment the record was built, not the current level.
		/// </summary>
		public static int @get_level(object this1)
		{
			unchecked
			{
				// The cast truncates, but the value stored was an int to begin with, so no
				// precision is lost.
				return ((int) (global::haxe.lang.Runtime.getField_f(this1, "level", 1919096196, true)) );
			}
		}
		
		
		/// <summary>
		/// essenceType is not part of the constructor layout. It exists only after setEssenceType,
		/// createEssenceReason or one of the gift helpers has written it. getParam passes it to
		/// parseType as the essence suffix.
		/// </summary>
		public static string get_essenceType(object this1)
		{
			unchecked
			{
				return global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(this1, "essenceType", 1601556714, true));
			}
		}
		
		
		/// <summary>
		/// Adds or replaces the essenceType slot on the record passed in. Compare
		/// createEssenceReason, which writes onto copies and, for format 0 records, into data.extra
		/// instead.
		/// </summary>
		public static void setEssenceType(object this1, string essenceType)
		{
			unchecked
			{
				global::haxe.lang.Runtime.setField(this1, "essenceType", 1601556714, ((object) (essenceType) ));
			}
		}
		
		
		/// <summary>
		/// Returns 0 for the server-logic layout and 1 for the extended layout. getSt3,
		/// createForRealBalance and createEssenceReason branch on this value; any other value falls
		/// through their checks and leaves the record untouched.
		/// </summary>
		public static int getFormat(object this1)
		{
			unchecked
			{
				return ((int) (global::haxe.lang.Runtime.getField_f(this1, "format", 2106494775, true)) );
			}
		}
		
		
		/// <summary>
		/// For format 0 records, the caller's resource argument is returned in place of st3, since
		/// most factories leave st3 null on those records. Any other format returns the stored st3.
		/// </summary>
		public static string getSt3(object this1, string resource)
		{
			unchecked
			{
				string __temp_re180 = default(string);
				// Example: the server record from CreateFeed, queried with resource gold, returns
				// gold. Its extended partner returns its stored st3, which CreateFeed leaves null.
				if (( ((int) (global::haxe.lang.Runtime.getField_f(this1, "format", 2106494775, true)) ) == 0 ))
				{
					__temp_re180 = resource;
					return __temp_re180;
				}
				return global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(this1, "st3", 5744754, true));
			}
		}
		
		
		/// <summary>
		/// Builds a new list in the same order as the input. Each format 0 record is replaced by
		/// the result of CopyObject.copyObject with data.for_real set to true; every other record
		/// is pushed as the same reference. A null list returns null, and an empty list returns a
		/// new empty list.
		/// </summary>
		public static global::haxe.root.Array<object> createForRealBalance(global::haxe.root.Array<object> reasons)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re181 = default(global::haxe.root.Array<object>);
				// The null guard returns before any allocation, so callers can pass a missing list
				// through unchanged.
				if (( reasons == default(global::haxe.root.Array<object>) ))
				{
					__temp_re181 = default(global::haxe.root.Array<object>);
					return __temp_re181;
				}
				global::haxe.root.Array<object> result = new global::haxe.root.Array<object>(new object[]{});
				int i = 0;
				global::haxe.root.Array<object> list = reasons;
				while (( i < list.length ))
				{
					// The index is advanced right after the element is fetched, so each entry is
					// visited exactly once, front to back.
					object item = list[i];
					
					i = ( i + 1 );
					
					object reason = item;
					object copy = reason;
					// Only format 0 records receive the flag, and it goes inside data. Format 1
					// records keep whatever fields they already had.
					if (( ((int) (global::haxe.lang.Runtime.getField_f(reason, "format", 2106494775, true)) ) == 0 ))
					{
						// The flag is written into the object returned by CopyObject.copyObject,
						// not through the reason reference taken from the input list.
						copy = global::haxe.root.CopyObject.copyObject<object>(reason);
						global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(copy, "data", 1113806378, true), "for_real", 1699708820, ((object) (true) ));
					}
					// Every input entry produces exactly one output entry, so the result has the
					// same length and positions as the input.
					result.push(copy);
				}
				__temp_re181 = result;
				return __temp_re181;
			}
		}
		
		
		/// <summary>
		/// Tags each record in a list with an essence type, by layout. Format 0 records get it as
		/// data.extra, and format 1 records get it as the essenceType slot that getParam reads.
		/// Records with any other format pass through unchanged, order is kept, and a null list
		/// returns null.
		/// </summary>
		public static global::haxe.root.Array<object> createEssenceReason(global::haxe.root.Array<object> reasons, string essenceType)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re182 = default(global::haxe.root.Array<object>);
				if (( reasons == default(global::haxe.root.Array<object>) ))
				{
					__temp_re182 = default(global::haxe.root.Array<object>);
					return __temp_re182;
				}
				global::haxe.root.Array<object> result = new global::haxe.root.Array<object>(new object[]{});
				int i = 0;
				global::haxe.root.Array<object> list = reasons;
				while (( i < list.length ))
				{
					object item = list[i];
					
					i = ( i + 1 );
					
					object reason = item;
					object copy = reason;
					// The switch has no default branch, so an unexpected format leaves copy
					// pointing at the original record, which is then pushed as is.
					switch (((int) (global::haxe.lang.Runtime.getField_f(reason, "format", 2106494775, true)) ))
					{
						// Server-side records keep the essence in data, under the same extra key
						// that createSellEssences and createError use.
						case 0:
						{
							copy = global::haxe.root.CopyObject.copyObject<object>(reason);
							global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(copy, "data", 1113806378, true), "extra", 1998756496, ((object) (essenceType) ));
							break;
						}
						
						
						// Extended records keep the essence on the record itself, where
						// get_essenceType and getParam look for it.
						case 1:
						{
							copy = global::haxe.root.CopyObject.copyObject<object>(reason);
							global::haxe.lang.Runtime.setField(copy, "essenceType", 1601556714, ((object) (essenceType) ));
							break;
						}
						
						
					}
					// As in createForRealBalance, one output per input, in the same position.
					result.push(copy);
				}
				__temp_re182 = result;
				return __temp_re182;
			}
		}
		
		
		/// <summary>
		/// Returns the pair for buying a map item. The server record is named buy and stores
		/// _typeId as data.type_id. The extended record has st2 buy_object, st3 set to the item's
		/// category from the definitions, and _typeId as its name.
		/// </summary>
		public static global::haxe.root.Array<object> CreateBuy(string _typeId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re183 = default(global::haxe.root.Array<object>);
				 // Level for the server record. The extended record reads the same storage key
				 // again inline further down.
				 int  __temp_level182 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// The standard server-side layout: st1 server_logic, st2 changes, st3 null, format
				// 0.
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "buy"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level182, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "type_id", 2027188096, ((object) (_typeId) ));
				// Category lookup path in the definitions tree: map_items, then the type id, then
				// category.
				string f = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", _typeId, "category"})));
				// The extended record leaves st1 null, so getParam will work out its action text
				// from the resource type and amount at the time of use.
				object @object2 = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), "buy_object", f, new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), _typeId}, new int[]{1919096196, 2106494775}, new double[]{((global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0)), 1});
				// The server record comes first and the extended record second, as in most pairs
				// here. CreateForReceivedGift is the exception and puts the extended record first.
				__temp_re183 = new global::haxe.root.Array<object>(new object[]{@object, @object2});
				return __temp_re183;
			}
		}
		
		
		/// <summary>
		/// Returns the hatch pair for a dragon type. The server record is named hatch and stores
		/// the dragon type in data.type_id. The extended record uses the dragon type as its name,
		/// and its st2 depends on the hatching location, as described at the check below.
		/// </summary>
		public static global::haxe.root.Array<object> CreateHatch(string _dragonType, string locationTypeId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re184 = default(global::haxe.root.Array<object>);
				string d = default(string);
				 int  __temp_level186 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// The location's map_item_type is read from the definitions under
				// map_items.<locationTypeId>. Only an exact match on nursery uses the location's
				// own type id for st2.
				if (global::haxe.lang.Runtime.eq(global::haxe.lang.Runtime.toString(global::haxe.root.CopyObject.copyObject<object>(global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", locationTypeId, "map_item_type"}))))), "nursery"))
				{
					// Example: a location whose definition says map_item_type nursery gives st2
					// equal to locationTypeId itself.
					d = locationTypeId;
				}
				else
				{
					// Any other location type falls back to the fixed text hatch_dragon.
					d = "hatch_dragon";
				}
				// The server record does not include the location; only the extended record
				// depends on it.
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "hatch"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level186, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "type_id", 2027188096, ((object) (_dragonType) ));
				object f = default(object);
				 int  __temp_level187 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// st3 stays null here; st2 is the only slot that changes with the location.
				f = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), d, default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), _dragonType}, new int[]{1919096196, 2106494775}, new double[]{__temp_level187, 1});
				__temp_re184 = new global::haxe.root.Array<object>(new object[]{@object, f});
				return __temp_re184;
			}
		}
		
		
		/// <summary>
		/// Pair for finishing construction. The server record is complete_build with data.type_id,
		/// and the extended record has st2 bild_building with the built type id as its name.
		/// CreateCompleteUpgrade writes the same extended record, so the two differ only in the
		/// server record's name.
		/// </summary>
		public static global::haxe.root.Array<object> CreateCompleteBuild(string _typeId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re185 = default(global::haxe.root.Array<object>);
				 int  __temp_level188 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "complete_build"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level188, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "type_id", 2027188096, ((object) (_typeId) ));
				// st2 is the literal bild_building. Readers that match on st2 must use this exact
				// text.
				object @object2 = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), "bild_building", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), _typeId}, new int[]{1919096196, 2106494775}, new double[]{((global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0)), 1});
				__temp_re185 = new global::haxe.root.Array<object>(new object[]{@object, @object2});
				return __temp_re185;
			}
		}
		
		
		/// <summary>
		/// Pair for starting an upgrade. Two definition lookups under map_items.&lt;typeId&gt; fill
		/// the extended record: category goes to st3 and upgrade_type becomes its name. The
		/// extended name is therefore the item's upgrade_type entry rather than typeId, while the
		/// server record keeps typeId in data.type_id.
		/// </summary>
		public static global::haxe.root.Array<object> createUpgrade(string typeId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re186 = default(global::haxe.root.Array<object>);
				 int  __temp_level189 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "upgrade"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level189, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "type_id", 2027188096, ((object) (typeId) ));
				// Category lookup, the same path CreateBuy uses.
				string d = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", typeId, "category"})));
				object f = default(object);
				 int  __temp_level190 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// The name comes from a second lookup on the upgrade_type entry, converted to a
				// string by Runtime.toString.
				f = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), "upgrade", d, new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", typeId, "upgrade_type"})))}, new int[]{1919096196, 2106494775}, new double[]{__temp_level190, 1});
				__temp_re186 = new global::haxe.root.Array<object>(new object[]{@object, f});
				return __temp_re186;
			}
		}
		
		
		/// <summary>
		/// Same layout as CreateCompleteBuild with complete_upgrade as the server name. Unlike
		/// createUpgrade, it makes no definition lookups.
		/// </summary>
		public static global::haxe.root.Array<object> CreateCompleteUpgrade(string _typeId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re187 = default(global::haxe.root.Array<object>);
				 int  __temp_level191 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "complete_upgrade"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level191, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "type_id", 2027188096, ((object) (_typeId) ));
				object @object2 = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), "bild_building", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), _typeId}, new int[]{1919096196, 2106494775}, new double[]{((global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0)), 1});
				__temp_re187 = new global::haxe.root.Array<object>(new object[]{@object, @object2});
				return __temp_re187;
			}
		}
		
		
		/// <summary>
		/// Planting pair. The server record stores both ids in data, under crop_type_id and
		/// farm_type_id. The extended record has st2 grow_food and a name that joins the two ids
		/// with an underscore.
		/// </summary>
		public static global::haxe.root.Array<object> CreatePlant(string _cropTypeId, string _farmTypeId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re188 = default(global::haxe.root.Array<object>);
				 int  __temp_level192 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "plant"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level192, 0});
				// Two data keys are set, one after the other, on the same data object.
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "crop_type_id", 747100817, ((object) (_cropTypeId) ));
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "farm_type_id", 722219191, ((object) (_farmTypeId) ));
				object f = default(object);
				 int  __temp_level193 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// The leading empty string only starts the concatenation. For example, crop wheat
				// on farm farm_1 gives the name wheat_farm_1.
				f = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), "grow_food", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("", _cropTypeId), "_"), _farmTypeId)}, new int[]{1919096196, 2106494775}, new double[]{__temp_level193, 1});
				__temp_re188 = new global::haxe.root.Array<object>(new object[]{@object, f});
				return __temp_re188;
			}
		}
		
		
		/// <summary>
		/// Harvest pair, built like CreatePlant. The differences are in the extended record: st2 is
		/// gether_food and its name is the crop id alone, without the farm id.
		/// </summary>
		public static global::haxe.root.Array<object> CreatePickCrop(string _cropTypeId, string _farmTypeId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re189 = default(global::haxe.root.Array<object>);
				 int  __temp_level194 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "pick_crop"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level194, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "crop_type_id", 747100817, ((object) (_cropTypeId) ));
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "farm_type_id", 722219191, ((object) (_farmTypeId) ));
				object f = default(object);
				 int  __temp_level195 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// The farm id reaches only the server record's data here.
				f = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), "gether_food", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), _cropTypeId}, new int[]{1919096196, 2106494775}, new double[]{__temp_level195, 1});
				__temp_re189 = new global::haxe.root.Array<object>(new object[]{@object, f});
				return __temp_re189;
			}
		}
		
		
		/// <summary>
		/// Feeding pair. The server record is feed with data.type_id, and the extended record has
		/// st2 feed_dragon with _typeId as its name.
		/// </summary>
		public static global::haxe.root.Array<object> CreateFeed(string _typeId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re190 = default(global::haxe.root.Array<object>);
				 int  __temp_level196 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "feed"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level196, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "type_id", 2027188096, ((object) (_typeId) ));
				object @object2 = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), "feed_dragon", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), _typeId}, new int[]{1919096196, 2106494775}, new double[]{((global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0)), 1});
				__temp_re190 = new global::haxe.root.Array<object>(new object[]{@object, @object2});
				return __temp_re190;
			}
		}
		
		
		/// <summary>
		/// Selling pair. The server record is named sell either way. The extended record's st2
		/// depends on the sold type's category in the definitions, as described at the check below.
		/// </summary>
		public static global::haxe.root.Array<object> CreateSell(string _typeId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re191 = default(global::haxe.root.Array<object>);
				 int  __temp_level197 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "sell"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level197, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "type_id", 2027188096, ((object) (_typeId) ));
				 // The test is an exact text match on the category under
				 // map_items.<_typeId>.category.
				 bool  __temp_isEgg188 = global::haxe.lang.Runtime.eq(global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", _typeId, "category"}))), "eggs");
				 int  __temp_level198 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object data = default(object);
				// A category of eggs gives sell_dragon; any other category gives sell_object.
				// _typeId appears both as data.type_id and as the extended name.
				data = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), ((__temp_isEgg188) ? ("sell_dragon") : ("sell_object")), default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), _typeId}, new int[]{1919096196, 2106494775}, new double[]{__temp_level198, 1});
				__temp_re191 = new global::haxe.root.Array<object>(new object[]{@object, data});
				return __temp_re191;
			}
		}
		
		
		/// <summary>
		/// Helping pair. The server record is help with data.type_id. The extended record has null
		/// st values and the fixed name friend_habitat, so _typeId reaches only the server record.
		/// </summary>
		public static global::haxe.root.Array<object> CreateHelp(string _typeId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re192 = default(global::haxe.root.Array<object>);
				 int  __temp_level199 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "help"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level199, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "type_id", 2027188096, ((object) (_typeId) ));
				object data = default(object);
				 int  __temp_level200 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// All three st slots are null on this extended record, so getParam will always
				// derive its action text from the resource type.
				data = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), default(object), default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "friend_habitat"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level200, 1});
				__temp_re192 = new global::haxe.root.Array<object>(new object[]{@object, data});
				return __temp_re192;
			}
		}
		
		
		/// <summary>
		/// Selling essences. The server record stores typeId in data.type_id and the essence type
		/// in data.extra. The extended record has st2 sell_essences and a name built from the
		/// essence type.
		/// </summary>
		public static global::haxe.root.Array<object> createSellEssences(string typeId, string essenceType)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re193 = default(global::haxe.root.Array<object>);
				 int  __temp_level201 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "sell_essences"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level201, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "type_id", 2027188096, ((object) (typeId) ));
				// The essence type sits in data.extra, the same key createEssenceReason uses for
				// format 0 records.
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "extra", 1998756496, ((object) (essenceType) ));
				object data = default(object);
				 int  __temp_level202 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// The name is essence_ followed by the essence type, so fire gives essence_fire.
				data = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), "sell_essences", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), global::haxe.lang.Runtime.concat("essence_", essenceType)}, new int[]{1919096196, 2106494775}, new double[]{__temp_level202, 1});
				__temp_re193 = new global::haxe.root.Array<object>(new object[]{@object, data});
				return __temp_re193;
			}
		}
		
		
		/// <summary>
		/// The server record is rerandom_reward with data.type_id. The extended record has null st
		/// values and the fixed name flying_island_random_reward, the same text
		/// RERANDOM_REWARD_PARAM holds.
		/// </summary>
		public static global::haxe.root.Array<object> CreateRerandomReward(string _typeId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re194 = default(global::haxe.root.Array<object>);
				 int  __temp_level203 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "rerandom_reward"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level203, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "type_id", 2027188096, ((object) (_typeId) ));
				object data = default(object);
				 int  __temp_level204 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// The type id is not repeated in the extended record.
				data = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), default(object), default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "flying_island_random_reward"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level204, 1});
				__temp_re194 = new global::haxe.root.Array<object>(new object[]{@object, data});
				return __temp_re194;
			}
		}
		
		
		/// <summary>
		/// Same pattern as CreateRerandomReward. The server name is collect_dragon_quest_reward and
		/// the fixed extended name is flying_island.
		/// </summary>
		public static global::haxe.root.Array<object> CreateCollectDragonQuestReward(string _typeId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re195 = default(global::haxe.root.Array<object>);
				 int  __temp_level205 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "collect_dragon_quest_reward"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level205, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "type_id", 2027188096, ((object) (_typeId) ));
				object data = default(object);
				 int  __temp_level206 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				data = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), default(object), default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "flying_island"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level206, 1});
				__temp_re195 = new global::haxe.root.Array<object>(new object[]{@object, data});
				return __temp_re195;
			}
		}
		
		
		/// <summary>
		/// Collecting essences from a dragon. The server record is collect_essences with the dragon
		/// type id in data.type_id. The extended record has st2 spray_dragon with the same dragon
		/// type id as its name.
		/// </summary>
		public static global::haxe.root.Array<object> createCollectEssences(string _dragonTypeId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re196 = default(global::haxe.root.Array<object>);
				 int  __temp_level207 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "collect_essences"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level207, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "type_id", 2027188096, ((object) (_dragonTypeId) ));
				object data = default(object);
				 int  __temp_level208 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// The parameter name says dragon type id, and it is written under the generic
				// type_id key in data.
				data = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), "spray_dragon", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), _dragonTypeId}, new int[]{1919096196, 2106494775}, new double[]{__temp_level208, 1});
				__temp_re196 = new global::haxe.root.Array<object>(new object[]{@object, data});
				return __temp_re196;
			}
		}
		
		
		/// <summary>
		/// Gift pair with no ids. The server record is named gift, and the extended record is named
		/// friend_gift with null st values.
		/// </summary>
		public static global::haxe.root.Array<object> CreateGift()
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re197 = default(global::haxe.root.Array<object>);
				 int  __temp_level209 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				 // Both levels come from the same storage key and are read one after the other,
				 // before either record is built.
				 int  __temp_level210 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object abstractReceiveEssence = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "gift"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level209, 0});
				object abstractReceiveResource = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), default(object), default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "friend_gift"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level210, 1});
				__temp_re197 = new global::haxe.root.Array<object>(new object[]{abstractReceiveEssence, abstractReceiveResource});
				return __temp_re197;
			}
		}
		
		
		/// <summary>
		/// Guild request that grants energy. Returns a single extended record with st1
		/// receive_energy, st2 guild and name guild_request. There is no server record, so the list
		/// has one item.
		/// </summary>
		public static global::haxe.root.Array<object> GuildHelp_ReceiveEnergy()
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re198 = default(global::haxe.root.Array<object>);
				 int  __temp_level211 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// st1 is set explicitly, so getParam returns it directly instead of calling
				// parseType.
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"receive_energy", "guild", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "guild_request"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level211, 1});
				__temp_re198 = new global::haxe.root.Array<object>(new object[]{@object});
				return __temp_re198;
			}
		}
		
		
		/// <summary>
		/// Same as GuildHelp_ReceiveEnergy, with st1 receive_gold.
		/// </summary>
		public static global::haxe.root.Array<object> GuildHelp_ReceiveGold()
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re199 = default(global::haxe.root.Array<object>);
				 int  __temp_level212 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"receive_gold", "guild", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "guild_request"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level212, 1});
				__temp_re199 = new global::haxe.root.Array<object>(new object[]{@object});
				return __temp_re199;
			}
		}
		
		
		/// <summary>
		/// Same as GuildHelp_ReceiveEnergy, with st1 receive_food.
		/// </summary>
		public static global::haxe.root.Array<object> GuildHelp_ReceiveFood()
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re200 = default(global::haxe.root.Array<object>);
				 int  __temp_level213 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"receive_food", "guild", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "guild_request"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level213, 1});
				__temp_re200 = new global::haxe.root.Array<object>(new object[]{@object});
				return __temp_re200;
			}
		}
		
		
		/// <summary>
		/// st1 is receive_essence_ followed by the essence type, the same text parseType produces
		/// for a positive essences change.
		/// </summary>
		public static global::haxe.root.Array<object> GuildHelp_ReceiveEssence(string essenceType)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re201 = default(global::haxe.root.Array<object>);
				 int  __temp_level214 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// For example, essence type water gives st1 receive_essence_water.
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{global::haxe.lang.Runtime.concat("receive_essence_", essenceType), "guild", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "guild_request"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level214, 1});
				__temp_re201 = new global::haxe.root.Array<object>(new object[]{@object});
				return __temp_re201;
			}
		}
		
		
		/// <summary>
		/// The gift side of the guild helpers: a single extended record with st1 spend_gold, st2
		/// guild and name guild_gift.
		/// </summary>
		public static global::haxe.root.Array<object> GuildHelp_SpendGold()
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re202 = default(global::haxe.root.Array<object>);
				 int  __temp_level215 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"spend_gold", "guild", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "guild_gift"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level215, 1});
				__temp_re202 = new global::haxe.root.Array<object>(new object[]{@object});
				return __temp_re202;
			}
		}
		
		
		/// <summary>
		/// Same as GuildHelp_SpendGold, with st1 spend_food.
		/// </summary>
		public static global::haxe.root.Array<object> GuildHelp_SpendFood()
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re203 = default(global::haxe.root.Array<object>);
				 int  __temp_level216 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"spend_food", "guild", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "guild_gift"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level216, 1});
				__temp_re203 = new global::haxe.root.Array<object>(new object[]{@object});
				return __temp_re203;
			}
		}
		
		
		/// <summary>
		/// st1 is spend_essence_ followed by the essence type, matching parseType for a zero or
		/// negative essences change.
		/// </summary>
		public static global::haxe.root.Array<object> GuildHelp_SpendEssence(string essenceType)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re204 = default(global::haxe.root.Array<object>);
				 int  __temp_level217 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// The name guild_gift is shared with the other guild spend helpers; only st1
				// varies.
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{global::haxe.lang.Runtime.concat("spend_essence_", essenceType), "guild", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "guild_gift"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level217, 1});
				__temp_re204 = new global::haxe.root.Array<object>(new object[]{@object});
				return __temp_re204;
			}
		}
		
		
		/// <summary>
		/// Records a crystal spend in the guild_help group, with st3 cooldown and name help.
		/// </summary>
		public static global::haxe.root.Array<object> GuildHelp_ReleaseHelpCooldown()
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re205 = default(global::haxe.root.Array<object>);
				 int  __temp_level218 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"spend_crystals", "guild_help", "cooldown", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "help"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level218, 1});
				__temp_re205 = new global::haxe.root.Array<object>(new object[]{@object});
				return __temp_re205;
			}
		}
		
		
		/// <summary>
		/// Same slots as GuildHelp_ReleaseHelpCooldown, except that the given resource id replaces
		/// help as the name.
		/// </summary>
		public static global::haxe.root.Array<object> GuildHelp_ReleaseResourceCooldown(string resourceId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re206 = default(global::haxe.root.Array<object>);
				 int  __temp_level219 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"spend_crystals", "guild_help", "cooldown", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), resourceId}, new int[]{1919096196, 2106494775}, new double[]{__temp_level219, 1});
				__temp_re206 = new global::haxe.root.Array<object>(new object[]{@object});
				return __temp_re206;
			}
		}
		
		
		/// <summary>
		/// Same st1 and st2 as the cooldown helpers, but st3 is ask and the name is the resource
		/// id.
		/// </summary>
		public static global::haxe.root.Array<object> GuildHelp_RequestEssence(string resourceId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re207 = default(global::haxe.root.Array<object>);
				 int  __temp_level220 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"spend_crystals", "guild_help", "ask", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), resourceId}, new int[]{1919096196, 2106494775}, new double[]{__temp_level220, 1});
				__temp_re207 = new global::haxe.root.Array<object>(new object[]{@object});
				return __temp_re207;
			}
		}
		
		
		/// <summary>
		/// A single extended record: st1 spend_gold, st2 guild and name guild_create. It carries no
		/// ids.
		/// </summary>
		public static global::haxe.root.Array<object> CreateGuild()
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re208 = default(global::haxe.root.Array<object>);
				 int  __temp_level221 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"spend_gold", "guild", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "guild_create"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level221, 1});
				__temp_re208 = new global::haxe.root.Array<object>(new object[]{@object});
				return __temp_re208;
			}
		}
		
		
		/// <summary>
		/// Records for a gift the player received. A paid crystal gift returns an empty list.
		/// Otherwise the list holds the extended record first, with st1 from parseType, st2 gifts
		/// and name gift_free or gift_paid. The server record follows, named gift, with st3 real or
		/// essences.
		/// </summary>
		public static global::haxe.root.Array<object> CreateForReceivedGift(bool isFree, string typeId, string userId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re209 = default(global::haxe.root.Array<object>);
				// convertResourceType maps real_balance to real and any other type id to essences.
				string resourceType = global::mimevel.modules._Reason.Reason_Impl_.convertResourceType(typeId);
				 // Passing 1 forces the receive branch of parseType. For example, real gives
				 // receive_crystals, and type id fire gives receive_essence_fire.
				 string  __temp_st374 = global::mimevel.modules._Reason.Reason_Impl_.parseType(resourceType, 1, typeId);
				// Only paid crystal gifts stop here. Free crystal gifts and all essence gifts
				// continue.
				if (( ((  ! (isFree) )) && ( global::haxe.lang.Runtime.eq(__temp_st374, "receive_crystals") ) ))
				{
					__temp_re209 = new global::haxe.root.Array<object>(new object[]{});
					return __temp_re209;
				}
				 int  __temp_level222 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// The extended record's name records whether the gift was free or paid.
				object format1 = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{__temp_st374, "gifts", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), ((isFree) ? ("gift_free") : ("gift_paid"))}, new int[]{1919096196, 2106494775}, new double[]{__temp_level222, 1});
				 int  __temp_level223 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// The server record uses the layout of most factories, except that st3 holds the
				// converted resource type.
				object format2 = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", resourceType, new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "gift"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level223, 0});
				// Essence gifts carry the essence on both records: as essenceType on the extended
				// one and as data.extra on the server one. real_balance gifts get neither.
				if (( ! (global::haxe.lang.Runtime.eq(typeId, "real_balance")) ))
				{
					global::haxe.lang.Runtime.setField(format1, "essenceType", 1601556714, ((object) (typeId) ));
					global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(format2, "data", 1113806378, true), "extra", 1998756496, ((object) (typeId) ));
				}
				// data.pay is the inverse of isFree, so a free gift records pay false.
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(format2, "data", 1113806378, true), "pay", 5591400, ((object) ( ! (isFree) ) ));
				// The user id goes only into the server record's data.
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(format2, "data", 1113806378, true), "user_id", 1869947023, ((object) (userId) ));
				// The extended record comes first here, the reverse of most pairs in this class.
				__temp_re209 = new global::haxe.root.Array<object>(new object[]{format1, format2});
				return __temp_re209;
			}
		}
		
		
		/// <summary>
		/// Records for resources spent on gifts. real_balance is renamed crystal, and a crystal
		/// spend returns an empty list. For any other type, the list holds a server record named
		/// buy_gift_ess followed by an extended spend record, as described below.
		/// </summary>
		public static global::haxe.root.Array<object> CreateForSpentForGifts(string typeId, string userId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re210 = default(global::haxe.root.Array<object>);
				global::haxe.root.Array<object> result = new global::haxe.root.Array<object>();
				 string  __temp_ternaryIfResult316 = default( string );
				// The rename means a real_balance spend is treated exactly like a typeId of
				// crystal from here on.
				if (( global::haxe.lang.Runtime.eq(typeId, "real_balance") ))
				{
					__temp_ternaryIfResult316 = "crystal";
				}
				else
				{
					__temp_ternaryIfResult316 = typeId;
				}
				string resourceType = __temp_ternaryIfResult316;
				 bool  __temp_e131 = false;
				bool resourceIsCrystal = __temp_e131;
				 bool  __temp_e132 = global::haxe.lang.Runtime.eq(resourceType, "crystal");
				resourceIsCrystal = __temp_e132;
				// The test runs after the rename, so both real_balance and a literal crystal
				// typeId end here with an empty list.
				if (resourceIsCrystal)
				{
					__temp_re210 = new global::haxe.root.Array<object>(new object[]{});
					return __temp_re210;
				}
				 int  __temp_level224 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// The spend record has st1 spend_crystals, st2 gifts and the type as its name.
				object spend = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"spend_crystals", "gifts", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), resourceType}, new int[]{1919096196, 2106494775}, new double[]{__temp_level224, 1});
				// Essence spends also get a provider record, and the essence type is set on the
				// spend record.
				if (( ! (global::haxe.lang.Runtime.eq(typeId, "real_balance")) ))
				{
					global::haxe.lang.Runtime.setField(spend, "essenceType", 1601556714, ((object) (typeId) ));
					 int  __temp_level225 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
					// The provider record has st3 real, the same text convertResourceType gives
					// for real_balance, and its data carries extra and pay.
					object providerFormat = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", "real", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "buy_gift_ess"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level225, 0});
					global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(providerFormat, "data", 1113806378, true), "extra", 1998756496, ((object) (typeId) ));
					global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(providerFormat, "data", 1113806378, true), "pay", 5591400, ((object) (true) ));
					// The provider record is pushed before the spend record, so the spend record
					// is always last.
					result.push(providerFormat);
				}
				// The user id is written to the spend record only, just before it is appended.
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(spend, "data", 1113806378, true), "user_id", 1869947023, ((object) (userId) ));
				result.push(spend);
				__temp_re210 = result;
				return __temp_re210;
			}
		}
		
		
		/// <summary>
		/// Builds one extended record for a sent gift. The resource text is the type, with
		/// real_balance renamed crystal, followed by _free or _paid. Only crystal_paid returns an
		/// empty list. st1 is send_gift, data.user_id is the given id, and essenceType is the raw
		/// typeId unless it is real_balance.
		/// </summary>
		public static global::haxe.root.Array<object> CreateForSentGift(bool isFree, string typeId, bool forWish, string userId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re211 = default(global::haxe.root.Array<object>);
				 string  __temp_ternaryIfResult317 = default( string );
				if (( global::haxe.lang.Runtime.eq(typeId, "real_balance") ))
				{
					__temp_ternaryIfResult317 = "crystal";
				}
				else
				{
					__temp_ternaryIfResult317 = typeId;
				}
				string resourceType = __temp_ternaryIfResult317;
				// For example, real_balance sent free gives crystal_free, and fire sent paid gives
				// fire_paid.
				resourceType = global::haxe.lang.Runtime.concat(resourceType, ((isFree) ? ("_free") : ("_paid")));
				// The check compares the whole suffixed text, so a free crystal gift still
				// produces a record.
				if (global::haxe.lang.Runtime.eq(resourceType, "crystal_paid"))
				{
					__temp_re211 = new global::haxe.root.Array<object>(new object[]{});
					return __temp_re211;
				}
				 int  __temp_level226 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// st2 is req when the gift answers a wish and unreq otherwise.
				object format = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"send_gift", ((forWish) ? ("req") : ("unreq")), default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), resourceType}, new int[]{1919096196, 2106494775}, new double[]{__temp_level226, 1});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(format, "data", 1113806378, true), "user_id", 1869947023, ((object) (userId) ));
				// essenceType stores the original typeId, without the free or paid suffix.
				if (( ! (global::haxe.lang.Runtime.eq(typeId, "real_balance")) ))
				{
					global::haxe.lang.Runtime.setField(format, "essenceType", 1601556714, ((object) (typeId) ));
				}
				__temp_re211 = new global::haxe.root.Array<object>(new object[]{format});
				return __temp_re211;
			}
		}
		
		
		/// <summary>
		/// Builds one extended record for a gift request: st1 gift_request, st2 send or receive
		/// depending on the flag, and the type id as name with real_balance renamed crystal, plus
		/// data.user_id. Unlike the other gift helpers, it never returns an empty list and sets no
		/// essenceType.
		/// </summary>
		public static global::haxe.root.Array<object> CreateForGiftRequest(string typeId, bool send, string userId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re212 = default(global::haxe.root.Array<object>);
				 int  __temp_level227 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// The renaming is done inline here; the other gift helpers use a separate variable
				// for it.
				object format2 = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"gift_request", ((send) ? ("send") : ("receive")), default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), ((global::haxe.lang.Runtime.eq(typeId, "real_balance")) ? ("crystal") : (typeId))}, new int[]{1919096196, 2106494775}, new double[]{__temp_level227, 1});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(format2, "data", 1113806378, true), "user_id", 1869947023, ((object) (userId) ));
				__temp_re212 = new global::haxe.root.Array<object>(new object[]{format2});
				return __temp_re212;
			}
		}
		
		
		/// <summary>
		/// A single server record named sharing, with no data keys.
		/// </summary>
		public static global::haxe.root.Array<object> CreateSharing()
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re213 = default(global::haxe.root.Array<object>);
				 int  __temp_level228 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "sharing"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level228, 0});
				__temp_re213 = new global::haxe.root.Array<object>(new object[]{@object});
				return __temp_re213;
			}
		}
		
		
		/// <summary>
		/// A single server record named ad_reward, with empty data. Compare CreateUnityAdReason,
		/// which uses ad_watch and adds an extended record.
		/// </summary>
		public static global::haxe.root.Array<object> CreateAdReward()
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re217 = default(global::haxe.root.Array<object>);
				object reason = default(object);
				 int  __temp_level229 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				reason = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "ad_reward"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level229, 0});
				__temp_re217 = new global::haxe.root.Array<object>(new object[]{reason});
				return __temp_re217;
			}
		}
		
		
		/// <summary>
		/// A single server record named offer_reward, with empty data.
		/// </summary>
		public static global::haxe.root.Array<object> CreateOfferReward()
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re226 = default(global::haxe.root.Array<object>);
				object reason = default(object);
				 int  __temp_level230 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				reason = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "offer_reward"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level230, 0});
				__temp_re226 = new global::haxe.root.Array<object>(new object[]{reason});
				return __temp_re226;
			}
		}
		
		
		/// <summary>
		/// Payment pair. The server record is payment, with data.type_id and data.has_iap_pack
		/// taken from hasPack. The extended record has st2 donat with typeId as its name.
		/// </summary>
		public static global::haxe.root.Array<object> createPayment(string typeId, bool hasPack)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re260 = default(global::haxe.root.Array<object>);
				global::haxe.root.Array<object> result = default(global::haxe.root.Array<object>);
				 int  __temp_level231 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object format = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "payment"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level231, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(format, "data", 1113806378, true), "type_id", 2027188096, ((object) (typeId) ));
				// hasPack is stored as a boolean under has_iap_pack.
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(format, "data", 1113806378, true), "has_iap_pack", 801318629, ((object) (hasPack) ));
				 int  __temp_level232 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// The extended record leaves st1 and st3 null.
				object export = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), "donat", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), typeId}, new int[]{1919096196, 2106494775}, new double[]{__temp_level232, 1});
				result = new global::haxe.root.Array<object>(new object[]{format, export});
				__temp_re260 = result;
				return __temp_re260;
			}
		}
		
		
		/// <summary>
		/// The server record collect_quest_reward stores the quest id under data.quest_id. The
		/// extended record has st2 quest with the quest id as its name.
		/// </summary>
		public static global::haxe.root.Array<object> CreateCollectQuestReward(string _questId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re261 = default(global::haxe.root.Array<object>);
				 int  __temp_level233 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "collect_quest_reward"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level233, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "quest_id", 648609624, ((object) (_questId) ));
				object data = default(object);
				 int  __temp_level234 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				data = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), "quest", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), _questId}, new int[]{1919096196, 2106494775}, new double[]{__temp_level234, 1});
				__temp_re261 = new global::haxe.root.Array<object>(new object[]{@object, data});
				return __temp_re261;
			}
		}
		
		
		/// <summary>
		/// Same as CreateCollectQuestReward, with server name collect_achievement_reward and st2
		/// achievement. The parameter is still stored under the quest_id key.
		/// </summary>
		public static global::haxe.root.Array<object> CreateCollectAchievementReward(string _questId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re262 = default(global::haxe.root.Array<object>);
				 int  __temp_level235 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "collect_achievement_reward"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level235, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "quest_id", 648609624, ((object) (_questId) ));
				object data = default(object);
				 int  __temp_level236 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				data = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), "achievement", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), _questId}, new int[]{1919096196, 2106494775}, new double[]{__temp_level236, 1});
				__temp_re262 = new global::haxe.root.Array<object>(new object[]{@object, data});
				return __temp_re262;
			}
		}
		
		
		/// <summary>
		/// Both records use reset_perks: as the server record's name and as the extended record's
		/// st2. The type id goes into data.type_id and the extended name.
		/// </summary>
		public static global::haxe.root.Array<object> createResetPerks(string _typeId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re263 = default(global::haxe.root.Array<object>);
				 int  __temp_level237 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "reset_perks"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level237, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "type_id", 2027188096, ((object) (_typeId) ));
				object data = default(object);
				 int  __temp_level238 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				data = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), "reset_perks", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), _typeId}, new int[]{1919096196, 2106494775}, new double[]{__temp_level238, 1});
				__temp_re263 = new global::haxe.root.Array<object>(new object[]{@object, data});
				return __temp_re263;
			}
		}
		
		
		/// <summary>
		/// Buying a quest stage. The server record stores both quest_id and condition_id in data.
		/// The extended record has st2 skip_quest_stage, the quest id in st3 and the condition id
		/// as its name.
		/// </summary>
		public static global::haxe.root.Array<object> CreateBuyQuestState(string _questId, string _conditionId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re264 = default(global::haxe.root.Array<object>);
				 int  __temp_level239 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "buy_quest_state"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level239, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "quest_id", 648609624, ((object) (_questId) ));
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "condition_id", 1327512383, ((object) (_conditionId) ));
				object data = default(object);
				 int  __temp_level240 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// The quest id is placed in st3, so getSt3 returns it for this format 1 record.
				data = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), "skip_quest_stage", _questId, new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), _conditionId}, new int[]{1919096196, 2106494775}, new double[]{__temp_level240, 1});
				__temp_re264 = new global::haxe.root.Array<object>(new object[]{@object, data});
				return __temp_re264;
			}
		}
		
		
		/// <summary>
		/// Decides whether a map item counts as a ruin. It looks up map_items.&lt;id&gt; in the
		/// definitions and returns false when nothing is found there; otherwise the result is true
		/// exactly when the entry has a build_result field. CreateBuyObstacleDragon,
		/// CreateCleanObstacle and CreateCompleteCleanObstacle all branch on this result.
		/// </summary>
		public static bool ObstacleIsRuin(string id)
		{
			unchecked
			{
				bool __temp_re265 = default(bool);
				// The definitions entry goes through CopyObject.copyObject before it is checked.
				object obstacleObj = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", id})));
				// An id with no definitions entry gets false instead of a field check on null.
				if (( obstacleObj == default(object) ))
				{
					__temp_re265 = false;
					return __temp_re265;
				}
				// Only the presence of build_result counts; its value is never read.
				return global::haxe.root.Reflect.hasField(obstacleObj, "build_result");
			}
		}
		
		
		/// <summary>
		/// Hiring a dragon to clear a map item. The server record buy_obstacle_dragon holds
		/// data.type_id. The extended record's name is the substitution_view of the dragon at
		/// _slotIndex in the item's clean_dragons.dragons list, and its st2 and st3 depend on the
		/// item type, as described in the branches below.
		/// </summary>
		public static global::haxe.root.Array<object> CreateBuyObstacleDragon(string _typeId, int _slotIndex)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re266 = default(global::haxe.root.Array<object>);
				 int  __temp_level241 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "buy_obstacle_dragon"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level241, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "type_id", 2027188096, ((object) (_typeId) ));
				object hireReason = default(object);
				// The list is read from map_items.<_typeId>.clean_dragons.dragons and passed
				// through CopyObject.copyObject. _slotIndex must be a valid index into it, because
				// both branches read dragons[_slotIndex].
				global::haxe.root.Array<object> dragons = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.CopyObject.copyObject<object>(((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", _typeId, "clean_dragons", "dragons"})))))))))))));
				// Items whose map_item_type is exactly dragon_quest take the task branch; all
				// other items take the obstacle branch.
				if (global::haxe.lang.Runtime.eq(global::haxe.lang.Runtime.toString(global::haxe.root.CopyObject.copyObject<object>(global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", _typeId, "map_item_type"}))))), "dragon_quest"))
				{
					object taskReason = default(object);
					 int  __temp_level242 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
					// The task record has st2 hire_dragon_task and leaves st3 null.
					taskReason = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), "hire_dragon_task", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragons[_slotIndex], "substitution_view", 1103942695, true))}, new int[]{1919096196, 2106494775}, new double[]{__temp_level242, 1});
					hireReason = taskReason;
				}
				else
				{
					object obstacleReason = default(object);
					 int  __temp_level243 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
					// The obstacle record has st2 hire_dragon_build for ruins and
					// hire_dragon_obstacle otherwise, and stores the item type id in st3.
					obstacleReason = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), ((global::mimevel.modules._Reason.Reason_Impl_.ObstacleIsRuin(_typeId)) ? ("hire_dragon_build") : ("hire_dragon_obstacle")), _typeId, new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragons[_slotIndex], "substitution_view", 1103942695, true))}, new int[]{1919096196, 2106494775}, new double[]{__temp_level243, 1});
					hireReason = obstacleReason;
				}
				// The server record comes first; hireReason holds whichever extended record was
				// built.
				__temp_re266 = new global::haxe.root.Array<object>(new object[]{@object, ((object) (hireReason) )});
				return __temp_re266;
			}
		}
		
		
		/// <summary>
		/// Starting to clear an obstacle. If ObstacleIsRuin reports a build_result, both the server
		/// record's name and the extended record's st2 become buildings; otherwise both are
		/// clean_obstacle. The item type id goes into data.type_id and the extended name.
		/// </summary>
		public static global::haxe.root.Array<object> CreateCleanObstacle(string _typeId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re267 = default(global::haxe.root.Array<object>);
				 // The ruin check runs once and its result feeds both records, so the two always
				 // agree.
				 bool  __temp_isRuin196 = global::mimevel.modules._Reason.Reason_Impl_.ObstacleIsRuin(_typeId);
				 int  __temp_level245 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// Here the server name itself switches, unlike in CreateCompleteCleanObstacle.
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), ((__temp_isRuin196) ? ("buildings") : ("clean_obstacle"))}, new int[]{1919096196, 2106494775}, new double[]{__temp_level245, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "type_id", 2027188096, ((object) (_typeId) ));
				object data = default(object);
				 int  __temp_level246 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				data = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), ((__temp_isRuin196) ? ("buildings") : ("clean_obstacle")), default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), _typeId}, new int[]{1919096196, 2106494775}, new double[]{__temp_level246, 1});
				__temp_re267 = new global::haxe.root.Array<object>(new object[]{@object, ((object) (data) )});
				return __temp_re267;
			}
		}
		
		
		/// <summary>
		/// Completion of clearing an obstacle. The server name stays complete_clean_obstacle even
		/// for ruins; only the extended record's st2 switches between buildings and clean_obstacle.
		/// </summary>
		public static global::haxe.root.Array<object> CreateCompleteCleanObstacle(string _typeId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re268 = default(global::haxe.root.Array<object>);
				 bool  __temp_isRuin197 = global::mimevel.modules._Reason.Reason_Impl_.ObstacleIsRuin(_typeId);
				 int  __temp_level247 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// The server name is fixed, even though the ruin check above has already run.
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "complete_clean_obstacle"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level247, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "type_id", 2027188096, ((object) (_typeId) ));
				object data = default(object);
				 int  __temp_level248 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// Same switch on the ruin check as in CreateCleanObstacle.
				data = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), ((__temp_isRuin197) ? ("buildings") : ("clean_obstacle")), default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), _typeId}, new int[]{1919096196, 2106494775}, new double[]{__temp_level248, 1});
				__temp_re268 = new global::haxe.root.Array<object>(new object[]{@object, ((object) (data) )});
				return __temp_re268;
			}
		}
		
		
		/// <summary>
		/// Completion of an obstacle cleared by a dragon. The server record is
		/// complete_clean_dragon_obstacle and the extended record has st2 obstacle_dragon. No ruin
		/// check is made.
		/// </summary>
		public static global::haxe.root.Array<object> CreateCompleteCleanDragonObstacle(string _typeId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re269 = default(global::haxe.root.Array<object>);
				 int  __temp_level249 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "complete_clean_dragon_obstacle"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level249, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "type_id", 2027188096, ((object) (_typeId) ));
				object data = default(object);
				 int  __temp_level250 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				data = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), "obstacle_dragon", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), _typeId}, new int[]{1919096196, 2106494775}, new double[]{__temp_level250, 1});
				__temp_re269 = new global::haxe.root.Array<object>(new object[]{@object, data});
				return __temp_re269;
			}
		}
		
		
		/// <summary>
		/// Collecting income. The server record is collect_cash with the type id, and the extended
		/// record has st2 gain_from_hab with the type id as its name.
		/// </summary>
		public static global::haxe.root.Array<object> CreateCollectCash(string _typeId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re270 = default(global::haxe.root.Array<object>);
				 int  __temp_level251 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "collect_cash"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level251, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "type_id", 2027188096, ((object) (_typeId) ));
				object data = default(object);
				 int  __temp_level252 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				data = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), "gain_from_hab", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), _typeId}, new int[]{1919096196, 2106494775}, new double[]{__temp_level252, 1});
				__temp_re270 = new global::haxe.root.Array<object>(new object[]{@object, data});
				return __temp_re270;
			}
		}
		
		
		/// <summary>
		/// Speeding an item to its next state. The server record buy_next_state holds data.type_id,
		/// and data.object_id only when objectId is not null. createBuyNextStateExtendedFormat
		/// supplies the extended record.
		/// </summary>
		public static global::haxe.root.Array<object> createBuyNextState(int itemId, string typeId, string objectId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re271 = default(global::haxe.root.Array<object>);
				global::haxe.root.Array<object> result = default(global::haxe.root.Array<object>);
				 int  __temp_level253 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "buy_next_state"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level253, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "type_id", 2027188096, ((object) (typeId) ));
				// A null objectId leaves the key out entirely rather than storing null.
				if (( ! (global::haxe.lang.Runtime.eq(objectId, default(string))) ))
				{
					global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "object_id", 1133212827, ((object) (objectId) ));
				}
				// The extended builder receives a null objectId; its output depends only on itemId
				// and typeId.
				object speedUpReason = global::mimevel.modules._Reason.Reason_Impl_.createBuyNextStateExtendedFormat(itemId, typeId, default(string));
				// When no unit type is known for the item, the list holds just the server record.
				if (( speedUpReason == default(object) ))
				{
					__temp_re271 = new global::haxe.root.Array<object>(new object[]{@object});
					return __temp_re271;
				}
				// Otherwise the list holds the server record and then the extended record.
				result = new global::haxe.root.Array<object>(new object[]{@object, speedUpReason});
				__temp_re271 = result;
				return __temp_re271;
			}
		}
		
		
		/// <summary>
		/// Finds the type id of the item a dragon is placed in. It reads
		/// map.dragons.&lt;dragonId&gt; from storage, takes its location_id, then reads
		/// map.items.&lt;location_id&gt;.type_id and returns it as text.
		/// </summary>
		public static string GetNurseryTypeId(int dragonId)
		{
			unchecked
			{
				string __temp_re272 = default(string);
				global::haxe.root.globals.context.map.getItemType(dragonId);
				// The key is built from the decimal form of dragonId, for example map.dragons.12.
				object dragonProp = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.root.Std.@string(dragonId)), true);
				// location_id is read as a number and truncated to int before it is used in the
				// next key.
				int nurseryId = ((int) (global::haxe.lang.Runtime.getField_f(dragonProp, "location_id", 54727397, true)) );
				// The empty string between the id and .type_id adds nothing. For location 40, the
				// key is map.items.40.type_id.
				string nurseryTypeIdPropLabel = global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.root.Std.@string(nurseryId)), ""), ".type_id");
				object obj = global::haxe.root.globals.context.storage.getProperty(nurseryTypeIdPropLabel, true);
				__temp_re272 = global::haxe.lang.Runtime.toString(obj);
				return __temp_re272;
			}
		}
		
		
		/// <summary>
		/// Builds the extended speed-up record for itemId, chosen by the unit type that
		/// SpeedUpType.getType returns. A null unit type gives null, which createBuyNextState
		/// treats as having no extended record. Every record built here has st2 speed_up; the cases
		/// differ only in st3 and name.
		/// </summary>
		public static object createBuyNextStateExtendedFormat(int itemId, string typeId, string objectId)
		{
			unchecked
			{
				object __temp_re273 = default(object);
				// The unit type is the only thing that selects the case; typeId only fills the
				// name slot.
				string unitType = mimevel.modules._Reason.SpeedUpType.getType(itemId);
				// Returning early keeps the switch below from seeing a null value.
				if (global::haxe.lang.Runtime.eq(unitType, default(string)))
				{
					__temp_re273 = default(object);
					return __temp_re273;
				}
				switch (unitType)
				{
					// flying_island: st3 is empty and the name is the unit type itself, not
					// typeId.
					case "flying_island":
					{
						object flyingIslandReason = default(object);
						 int  __temp_level254 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
						flyingIslandReason = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), "speed_up", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), unitType}, new int[]{1919096196, 2106494775}, new double[]{__temp_level254, 1});
						__temp_re273 = flyingIslandReason;
						return __temp_re273;
					}
					
					
					// hatch: st3 is the type id of the item holding the dragon, and the name is
					// typeId.
					case "hatch":
					{
						object hatchReason = default(object);
						// itemId is passed as a dragon id here, so it must have an entry under
						// map.dragons in storage.
						string nurseryTypeId = global::mimevel.modules._Reason.Reason_Impl_.GetNurseryTypeId(itemId);
						 int  __temp_level255 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
						hatchReason = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), "speed_up", nurseryTypeId, new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), typeId}, new int[]{1919096196, 2106494775}, new double[]{__temp_level255, 1});
						__temp_re273 = hatchReason;
						return __temp_re273;
					}
					
					
					// Any other unit type: st3 is the unit type and the name is typeId.
					default:
					{
						object speedUpReason = default(object);
						 int  __temp_level256 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
						speedUpReason = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), "speed_up", unitType, new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), typeId}, new int[]{1919096196, 2106494775}, new double[]{__temp_level256, 1});
						__temp_re273 = speedUpReason;
						return __temp_re273;
					}
					
					
				}
			}
		}
		
		
		/// <summary>
		/// A single server record named state, with the type id in data.type_id.
		/// </summary>
		public static global::haxe.root.Array<object> CreateState(string _typeId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re274 = default(global::haxe.root.Array<object>);
				 int  __temp_level257 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "state"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level257, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "type_id", 2027188096, ((object) (_typeId) ));
				__temp_re274 = new global::haxe.root.Array<object>(new object[]{@object});
				return __temp_re274;
			}
		}
		
		
		/// <summary>
		/// Pair with no ids: a server record named receive_daily_reward and an extended record
		/// named daily_reward with null st values.
		/// </summary>
		public static global::haxe.root.Array<object> CreateReceiveDailyReward()
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re275 = default(global::haxe.root.Array<object>);
				 int  __temp_level258 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				 int  __temp_level259 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object abstractReceiveEssence = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "receive_daily_reward"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level258, 0});
				object abstractReceiveResource = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), default(object), default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "daily_reward"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level259, 1});
				__temp_re275 = new global::haxe.root.Array<object>(new object[]{abstractReceiveEssence, abstractReceiveResource});
				return __temp_re275;
			}
		}
		
		
		/// <summary>
		/// League reward pair. The server record is named receive_league_reward and stores the
		/// count as a number in data.league_count. The extended record has st2 league and the same
		/// count as text in its name.
		/// </summary>
		public static global::haxe.root.Array<object> CreateLeagueComplete(int leagueCount)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re276 = default(global::haxe.root.Array<object>);
				 int  __temp_level260 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "receive_league_reward"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level260, 0});
				// Stored as a number, so readers of data get an int rather than text.
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "league_count", 573294847, ((object) (leagueCount) ));
				object data = default(object);
				 int  __temp_level261 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// Std.string turns the count into text, so a count of 3 gives the name 3.
				data = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), "league", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), global::haxe.root.Std.@string(leagueCount)}, new int[]{1919096196, 2106494775}, new double[]{__temp_level261, 1});
				__temp_re276 = new global::haxe.root.Array<object>(new object[]{@object, ((object) (data) )});
				return __temp_re276;
			}
		}
		
		
		/// <summary>
		/// The server record dlf_buy_super_skill stores super_skill_id and dragon_id in data. The
		/// extended record has st2 fight_use_ultimate_ability with the skill id as its name.
		/// dragonId is text here, whereas DLFUpgradeSpell takes it as an int.
		/// </summary>
		public static global::haxe.root.Array<object> DLFBuySuperSkill(string skillId, string dragonId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re310 = default(global::haxe.root.Array<object>);
				 int  __temp_level262 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "dlf_buy_super_skill"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level262, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "super_skill_id", 1587698573, ((object) (skillId) ));
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "dragon_id", 27282887, ((object) (dragonId) ));
				object data = default(object);
				 int  __temp_level263 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				data = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), "fight_use_ultimate_ability", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), skillId}, new int[]{1919096196, 2106494775}, new double[]{__temp_level263, 1});
				__temp_re310 = new global::haxe.root.Array<object>(new object[]{@object, data});
				return __temp_re310;
			}
		}
		
		
		/// <summary>
		/// Energy recovery pair. The server record is dlf_buy_energy_recover, and the extended
		/// record has st2 recover_energy and the fixed name real_balance. No ids are stored.
		/// </summary>
		public static global::haxe.root.Array<object> DLFSpendRealOnEnergyRecover()
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re311 = default(global::haxe.root.Array<object>);
				 int  __temp_level264 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				 int  __temp_level265 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object abstractProvidorReason = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "dlf_buy_energy_recover"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level264, 0});
				object abstractReceiverReason = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), "recover_energy", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "real_balance"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level265, 1});
				__temp_re311 = new global::haxe.root.Array<object>(new object[]{abstractProvidorReason, abstractReceiverReason});
				return __temp_re311;
			}
		}
		
		
		/// <summary>
		/// Both records are named buy_energy. The extended one has null st values and the server
		/// one has empty data.
		/// </summary>
		public static global::haxe.root.Array<object> DLFEnergyRecoverBought()
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re312 = default(global::haxe.root.Array<object>);
				 int  __temp_level266 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				 int  __temp_level267 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object abstractProvidorReason = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "buy_energy"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level266, 0});
				object abstractReceiverReason = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), default(object), default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "buy_energy"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level267, 1});
				__temp_re312 = new global::haxe.root.Array<object>(new object[]{abstractProvidorReason, abstractReceiverReason});
				return __temp_re312;
			}
		}
		
		
		/// <summary>
		/// Unlocking a fight slot. The server record dlf_unlock_dragon_slot has empty data and no
		/// category. The extended record has st2 fight_slot_unlock, the slot index as text in st3
		/// and typeId as its name, so typeId reaches only the extended record.
		/// </summary>
		public static global::haxe.root.Array<object> DLFUnlockDragonSlot(string typeId, int slotIndex)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re313 = default(global::haxe.root.Array<object>);
				 int  __temp_level268 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				 // Std.string turns the index into text, so slot 2 gives st3 equal to 2.
				 string  __temp_hx_local_44 = global::haxe.root.Std.@string(slotIndex);
				 int  __temp_level269 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "dlf_unlock_dragon_slot"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level268, 0});
				object data = default(object);
				// This extended record uses the level read second, while the server record uses
				// the one read first.
				data = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), "fight_slot_unlock", __temp_hx_local_44, new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), typeId}, new int[]{1919096196, 2106494775}, new double[]{__temp_level269, 1});
				__temp_re313 = new global::haxe.root.Array<object>(new object[]{@object, data});
				return __temp_re313;
			}
		}
		
		
		/// <summary>
		/// Spell upgrade pair. The server record dlf_upgrade_spell stores data.skill_id and the int
		/// dragon id under data.dragon_id. The extended record has st2 fight_ability with the skill
		/// id as its name.
		/// </summary>
		public static global::haxe.root.Array<object> DLFUpgradeSpell(string skillId, int dragonId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re314 = default(global::haxe.root.Array<object>);
				 int  __temp_level271 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object abstractProvidor = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "dlf_upgrade_spell"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level271, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(abstractProvidor, "data", 1113806378, true), "skill_id", 93121801, ((object) (skillId) ));
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(abstractProvidor, "data", 1113806378, true), "dragon_id", 27282887, ((object) (dragonId) ));
				object abstractReceiver = default(object);
				 int  __temp_level272 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				abstractReceiver = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), "fight_ability", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), skillId}, new int[]{1919096196, 2106494775}, new double[]{__temp_level272, 1});
				__temp_re314 = new global::haxe.root.Array<object>(new object[]{abstractProvidor, abstractReceiver});
				return __temp_re314;
			}
		}
		
		
		/// <summary>
		/// A single server record named first_time_gamecenter_reward, with empty data.
		/// </summary>
		public static global::haxe.root.Array<object> CreateFirstTimeGameCenterReward()
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re315 = default(global::haxe.root.Array<object>);
				 int  __temp_level273 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "first_time_gamecenter_reward"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level273, 0});
				__temp_re315 = new global::haxe.root.Array<object>(new object[]{@object});
				return __temp_re315;
			}
		}
		
		
		/// <summary>
		/// Starting a dragon's evolution, with the dragon looked up by its map id. The server
		/// record start_evolution stores the type in data.type_id and the counter in
		/// data.evolve_stage. The extended record has st2 evolve_dragon, st3 made from
		/// evolve_stage_ plus the counter, and the type as its name.
		/// </summary>
		public static global::haxe.root.Array<object> createStartEvolution(int itemId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re338 = default(global::haxe.root.Array<object>);
				 // The type id is read from map.dragons.<itemId>.type_id; the trailing empty
				 // concatenation leaves the key unchanged.
				 string  __temp_typeId378 = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.root.Std.@string(itemId)), ".type_id"), ""), true));
				 // The evolution counter is read only if map.dragons.<itemId>.evolution_counter
				 // exists; otherwise the counter is 0.
				 global::haxe.lang.Null<int>  __temp_stage379 = ((global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.root.Std.@string(itemId)), ".evolution_counter"), ""))) ? (global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.root.Std.@string(itemId)), ".evolution_counter"), ""), true))) : (new global::haxe.lang.Null<int>(0, true)));
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "start_evolution"}, new int[]{1919096196, 2106494775}, new double[]{((global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0)), 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "type_id", 2027188096, ((object) (__temp_typeId378) ));
				// The counter is stored as a dynamic value, so data.evolve_stage holds its number.
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "evolve_stage", 2052660284, __temp_stage379.toDynamic());
				object data = default(object);
				 int  __temp_level275 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// The stage text joins evolve_stage_ with the counter, so a counter of 1 gives
				// evolve_stage_1 and a dragon with no counter gives evolve_stage_0.
				data = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), "evolve_dragon", global::haxe.lang.Runtime.concat("evolve_stage_", global::haxe.lang.Runtime.toString(__temp_stage379.toDynamic())), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), __temp_typeId378}, new int[]{1919096196, 2106494775}, new double[]{__temp_level275, 1});
				__temp_re338 = new global::haxe.root.Array<object>(new object[]{@object, data});
				return __temp_re338;
			}
		}
		
		
		/// <summary>
		/// Tournament reward pair built from a reward object with type, name and required_count
		/// fields. The server record dlf_tournament_reward copies type and name into
		/// data.reward_type and data.reward_name. The extended record has st2 tournament_reward,
		/// the type as text in st3 and the required count as its name.
		/// </summary>
		public static global::haxe.root.Array<object> createTournamentReward(object reward)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re357 = default(global::haxe.root.Array<object>);
				 int  __temp_level276 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "dlf_tournament_reward"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level276, 0});
				// The reward's type and name are copied into data unconverted; only the extended
				// record turns type into text.
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "reward_type", 2065375434, global::haxe.lang.Runtime.getField(reward, "type", 1292432058, true));
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "reward_name", 1997643867, global::haxe.lang.Runtime.getField(reward, "name", 1224700491, true));
				object data = default(object);
				 int  __temp_level277 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// required_count is truncated to int and then turned into text, so 5 gives the
				// name 5.
				data = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), "tournament_reward", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(reward, "type", 1292432058, true)), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), global::haxe.root.Std.@string(((int) (global::haxe.lang.Runtime.getField_f(reward, "required_count", 82243247, true)) ))}, new int[]{1919096196, 2106494775}, new double[]{__temp_level277, 1});
				__temp_re357 = new global::haxe.root.Array<object>(new object[]{@object, data});
				return __temp_re357;
			}
		}
		
		
		/// <summary>
		/// Splits forge items from a tournament reward into two server records named
		/// dlf_tournament_reward, one with st3 armors and one with st3 amulets. Each item's type_id
		/// goes to the list matching its item_type. Both records are always returned, armor first,
		/// even when a list is empty.
		/// </summary>
		public static global::haxe.root.Array<object> createTournamentForgeReward(global::haxe.root.Array<object> reward)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re358 = default(global::haxe.root.Array<object>);
				global::haxe.root.Array<object> result = default(global::haxe.root.Array<object>);
				 int  __temp_level278 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object armorReason = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", "armors", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "dlf_tournament_reward"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level278, 0});
				 int  __temp_level279 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object amuletReason = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", "amulets", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "dlf_tournament_reward"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level279, 0});
				global::haxe.root.Array<object> armorContent = new global::haxe.root.Array<object>(new object[]{});
				global::haxe.root.Array<object> amuletContent = new global::haxe.root.Array<object>(new object[]{});
				int i = 0;
				global::haxe.root.Array<object> list = reward;
				// Items are read front to back, so each list keeps the input order of its type
				// ids.
				while (( i < list.length ))
				{
					object entry = list[i];
					
					i = ( i + 1 );
					
					object item = entry;
					// The switch has no default branch, so items whose item_type is neither amulet
					// nor armor are skipped.
					switch (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "item_type", 1826096294, true)))
					{
						case "amulet":
						{
							amuletContent.push(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true)));
							break;
						}
						
						
						case "armor":
						{
							armorContent.push(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true)));
							break;
						}
						
						
					}
				}
				// Each record gets its own list under reward_content, including an empty list when
				// no item of that kind was present.
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(armorReason, "data", 1113806378, true), "reward_content", 1963559209, ((object) (armorContent) ));
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(amuletReason, "data", 1113806378, true), "reward_content", 1963559209, ((object) (amuletContent) ));
				// Armor comes first and amulets second, whatever order the input items are in.
				result = new global::haxe.root.Array<object>(new object[]{armorReason, amuletReason});
				__temp_re358 = result;
				return __temp_re358;
			}
		}
		
		
		/// <summary>
		/// Buying essences with real balance. The server record buy_essences stores the essence
		/// type as data.type_id, for_real as true and the typeId argument as data.object_id. The
		/// extended record has st2 buy_essences with the essence type as its name.
		/// </summary>
		public static global::haxe.root.Array<object> createBuyEssencesForRealBalance(string essenceType, string typeId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re359 = default(global::haxe.root.Array<object>);
				 int  __temp_level280 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object eFormat = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "buy_essences"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level280, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(eFormat, "data", 1113806378, true), "type_id", 2027188096, ((object) (essenceType) ));
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(eFormat, "data", 1113806378, true), "for_real", 1699708820, ((object) (true) ));
				// The typeId argument is stored under object_id; type_id holds the essence type.
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(eFormat, "data", 1113806378, true), "object_id", 1133212827, ((object) (typeId) ));
				object balanceFormat = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), "buy_essences", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), essenceType}, new int[]{1919096196, 2106494775}, new double[]{((global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0)), 1});
				__temp_re359 = new global::haxe.root.Array<object>(new object[]{eFormat, balanceFormat});
				return __temp_re359;
			}
		}
		
		
		/// <summary>
		/// Receiving side of the same purchase. The server record is again named buy_essences with
		/// for_real and object_id, but it has no type_id. The extended record is named real_balance
		/// with null st values.
		/// </summary>
		public static global::haxe.root.Array<object> createReceiveEssencesForRealBalance(string essenceType, string typeId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re360 = default(global::haxe.root.Array<object>);
				 int  __temp_level281 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object eFormat = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "buy_essences"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level281, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(eFormat, "data", 1113806378, true), "for_real", 1699708820, ((object) (true) ));
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(eFormat, "data", 1113806378, true), "object_id", 1133212827, ((object) (typeId) ));
				object balanceFormat = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), default(object), default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "real_balance"}, new int[]{1919096196, 2106494775}, new double[]{((global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0)), 1});
				// The essence type is carried in the extended record's essenceType slot, where
				// getParam will find it.
				global::haxe.lang.Runtime.setField(balanceFormat, "essenceType", 1601556714, ((object) (essenceType) ));
				__temp_re360 = new global::haxe.root.Array<object>(new object[]{eFormat, balanceFormat});
				return __temp_re360;
			}
		}
		
		
		/// <summary>
		/// Buying a resource with real balance. The server record's name is buy_resource_ plus the
		/// balance type, with data.for_real set to true. The extended record has st2 buy_resource
		/// with the balance type as its name.
		/// </summary>
		public static global::haxe.root.Array<object> createBuyResourceForRealBalance(string resourceBalanceType)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re361 = default(global::haxe.root.Array<object>);
				 int  __temp_level282 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// For example, a balance type of food gives the server name buy_resource_food.
				object eFormat = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), global::haxe.lang.Runtime.concat("buy_resource_", resourceBalanceType)}, new int[]{1919096196, 2106494775}, new double[]{__temp_level282, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(eFormat, "data", 1113806378, true), "for_real", 1699708820, ((object) (true) ));
				 int  __temp_level283 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object balanceFormat = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), "buy_resource", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), resourceBalanceType}, new int[]{1919096196, 2106494775}, new double[]{__temp_level283, 1});
				__temp_re361 = new global::haxe.root.Array<object>(new object[]{eFormat, balanceFormat});
				return __temp_re361;
			}
		}
		
		
		/// <summary>
		/// Same server record as createBuyResourceForRealBalance. The extended record is instead
		/// named real_balance, with null st values.
		/// </summary>
		public static global::haxe.root.Array<object> createReceiveResourceForRealbalance(string resourceBalanceType)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re362 = default(global::haxe.root.Array<object>);
				 int  __temp_level284 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object eFormat = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), global::haxe.lang.Runtime.concat("buy_resource_", resourceBalanceType)}, new int[]{1919096196, 2106494775}, new double[]{__temp_level284, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(eFormat, "data", 1113806378, true), "for_real", 1699708820, ((object) (true) ));
				object balanceFormat = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), default(object), default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "real_balance"}, new int[]{1919096196, 2106494775}, new double[]{((global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0)), 1});
				__temp_re362 = new global::haxe.root.Array<object>(new object[]{eFormat, balanceFormat});
				return __temp_re362;
			}
		}
		
		
		/// <summary>
		/// Crafting pair for an amulet or armor. Both the server record's name and the extended
		/// record's st2 become craft_amulet or craft_armor. typeId goes into data.type_id and into
		/// the extended name.
		/// </summary>
		public static global::haxe.root.Array<object> createCraftForgeItem(string typeId, string itemType)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re363 = default(global::haxe.root.Array<object>);
				string reasonName = default(string);
				string data = default(string);
				// The switch has no default branch. Any other itemType leaves both texts null, and
				// the records are still built.
				switch (itemType)
				{
					case "amulet":
					{
						reasonName = "craft_amulet";
						data = "craft_amulet";
						break;
					}
					
					
					case "armor":
					{
						reasonName = "craft_armor";
						data = "craft_armor";
						break;
					}
					
					
				}
				// The server record has no category in st3; createServerLogicCraftForgeItem is the
				// variant that adds one.
				object serverFormat = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), reasonName}, new int[]{1919096196, 2106494775}, new double[]{((global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0)), 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "type_id", 2027188096, ((object) (typeId) ));
				object forgeFormat = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), data, default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), typeId}, new int[]{1919096196, 2106494775}, new double[]{((global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0)), 1});
				__temp_re363 = new global::haxe.root.Array<object>(new object[]{serverFormat, forgeFormat});
				return __temp_re363;
			}
		}
		
		
		/// <summary>
		/// A single server record for crafting. st3 holds the category (amulets or armors) and the
		/// name is craft_amulet or craft_armor. data holds type_id and the cost object as passed.
		/// Any other itemType leaves both name and st3 null.
		/// </summary>
		public static global::haxe.root.Array<object> createServerLogicCraftForgeItem(string typeId, string itemType, object cost)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re364 = default(global::haxe.root.Array<object>);
				string reasonName = default(string);
				string category = default(string);
				switch (itemType)
				{
					case "amulet":
					{
						reasonName = "craft_amulet";
						category = "amulets";
						break;
					}
					
					
					case "armor":
					{
						reasonName = "craft_armor";
						category = "armors";
						break;
					}
					
					
				}
				object serverFormat = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", category, new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), reasonName}, new int[]{1919096196, 2106494775}, new double[]{((global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0)), 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "type_id", 2027188096, ((object) (typeId) ));
				// Only armor gets data.lvl, fixed at 1; a crafted amulet's record has no lvl key.
				if (global::haxe.lang.Runtime.eq(itemType, "armor"))
				{
					global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "lvl", 5397154, ((object) (1) ));
				}
				// cost is stored as passed, with no conversion.
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "cost", 1103412813, cost);
				__temp_re364 = new global::haxe.root.Array<object>(new object[]{serverFormat});
				return __temp_re364;
			}
		}
		
		
		/// <summary>
		/// A single server record for selling an amulet or armor. st3 holds the category and the
		/// name is sell_amulet or sell_armor. data holds type_id, the numeric item_id, cost and
		/// contents_cost as passed.
		/// </summary>
		public static global::haxe.root.Array<object> createSellForgeItem(int itemId, string typeId, string itemType, object cost, object contents_cost, global::haxe.lang.Null<int> level)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re365 = default(global::haxe.root.Array<object>);
				string reasonName = default(string);
				string category = default(string);
				switch (itemType)
				{
					case "amulet":
					{
						reasonName = "sell_amulet";
						category = "amulets";
						break;
					}
					
					
					case "armor":
					{
						reasonName = "sell_armor";
						category = "armors";
						break;
					}
					
					
				}
				object serverFormat = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", category, new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), reasonName}, new int[]{1919096196, 2106494775}, new double[]{((global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0)), 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "type_id", 2027188096, ((object) (typeId) ));
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "item_id", 1602280135, ((object) (itemId) ));
				// An absent level leaves the lvl key out rather than storing null.
				if (level.hasValue)
				{
					global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "lvl", 5397154, ((object) (level.value) ));
				}
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "cost", 1103412813, cost);
				// contents_cost is stored next to cost, unconverted.
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "contents_cost", 289871570, contents_cost);
				__temp_re365 = new global::haxe.root.Array<object>(new object[]{serverFormat});
				return __temp_re365;
			}
		}
		
		
		/// <summary>
		/// A single server record autosell_amulet in category amulets. data holds type_id, the
		/// armorId argument as item_id, cost, and lvl when level has a value.
		/// </summary>
		public static global::haxe.root.Array<object> createAutoSellAmulet(int armorId, string typeId, object cost, global::haxe.lang.Null<int> level)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re366 = default(global::haxe.root.Array<object>);
				object serverFormat = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", "amulets", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "autosell_amulet"}, new int[]{1919096196, 2106494775}, new double[]{((global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0)), 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "type_id", 2027188096, ((object) (typeId) ));
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "item_id", 1602280135, ((object) (armorId) ));
				if (level.hasValue)
				{
					global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "lvl", 5397154, ((object) (level.value) ));
				}
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "cost", 1103412813, cost);
				__temp_re366 = new global::haxe.root.Array<object>(new object[]{serverFormat});
				return __temp_re366;
			}
		}
		
		
		/// <summary>
		/// Server record destroy_amulet in category amulets, with type_id, item_id and an optional
		/// lvl. Unlike createAutoSellAmulet, it stores no cost.
		/// </summary>
		public static global::haxe.root.Array<object> createAugmentDestroyAmulet(int armorId, string typeId, global::haxe.lang.Null<int> level)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re367 = default(global::haxe.root.Array<object>);
				object serverFormat = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", "amulets", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "destroy_amulet"}, new int[]{1919096196, 2106494775}, new double[]{((global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0)), 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "type_id", 2027188096, ((object) (typeId) ));
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "item_id", 1602280135, ((object) (armorId) ));
				if (level.hasValue)
				{
					global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "lvl", 5397154, ((object) (level.value) ));
				}
				__temp_re367 = new global::haxe.root.Array<object>(new object[]{serverFormat});
				return __temp_re367;
			}
		}
		
		
		/// <summary>
		/// Inserting an amulet into armor. The server record insert_amulet in category amulets
		/// stores cost, the amulet type as type_id, the armor type as armor_type and the armor id
		/// as item_id.
		/// </summary>
		public static global::haxe.root.Array<object> createInsertAmuletInArmor(string amuletType, int armorId, string armorType, object cost)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re368 = default(global::haxe.root.Array<object>);
				object serverFormat = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", "amulets", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "insert_amulet"}, new int[]{1919096196, 2106494775}, new double[]{((global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0)), 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "cost", 1103412813, cost);
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "type_id", 2027188096, ((object) (amuletType) ));
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "armor_type", 1120564154, ((object) (armorType) ));
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "item_id", 1602280135, ((object) (armorId) ));
				// The extended record has st1 spend_gold, st2 amulets, st3 insert_amulet and the
				// amulet type as its name.
				object essenceFormat = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"spend_gold", "amulets", "insert_amulet", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), amuletType}, new int[]{1919096196, 2106494775}, new double[]{((global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0)), 1});
				__temp_re368 = new global::haxe.root.Array<object>(new object[]{serverFormat, essenceFormat});
				return __temp_re368;
			}
		}
		
		
		/// <summary>
		/// Mirror of createInsertAmuletInArmor, with remove_amulet in both the server name and the
		/// extended st3; the stored keys are the same.
		/// </summary>
		public static global::haxe.root.Array<object> createRemoveAmulet(string amuletType, int armorId, string armorType, object cost)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re369 = default(global::haxe.root.Array<object>);
				object serverFormat = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", "amulets", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "remove_amulet"}, new int[]{1919096196, 2106494775}, new double[]{((global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0)), 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "cost", 1103412813, cost);
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "type_id", 2027188096, ((object) (amuletType) ));
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "armor_type", 1120564154, ((object) (armorType) ));
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "item_id", 1602280135, ((object) (armorId) ));
				object essenceFormat = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"spend_gold", "amulets", "remove_amulet", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), amuletType}, new int[]{1919096196, 2106494775}, new double[]{((global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0)), 1});
				__temp_re369 = new global::haxe.root.Array<object>(new object[]{serverFormat, essenceFormat});
				return __temp_re369;
			}
		}
		
		
		/// <summary>
		/// Augment pair. The server record is augment_armor with data.type_id and no category, and
		/// the extended record has st2 augment_armor with typeId as its name.
		/// </summary>
		public static global::haxe.root.Array<object> createAugmentArmor(string typeId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re370 = default(global::haxe.root.Array<object>);
				object serverFormat = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "augment_armor"}, new int[]{1919096196, 2106494775}, new double[]{((global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0)), 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "type_id", 2027188096, ((object) (typeId) ));
				object data = default(object);
				 int  __temp_level285 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				data = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), "augment_armor", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), typeId}, new int[]{1919096196, 2106494775}, new double[]{__temp_level285, 1});
				__temp_re370 = new global::haxe.root.Array<object>(new object[]{serverFormat, data});
				return __temp_re370;
			}
		}
		
		
		/// <summary>
		/// A single server record augment_armor in category armors, with type_id, the given level
		/// under lvl and the sacrifice list under extra.
		/// </summary>
		public static global::haxe.root.Array<object> createServerLogicAugmentArmor(string typeId, int level, global::haxe.root.Array<object> sacrifice)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re371 = default(global::haxe.root.Array<object>);
				object serverFormat = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", "armors", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "augment_armor"}, new int[]{1919096196, 2106494775}, new double[]{((global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0)), 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "type_id", 2027188096, ((object) (typeId) ));
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "lvl", 5397154, ((object) (level) ));
				// The sacrifice array is stored under extra as given, so data.extra holds a list
				// here rather than text.
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "extra", 1998756496, ((object) (sacrifice) ));
				__temp_re371 = new global::haxe.root.Array<object>(new object[]{serverFormat});
				return __temp_re371;
			}
		}
		
		
		/// <summary>
		/// Equipping armor on a dragon. The server record wear_armor in category armors stores
		/// dragon_id, the dragon type under type_id, the armor id under item_id, and armor_type.
		/// </summary>
		public static global::haxe.root.Array<object> createWearArmor(int armorId, int dragonId, string dragonTypeId, string armorTypeId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re372 = default(global::haxe.root.Array<object>);
				object serverFormat = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", "armors", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "wear_armor"}, new int[]{1919096196, 2106494775}, new double[]{((global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0)), 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "dragon_id", 27282887, ((object) (dragonId) ));
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "type_id", 2027188096, ((object) (dragonTypeId) ));
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "item_id", 1602280135, ((object) (armorId) ));
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "armor_type", 1120564154, ((object) (armorTypeId) ));
				// The extended record has st1 armors, st2 use, st3 equip and the armor type as its
				// name. It also stores the dragon type in its own data.type_id.
				object dragonFormat = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"armors", "use", "equip", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), armorTypeId}, new int[]{1919096196, 2106494775}, new double[]{((global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0)), 1});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(dragonFormat, "data", 1113806378, true), "type_id", 2027188096, ((object) (dragonTypeId) ));
				__temp_re372 = new global::haxe.root.Array<object>(new object[]{serverFormat, dragonFormat});
				return __temp_re372;
			}
		}
		
		
		/// <summary>
		/// Removing armor from a dragon. The server record unwear_armor carries the same four keys
		/// as createWearArmor, plus lvl when level has a value.
		/// </summary>
		public static global::haxe.root.Array<object> createUnwearArmor(int armorId, int dragonId, string dragonTypeId, string armorTypeId, global::haxe.lang.Null<int> level)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re373 = default(global::haxe.root.Array<object>);
				object serverFormat = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", "armors", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "unwear_armor"}, new int[]{1919096196, 2106494775}, new double[]{((global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0)), 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "dragon_id", 27282887, ((object) (dragonId) ));
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "type_id", 2027188096, ((object) (dragonTypeId) ));
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "item_id", 1602280135, ((object) (armorId) ));
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "armor_type", 1120564154, ((object) (armorTypeId) ));
				// Only this removal variant can record a level; createWearArmor never writes lvl.
				if (level.hasValue)
				{
					global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(serverFormat, "data", 1113806378, true), "lvl", 5397154, ((object) (level.value) ));
				}
				// The extended record lays out its slots differently from the wear case: st1 use,
				// st2 remove, no st3 and the fixed name armors. It again stores the dragon type in
				// data.type_id.
				object dragonFormat = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"use", "remove", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "armors"}, new int[]{1919096196, 2106494775}, new double[]{((global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0)), 1});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(dragonFormat, "data", 1113806378, true), "type_id", 2027188096, ((object) (dragonTypeId) ));
				__temp_re373 = new global::haxe.root.Array<object>(new object[]{serverFormat, dragonFormat});
				return __temp_re373;
			}
		}
		
		
		/// <summary>
		/// A single server record named receive_by_cheat, with empty data.
		/// </summary>
		public static global::haxe.root.Array<object> createCheat()
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re374 = default(global::haxe.root.Array<object>);
				 int  __temp_level286 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "receive_by_cheat"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level286, 0});
				__temp_re374 = new global::haxe.root.Array<object>(new object[]{@object});
				return __temp_re374;
			}
		}
		
		
		/// <summary>
		/// Dragon pair with category dragons. The server record spray_map_dragon stores the dragon
		/// type in data.type_id, and the extended record has null st values and the same name. The
		/// next four factories follow this pattern with their own names.
		/// </summary>
		public static global::haxe.root.Array<object> createSprayDragon(string dragonType)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re375 = default(global::haxe.root.Array<object>);
				 int  __temp_level287 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object abstractProvidorReason = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", "dragons", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "spray_map_dragon"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level287, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(abstractProvidorReason, "data", 1113806378, true), "type_id", 2027188096, ((object) (dragonType) ));
				object abstractReceiverReason = default(object);
				 int  __temp_level288 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				abstractReceiverReason = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), default(object), default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "spray_map_dragon"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level288, 1});
				__temp_re375 = new global::haxe.root.Array<object>(new object[]{abstractProvidorReason, abstractReceiverReason});
				return __temp_re375;
			}
		}
		
		
		/// <summary>
		/// Same pattern as createSprayDragon, with both records named use_deffered_dragon.
		/// </summary>
		public static global::haxe.root.Array<object> createUseDefferedDragon(string dragonType)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re376 = default(global::haxe.root.Array<object>);
				 int  __temp_level289 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object abstractProvidorReason = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", "dragons", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "use_deffered_dragon"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level289, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(abstractProvidorReason, "data", 1113806378, true), "type_id", 2027188096, ((object) (dragonType) ));
				object abstractReceiverReason = default(object);
				 int  __temp_level290 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				abstractReceiverReason = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), default(object), default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "use_deffered_dragon"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level290, 1});
				__temp_re376 = new global::haxe.root.Array<object>(new object[]{abstractProvidorReason, abstractReceiverReason});
				return __temp_re376;
			}
		}
		
		
		/// <summary>
		/// Same pattern as createSprayDragon, with both records named place_dragon.
		/// </summary>
		public static global::haxe.root.Array<object> createPlaceDragon(string dragonType)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re377 = default(global::haxe.root.Array<object>);
				 int  __temp_level291 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object abstractProvidorReason = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", "dragons", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "place_dragon"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level291, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(abstractProvidorReason, "data", 1113806378, true), "type_id", 2027188096, ((object) (dragonType) ));
				object abstractReceiverReason = default(object);
				 int  __temp_level292 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				abstractReceiverReason = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), default(object), default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "place_dragon"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level292, 1});
				__temp_re377 = new global::haxe.root.Array<object>(new object[]{abstractProvidorReason, abstractReceiverReason});
				return __temp_re377;
			}
		}
		
		
		/// <summary>
		/// Same pattern as createSprayDragon, with both records named get_gifted_dragon.
		/// </summary>
		public static global::haxe.root.Array<object> createGetGiftedDragon(string dragonType)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re378 = default(global::haxe.root.Array<object>);
				 int  __temp_level293 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object abstractProvidorReason = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", "dragons", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "get_gifted_dragon"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level293, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(abstractProvidorReason, "data", 1113806378, true), "type_id", 2027188096, ((object) (dragonType) ));
				object abstractReceiverReason = default(object);
				 int  __temp_level294 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				abstractReceiverReason = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), default(object), default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "get_gifted_dragon"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level294, 1});
				__temp_re378 = new global::haxe.root.Array<object>(new object[]{abstractProvidorReason, abstractReceiverReason});
				return __temp_re378;
			}
		}
		
		
		/// <summary>
		/// Same pattern as createSprayDragon, with both records named breed_new_dragon.
		/// </summary>
		public static global::haxe.root.Array<object> createBreedNewDragon(string dragonType)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re379 = default(global::haxe.root.Array<object>);
				 int  __temp_level295 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object abstractProvidorReason = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", "dragons", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "breed_new_dragon"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level295, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(abstractProvidorReason, "data", 1113806378, true), "type_id", 2027188096, ((object) (dragonType) ));
				object abstractReceiverReason = default(object);
				 int  __temp_level296 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				abstractReceiverReason = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), default(object), default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "breed_new_dragon"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level296, 1});
				__temp_re379 = new global::haxe.root.Array<object>(new object[]{abstractProvidorReason, abstractReceiverReason});
				return __temp_re379;
			}
		}
		
		
		/// <summary>
		/// Pair named invite_gift on both records, with no ids and null st values on the extended
		/// record.
		/// </summary>
		public static global::haxe.root.Array<object> createReceiveInviteGift()
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re380 = default(global::haxe.root.Array<object>);
				 int  __temp_level297 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				 int  __temp_level298 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object abstractReceiverEssence = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "invite_gift"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level297, 0});
				object abstractReceiverResource = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), default(object), default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "invite_gift"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level298, 1});
				__temp_re380 = new global::haxe.root.Array<object>(new object[]{abstractReceiverEssence, abstractReceiverResource});
				return __temp_re380;
			}
		}
		
		
		/// <summary>
		/// Pair named admin_reward on both records. The reward id is stored only in the server
		/// record's data.type_id.
		/// </summary>
		public static global::haxe.root.Array<object> createAdminReward(string rewardId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re381 = default(global::haxe.root.Array<object>);
				 int  __temp_level299 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "admin_reward"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level299, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "type_id", 2027188096, ((object) (rewardId) ));
				object data = default(object);
				 int  __temp_level300 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				data = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), default(object), default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "admin_reward"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level300, 1});
				__temp_re381 = new global::haxe.root.Array<object>(new object[]{@object, data});
				return __temp_re381;
			}
		}
		
		
		/// <summary>
		/// Pair named ad_watch on both records. The ad definition id goes only into the server
		/// record's data.type_id.
		/// </summary>
		public static global::haxe.root.Array<object> CreateUnityAdReason(string adDefId)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re382 = default(global::haxe.root.Array<object>);
				 int  __temp_level301 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "ad_watch"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level301, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "type_id", 2027188096, ((object) (adDefId) ));
				object data = default(object);
				 int  __temp_level302 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				data = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), default(object), default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), "ad_watch"}, new int[]{1919096196, 2106494775}, new double[]{__temp_level302, 1});
				__temp_re382 = new global::haxe.root.Array<object>(new object[]{@object, data});
				return __temp_re382;
			}
		}
		
		
		/// <summary>
		/// Battle reward pair whose name depends on two flags. Both the server record and the
		/// extended record take that name, and neither stores ids.
		/// </summary>
		public static global::haxe.root.Array<object> createKilledDragonReward(bool isLeague, bool isFirstTime)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re383 = default(global::haxe.root.Array<object>);
				string reasonName = default(string);
				// A first-time league battle gives first_battle_league and a first-time tournament
				// battle gives first_battle_tournament. Later wins give league_win or
				// tournament_win.
				if (isFirstTime)
				{
					if (isLeague)
					{
						reasonName = "first_battle_league";
					}
					else
					{
						reasonName = "first_battle_tournament";
					}
				}
				else
				{
					if (isLeague)
					{
						reasonName = "league_win";
					}
					else
					{
						reasonName = "tournament_win";
					}
				}
				 int  __temp_level303 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				 int  __temp_level304 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// The extended record has null st values, so getParam will derive its action text
				// from the resource type.
				object serverFormat = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "changes", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), reasonName}, new int[]{1919096196, 2106494775}, new double[]{__temp_level303, 0});
				object forgeFormat = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{default(object), default(object), default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), reasonName}, new int[]{1919096196, 2106494775}, new double[]{__temp_level304, 1});
				__temp_re383 = new global::haxe.root.Array<object>(new object[]{serverFormat, forgeFormat});
				return __temp_re383;
			}
		}
		
		
		/// <summary>
		/// A single format 0 record marking an error. st2 is error instead of changes, the given
		/// type is the name, and extra goes into data.extra.
		/// </summary>
		public static global::haxe.root.Array<object> createError(string type, string extra)
		{
			unchecked
			{
				global::haxe.root.Array<object> __temp_re384 = default(global::haxe.root.Array<object>);
				 int  __temp_level305 = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// Readers that tell error records apart by st2 rely on this slot being error.
				object @object = new haxe.lang.DynamicObject(new int[]{5744752, 5744753, 5744754, 1113806378, 1224700491}, new object[]{"server_logic", "error", default(object), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}), type}, new int[]{1919096196, 2106494775}, new double[]{__temp_level305, 0});
				global::haxe.lang.Runtime.setField(global::haxe.lang.Runtime.getField(@object, "data", 1113806378, true), "extra", 1998756496, ((object) (extra) ));
				__temp_re384 = new global::haxe.root.Array<object>(new object[]{@object});
				return __temp_re384;
			}
		}
		
		
		/// <summary>
		/// Chooses the action text for a record. A non-null st1 wins, as set by extended records
		/// such as the guild and gift helpers. Otherwise parseType derives it from the resource
		/// type, the signed amount and the record's essenceType.
		/// </summary>
		public static string getParam(object reason, string resourceType, int value)
		{
			unchecked
			{
				string __temp_re388 = default(string);
				string st1 = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(reason, "st1", 5744752, true));
				// Example: a GuildHelp_SpendFood record returns spend_food here, whatever
				// resourceType and value are passed.
				if (( ! (global::haxe.lang.Runtime.eq(st1, default(string))) ))
				{
					__temp_re388 = st1;
					return __temp_re388;
				}
				// Example: a CreateFeed extended record has st1 null, so resourceType food with
				// value -10 gives spend_food.
				__temp_re388 = global::mimevel.modules._Reason.Reason_Impl_.parseType(resourceType, value, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(reason, "essenceType", 1601556714, true)));
				return __temp_re388;
			}
		}
		
		
		/// <summary>
		/// Maps a gift type id to a resource type for parseType. real_balance becomes real; any
		/// other type id becomes essences.
		/// </summary>
		public static string convertResourceType(string typeId)
		{
			unchecked
			{
				string __temp_re468 = default(string);
				string resourceType = string.Empty;
				// Only an exact match on real_balance selects real.
				if (( global::haxe.lang.Runtime.eq(typeId, "real_balance") ))
				{
					resourceType = "real";
				}
				else
				{
					resourceType = "essences";
				}
				__temp_re468 = resourceType;
				return __temp_re468;
			}
		}
		
		
		/// <summary>
		/// Turns a resource type and a signed amount into an action text. A positive value picks
		/// the receive_ form, and zero or a negative value picks the spend_ form. Unknown resource
		/// types give null.
		/// </summary>
		public static string parseType(string resourceType, int value, string essenceType)
		{
			unchecked
			{
				// Matching is exact on the resource type text, so a type not listed here goes to
				// the default case.
				switch (resourceType)
				{
					case "energy":
					{
						// For example, energy with 5 gives receive_energy, and energy with 0 gives
						// spend_energy.
						return ((value > 0) ? ("receive_energy") : ("spend_energy"));
					}
					
					
					case "essences":
					{
						// The essence type is appended to the prefix, so water with 5 gives
						// receive_essence_water, and water with -3 gives spend_essence_water.
						return global::haxe.lang.Runtime.concat(((value > 0) ? ("receive_essence_") : ("spend_essence_")), essenceType);
					}
					
					
					case "food":
					{
						return ((value > 0) ? ("receive_food") : ("spend_food"));
					}
					
					
					case "gold":
					{
						return ((value > 0) ? ("receive_gold") : ("spend_gold"));
					}
					
					
					case "real":
					{
						// The real resource type maps to crystal texts, matching the
						// receive_crystals check in CreateForReceivedGift.
						return ((value > 0) ? ("receive_crystals") : ("spend_crystals"));
					}
					
					
					case "total_exp":
					{
						// Experience has only a receive form, so total_exp gives receive_exp for
						// any value, including zero or negative ones.
						return "receive_exp";
					}
					
					
					// Any other resource type gives null, and getParam then returns null for
					// records with no st1.
					default:
					{
						return default(string);
					}
					
					
				}
			}
		}
	}
}

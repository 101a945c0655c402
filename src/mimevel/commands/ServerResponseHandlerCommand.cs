/*
 * Copies the "gamedata" object from a server response into the shared key-value storage reached
 * through haxe.root.globals.context, and also calls the context's player init and map clear. The
 * single entry point, execute, reads its argument dynamically, checking each field with
 * Reflect.hasField before reading it with Runtime.getField, so an absent field leaves its storage
 * key untouched. Options, game_inited, player and quests are loaded only while storage has no
 * "player.social_id". Tokens, map, forge, armor, globals and guild data are loaded on every call.
 * Nested collections are flattened into dotted storage keys, and most collections are first set to
 * an empty object before their entries are written. The two __hx_ overrides let dynamic callers
 * look up and invoke execute by name.
 */
using System;
using haxe.lang;
using haxe.root;

namespace mimevel.commands{
	/// <summary>
	/// Holds no fields of its own, so every effect of a call lands in the global context's storage,
	/// player or map objects, and one instance can be reused.
	/// </summary>
	public class ServerResponseHandlerCommand : haxe.lang.HxObject {
		/// <summary>
		/// Runs no initialization at all. This is harmless here because the static initializer that
		/// the other constructor calls is empty too, so both constructors yield equivalent objects.
		/// </summary>
		public ServerResponseHandlerCommand(haxe.lang.EmptyObject empty) {
		}
		/// <summary>
		/// Delegates to the static initializer. That initializer is empty, so construction has no
		/// side effects.
		/// </summary>
		public ServerResponseHandlerCommand() {
			mimevel.commands.ServerResponseHandlerCommand.__hx_ctor_mimevel_commands_ServerResponseHandlerCommand(this);
		}
		/// <summary>
		/// Receives the new instance as a parameter. Its body is empty because the class has no
		/// state to set up.
		/// </summary>
		public static void __hx_ctor_mimevel_commands_ServerResponseHandlerCommand(mimevel.commands.ServerResponseHandlerCommand __hx_this) {
		}
		/// <summary>
		/// Takes the whole response as an untyped object and returns nothing. The storage key
		/// strings written below are what other code reads back, so changing a key string or a
		/// prefix changes what that code finds. Within each block, writes happen in the order they
		/// appear here.
		/// </summary>
		public virtual void execute(object args) {
			// Without a "gamedata" field the call is a complete no-op: no storage writes, no
			// player init and no map clear.
			if ( ! ( haxe.root.Reflect.hasField(args,"gamedata") ) ) {
				return ;
			}
			// Gate for the first group of blocks. The player block below is what writes
			// "player.social_id", so options, game_inited, player and quests load until a response
			// supplies a social_id; after that, later calls skip straight to the tokens block. For
			// example, a first response whose player has social_id "abc" loads everything, and a
			// second response loads only the ungated sections.
			if ( ! ( haxe.root.globals.context.storage.has_property("player.social_id") ) ) {
				// Each options field is copied only if present, so a missing one keeps whatever
				// storage already holds under that "options.*" key.
				if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true),"options") ) {
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "options", 1610494814, true),"random_seed") ) {
						// All six options fields handled here are copied unchanged, each to
						// "options.<same name>". None of them is flattened.
						haxe.root.globals.context.storage.set_property("options.random_seed", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "options", 1610494814, true), "random_seed", 1456034925, true));
					}
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "options", 1610494814, true),"last_command_time") ) {
						haxe.root.globals.context.storage.set_property("options.last_command_time", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "options", 1610494814, true), "last_command_time", 1109930378, true));
					}
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "options", 1610494814, true),"last_command_id") ) {
						haxe.root.globals.context.storage.set_property("options.last_command_id", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "options", 1610494814, true), "last_command_id", 1413380120, true));
					}
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "options", 1610494814, true),"last_post_id") ) {
						haxe.root.globals.context.storage.set_property("options.last_post_id", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "options", 1610494814, true), "last_post_id", 1487115121, true));
					}
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "options", 1610494814, true),"sharing") ) {
						haxe.root.globals.context.storage.set_property("options.sharing", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "options", 1610494814, true), "sharing", 1758102492, true));
					}
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "options", 1610494814, true),"last_reward_id") ) {
						haxe.root.globals.context.storage.set_property("options.last_reward_id", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "options", 1610494814, true), "last_reward_id", 1544024962, true));
					}
				}
				// Stored at the top-level key "game_inited", not under "options", even though it
				// sits in the same gated group.
				if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true),"game_inited") ) {
					haxe.root.globals.context.storage.set_property("game_inited", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "game_inited", 489215836, true));
				}
				// The player block makes the most storage writes. Scalar fields are copied whole,
				// and friend_info, friend_invite_dates, item_storage.items and hidden_events are
				// flattened per entry.
				if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true),"player") ) {
					// Receives the raw player object and runs before any of this response's
					// "player.*" keys are written. Anything init reads from storage therefore
					// still holds the earlier values, so moving this call below the writes changes
					// what it sees.
					haxe.root.globals.context.player.init(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true));
					// Writing social_id here is what closes the gate at the top of the method for
					// every later call.
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true),"social_id") ) {
						haxe.root.globals.context.storage.set_property("player.social_id", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "social_id", 1092696173, true));
					}
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true),"is_app_user") ) {
						haxe.root.globals.context.storage.set_property("player.is_app_user", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "is_app_user", 712775710, true));
					}
					// Stored whole as one value, unlike map.dragons further down, which is written
					// entry by entry.
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true),"dragons") ) {
						haxe.root.globals.context.storage.set_property("player.dragons", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "dragons", 1901682432, true));
					}
					// This field and the scalar fields that follow it in this block use the same
					// copy-if-present pattern, each going to "player.<same name>".
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true),"name") ) {
						haxe.root.globals.context.storage.set_property("player.name", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "name", 1224700491, true));
					}
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true),"dragons_team_power") ) {
						haxe.root.globals.context.storage.set_property("player.dragons_team_power", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "dragons_team_power", 633204162, true));
					}
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true),"team_power_league") ) {
						haxe.root.globals.context.storage.set_property("player.team_power_league", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "team_power_league", 1668828171, true));
					}
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true),"tutorial_achievement_received") ) {
						haxe.root.globals.context.storage.set_property("player.tutorial_achievement_received", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "tutorial_achievement_received", 1949005746, true));
					}
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true),"month_daily_reward") ) {
						haxe.root.globals.context.storage.set_property("player.month_daily_reward", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "month_daily_reward", 263015924, true));
					}
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true),"deferred_reward") ) {
						haxe.root.globals.context.storage.set_property("player.deferred_reward", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "deferred_reward", 1251860431, true));
					}
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true),"news") ) {
						haxe.root.globals.context.storage.set_property("player.news", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "news", 1224901651, true));
					}
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true),"resource_storage_level") ) {
						haxe.root.globals.context.storage.set_property("player.resource_storage_level", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "resource_storage_level", 1638708175, true));
					}
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true),"last_energy_update_time") ) {
						haxe.root.globals.context.storage.set_property("player.last_energy_update_time", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "last_energy_update_time", 84167573, true));
					}
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true),"free_gifts") ) {
						haxe.root.globals.context.storage.set_property("player.free_gifts", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "free_gifts", 367894384, true));
					}
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true),"battle_essences") ) {
						haxe.root.globals.context.storage.set_property("player.battle_essences", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "battle_essences", 1599221642, true));
					}
					// Reset to an empty object whenever a player object is present, even when the
					// response has no friend_info. The loop below then writes the response's
					// entries, if any.
					haxe.root.globals.context.storage.set_property("player.friend_info", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true),"friend_info") ) {
						// Shared loop pattern: Reflect.fields lists the object's field names, each
						// is turned into a string with Runtime.toString, and i is advanced before
						// the write. For friend_info {"u1": x, "u2": y} the writes are
						// "player.friend_info.u1" = x and "player.friend_info.u2" = y. An object
						// with no fields gives no writes. The write order follows what
						// Reflect.fields returns.
						int i = 0;
						haxe.root.Array<object> keys = haxe.root.Reflect.fields(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "friend_info", 1651025199, true));
						while (i < keys.length) {
							string k = global::haxe.lang.Runtime.toString(keys[i]);
							++i;
							haxe.root.globals.context.storage.set_property( haxe.lang.Runtime.concat( "player.friend_info.", k), haxe.root.Reflect.field(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "friend_info", 1651025199, true), k));
						}
					}
					// Unlike friend_info, this key is not reset to an empty object first, so
					// entries are written over whatever storage already holds under
					// "player.friend_invite_dates".
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true),"friend_invite_dates") ) {
						int i = 0;
						haxe.root.Array<object> keys = haxe.root.Reflect.fields(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "friend_invite_dates", 329899536, true));
						while (i < keys.length) {
							string k = global::haxe.lang.Runtime.toString(keys[i]);
							++i;
							// Same write scheme as friend_info. Entry "d1" with value v becomes
							// "player.friend_invite_dates.d1" = v.
							haxe.root.globals.context.storage.set_property( haxe.lang.Runtime.concat( "player.friend_invite_dates.", k), haxe.root.Reflect.field(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "friend_invite_dates", 329899536, true), k));
						}
					}
					// This flag and the next are copied whole when present, and left as stored
					// when absent.
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true),"has_first_time_game_center_reward") ) {
						haxe.root.globals.context.storage.set_property("player.has_first_time_game_center_reward", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "has_first_time_game_center_reward", 67160714, true));
					}
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true),"has_first_time_facebook_reward") ) {
						haxe.root.globals.context.storage.set_property("player.has_first_time_facebook_reward", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "has_first_time_facebook_reward", 1354384586, true));
					}
					// Achievements are stored as one value, not flattened.
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true),"achievements") ) {
						haxe.root.globals.context.storage.set_property("player.achievements", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "achievements", 107716900, true));
					}
					// item_storage is rebuilt from scratch. The parent key is set to an empty
					// object, then last_item_index and the items collection are written beneath
					// it.
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true),"item_storage") ) {
						haxe.root.globals.context.storage.set_property("player.item_storage", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
						// Written only if present. Because the parent was just reset, a response
						// without last_item_index leaves the key absent under the new empty
						// object.
						if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "item_storage", 148424911, true),"last_item_index") ) {
							haxe.root.globals.context.storage.set_property("player.item_storage.last_item_index", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "item_storage", 148424911, true), "last_item_index", 67702319, true));
						}
						if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "item_storage", 148424911, true),"items") ) {
							// items gets its own empty object before the loop. Item "7" with value
							// v becomes "player.item_storage.items.7" = v.
							haxe.root.globals.context.storage.set_property("player.item_storage.items", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
							int i = 0;
							haxe.root.Array<object> keys = haxe.root.Reflect.fields(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "item_storage", 148424911, true), "items", 1108126720, true));
							while (i < keys.length) {
								string k = global::haxe.lang.Runtime.toString(keys[i]);
								++i;
								haxe.root.globals.context.storage.set_property( haxe.lang.Runtime.concat( "player.item_storage.items.", k), haxe.root.Reflect.field(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "item_storage", 148424911, true), "items", 1108126720, true), k));
							}
						}
					}
					// Reset to an empty object and then filled per entry, like item_storage.items.
					// An empty hidden_events object leaves just the empty parent.
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true),"hidden_events") ) {
						haxe.root.globals.context.storage.set_property("player.hidden_events", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
						int i = 0;
						haxe.root.Array<object> keys = haxe.root.Reflect.fields(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "hidden_events", 326926990, true));
						while (i < keys.length) {
							string k = global::haxe.lang.Runtime.toString(keys[i]);
							++i;
							haxe.root.globals.context.storage.set_property( haxe.lang.Runtime.concat( "player.hidden_events.", k), haxe.root.Reflect.field(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "hidden_events", 326926990, true), k));
						}
					}
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true),"gift_for_review") ) {
						// Cached in a local so the two checks below read from it directly. Only
						// "current" and "states" are copied, other fields of gift_for_review are
						// ignored, and the parent key is not reset.
						object gift_for_review = haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "gift_for_review", 940248189, true);
						if ( haxe.root.Reflect.hasField(gift_for_review,"current") ) {
							haxe.root.globals.context.storage.set_property("player.gift_for_review.current", global::haxe.lang.Runtime.getField(gift_for_review, "current", 1273207865, true));
						}
						if ( haxe.root.Reflect.hasField(gift_for_review,"states") ) {
							haxe.root.globals.context.storage.set_property("player.gift_for_review.states", global::haxe.lang.Runtime.getField(gift_for_review, "states", 100391234, true));
						}
					}
					// This value and unity_ads below are copied whole, as the last fields of the
					// player block.
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true),"invite_gifts") ) {
						haxe.root.globals.context.storage.set_property("player.invite_gifts", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "invite_gifts", 1629694029, true));
					}
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true),"unity_ads") ) {
						haxe.root.globals.context.storage.set_property("player.unity_ads", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "player", 934865761, true), "unity_ads", 1447493414, true));
					}
				}
				// All seven quest buckets are set to empty objects before any is filled. A bucket
				// missing from the response therefore ends up empty rather than keeping content
				// from storage. Buckets are then filled in the order ready, done, known,
				// accessible, accepted, completed, failed.
				if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true),"quests") ) {
					haxe.root.globals.context.storage.set_property("quests.ready", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
					haxe.root.globals.context.storage.set_property("quests.accessible", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
					haxe.root.globals.context.storage.set_property("quests.accepted", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
					haxe.root.globals.context.storage.set_property("quests.completed", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
					haxe.root.globals.context.storage.set_property("quests.failed", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
					haxe.root.globals.context.storage.set_property("quests.done", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
					haxe.root.globals.context.storage.set_property("quests.known", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
					// Each bucket loop caches the bucket object in entries and writes every entry
					// as "quests.<bucket>.<key>". For example, ready {"q5": v} gives
					// "quests.ready.q5" = v.
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "quests", 1330633297, true),"ready") ) {
						object entries = haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "quests", 1330633297, true), "ready", 1723506787, true);
						int i = 0;
						haxe.root.Array<object> keys = haxe.root.Reflect.fields(entries);
						while (i < keys.length) {
							string k = global::haxe.lang.Runtime.toString(keys[i]);
							++i;
							haxe.root.globals.context.storage.set_property( haxe.lang.Runtime.concat( "quests.ready.", k), haxe.root.Reflect.field(entries, k));
						}
					}
					// Same pattern for "done". The nested i and keys locals are scoped to each if
					// block, so the repeated declarations do not clash.
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "quests", 1330633297, true),"done") ) {
						object entries = haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "quests", 1330633297, true), "done", 1114501250, true);
						int i = 0;
						haxe.root.Array<object> keys = haxe.root.Reflect.fields(entries);
						while (i < keys.length) {
							string k = global::haxe.lang.Runtime.toString(keys[i]);
							++i;
							haxe.root.globals.context.storage.set_property( haxe.lang.Runtime.concat( "quests.done.", k), haxe.root.Reflect.field(entries, k));
						}
					}
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "quests", 1330633297, true),"known") ) {
						object entries = haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "quests", 1330633297, true), "known", 1693068419, true);
						int i = 0;
						haxe.root.Array<object> keys = haxe.root.Reflect.fields(entries);
						while (i < keys.length) {
							string k = global::haxe.lang.Runtime.toString(keys[i]);
							++i;
							haxe.root.globals.context.storage.set_property( haxe.lang.Runtime.concat( "quests.known.", k), haxe.root.Reflect.field(entries, k));
						}
					}
					// "accessible", "accepted", "completed" and "failed" follow the identical
					// reset-then-fill scheme. Each needs its own branch because the prefix string
					// differs.
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "quests", 1330633297, true),"accessible") ) {
						object entries = haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "quests", 1330633297, true), "accessible", 1843288630, true);
						int i = 0;
						haxe.root.Array<object> keys = haxe.root.Reflect.fields(entries);
						while (i < keys.length) {
							string k = global::haxe.lang.Runtime.toString(keys[i]);
							++i;
							haxe.root.globals.context.storage.set_property( haxe.lang.Runtime.concat( "quests.accessible.", k), haxe.root.Reflect.field(entries, k));
						}
					}
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "quests", 1330633297, true),"accepted") ) {
						object entries = haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "quests", 1330633297, true), "accepted", 1209515367, true);
						int i = 0;
						haxe.root.Array<object> keys = haxe.root.Reflect.fields(entries);
						while (i < keys.length) {
							string k = global::haxe.lang.Runtime.toString(keys[i]);
							++i;
							haxe.root.globals.context.storage.set_property( haxe.lang.Runtime.concat( "quests.accepted.", k), haxe.root.Reflect.field(entries, k));
						}
					}
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "quests", 1330633297, true),"completed") ) {
						object entries = haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "quests", 1330633297, true), "completed", 1329111435, true);
						int i = 0;
						haxe.root.Array<object> keys = haxe.root.Reflect.fields(entries);
						while (i < keys.length) {
							string k = global::haxe.lang.Runtime.toString(keys[i]);
							++i;
							haxe.root.globals.context.storage.set_property( haxe.lang.Runtime.concat( "quests.completed.", k), haxe.root.Reflect.field(entries, k));
						}
					}
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "quests", 1330633297, true),"failed") ) {
						object entries = haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "quests", 1330633297, true), "failed", 1744750013, true);
						int i = 0;
						haxe.root.Array<object> keys = haxe.root.Reflect.fields(entries);
						while (i < keys.length) {
							string k = global::haxe.lang.Runtime.toString(keys[i]);
							++i;
							haxe.root.globals.context.storage.set_property( haxe.lang.Runtime.concat( "quests.failed.", k), haxe.root.Reflect.field(entries, k));
						}
					}
				}
			}
			// From here on, blocks run on every call that has gamedata, regardless of the
			// social_id gate. Tokens are stored whole at the top-level key.
			if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true),"tokens") ) {
				haxe.root.globals.context.storage.set_property("tokens", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "tokens", 300357466, true));
			}
			// The map block rebuilds map state. clearMap runs first, before any "map.*" key is
			// written, and it runs whenever map is present, even if map has none of the subfields
			// below.
			if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true),"map") ) {
				haxe.root.globals.context.map.clearMap();
				// When options exists, location, last_item_id and size are all written together to
				// "map.options.*". They share this single presence check.
				if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "map", 5442204, true),"options") ) {
					haxe.root.globals.context.storage.set_property("map.options.location", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "map", 5442204, true), "options", 1610494814, true), "location", 1699114549, true));
					haxe.root.globals.context.storage.set_property("map.options.last_item_id", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "map", 5442204, true), "options", 1610494814, true), "last_item_id", 555320478, true));
					haxe.root.globals.context.storage.set_property("map.options.size", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "map", 5442204, true), "options", 1610494814, true), "size", 1280549057, true));
				}
				// Archipelagos are flattened two levels deep, but the island values are replaced
				// by true. Archipelago "a1" holding {"i3": ..., "i9": ...} gives
				// "map.archipelagos.a1" = {}, then "map.archipelagos.a1.i3" = true and
				// "map.archipelagos.a1.i9" = true. Only the island ids are kept.
				if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "map", 5442204, true),"archipelagos") ) {
					haxe.root.globals.context.storage.set_property("map.archipelagos", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
					int i = 0;
					haxe.root.Array<object> keys = haxe.root.Reflect.fields(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "map", 5442204, true), "archipelagos", 1413899886, true));
					while (i < keys.length) {
						string k = global::haxe.lang.Runtime.toString(keys[i]);
						++i;
						haxe.root.globals.context.storage.set_property( haxe.lang.Runtime.concat( "map.archipelagos.", k), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
						// The inner loop uses its own counter j over the island ids of archipelago
						// k, which are converted with Runtime.toString just like the outer keys.
						int j = 0;
						haxe.root.Array<object> subKeys = haxe.root.Reflect.fields(haxe.root.Reflect.field(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "map", 5442204, true), "archipelagos", 1413899886, true), k));
						while (j < subKeys.length) {
							string islandId = global::haxe.lang.Runtime.toString(subKeys[j]);
							++j;
							haxe.root.globals.context.storage.set_property( haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat( "map.archipelagos.", k), "."), islandId), true);
						}
					}
				}
				// Items are flattened one level with their values copied. Item "12" with value v
				// becomes "map.items.12" = v, under a freshly emptied "map.items".
				if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "map", 5442204, true),"items") ) {
					haxe.root.globals.context.storage.set_property("map.items", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
					int i = 0;
					haxe.root.Array<object> keys = haxe.root.Reflect.fields(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "map", 5442204, true), "items", 1108126720, true));
					while (i < keys.length) {
						string k = global::haxe.lang.Runtime.toString(keys[i]);
						++i;
						haxe.root.globals.context.storage.set_property( haxe.lang.Runtime.concat( "map.items.", k), haxe.root.Reflect.field(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "map", 5442204, true), "items", 1108126720, true), k));
					}
				}
				// Islands, dragons and crops each follow the same one-level reset-then-fill
				// scheme, each under its own "map.<name>" prefix.
				if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "map", 5442204, true),"islands") ) {
					haxe.root.globals.context.storage.set_property("map.islands", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
					int i = 0;
					haxe.root.Array<object> keys = haxe.root.Reflect.fields(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "map", 5442204, true), "islands", 2031115262, true));
					while (i < keys.length) {
						string k = global::haxe.lang.Runtime.toString(keys[i]);
						++i;
						haxe.root.globals.context.storage.set_property( haxe.lang.Runtime.concat( "map.islands.", k), haxe.root.Reflect.field(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "map", 5442204, true), "islands", 2031115262, true), k));
					}
				}
				if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "map", 5442204, true),"dragons") ) {
					haxe.root.globals.context.storage.set_property("map.dragons", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
					int i = 0;
					haxe.root.Array<object> keys = haxe.root.Reflect.fields(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "map", 5442204, true), "dragons", 1901682432, true));
					while (i < keys.length) {
						string k = global::haxe.lang.Runtime.toString(keys[i]);
						++i;
						haxe.root.globals.context.storage.set_property( haxe.lang.Runtime.concat( "map.dragons.", k), haxe.root.Reflect.field(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "map", 5442204, true), "dragons", 1901682432, true), k));
					}
				}
				if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "map", 5442204, true),"crops") ) {
					haxe.root.globals.context.storage.set_property("map.crops", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
					int i = 0;
					haxe.root.Array<object> keys = haxe.root.Reflect.fields(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "map", 5442204, true), "crops", 1280990435, true));
					while (i < keys.length) {
						string k = global::haxe.lang.Runtime.toString(keys[i]);
						++i;
						haxe.root.globals.context.storage.set_property( haxe.lang.Runtime.concat( "map.crops.", k), haxe.root.Reflect.field(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "map", 5442204, true), "crops", 1280990435, true), k));
					}
				}
				// Squares are flattened two levels, and unlike archipelagos the leaf values are
				// kept. Squares {"s1": {"3_4": v}} gives "map.squares.s1" = {}, then
				// "map.squares.s1.3_4" = v.
				if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "map", 5442204, true),"squares") ) {
					haxe.root.globals.context.storage.set_property("map.squares", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
					int i = 0;
					haxe.root.Array<object> keys = haxe.root.Reflect.fields(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "map", 5442204, true), "squares", 2060355894, true));
					while (i < keys.length) {
						string k = global::haxe.lang.Runtime.toString(keys[i]);
						++i;
						haxe.root.globals.context.storage.set_property( haxe.lang.Runtime.concat( "map.squares.", k), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
						// Cached so the inner loop reads field names and values from the same
						// object without re-walking args each time.
						object square = haxe.root.Reflect.field(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "map", 5442204, true), "squares", 2060355894, true), k);
						int j = 0;
						haxe.root.Array<object> subKeys = haxe.root.Reflect.fields(square);
						while (j < subKeys.length) {
							string xy = global::haxe.lang.Runtime.toString(subKeys[j]);
							++j;
							haxe.root.globals.context.storage.set_property( haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat( "map.squares.", k), "."), xy), haxe.root.Reflect.field(square, xy));
						}
					}
				}
				// Two levels like archipelagos, with leaves set to true. Type "t" whose entry
				// holds {"17": ...} gives "map.item_type_index.t" = {} and then
				// "map.item_type_index.t.17" = true.
				if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "map", 5442204, true),"item_type_index") ) {
					haxe.root.globals.context.storage.set_property("map.item_type_index", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
					int i = 0;
					haxe.root.Array<object> keys = haxe.root.Reflect.fields(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "map", 5442204, true), "item_type_index", 630843257, true));
					while (i < keys.length) {
						string k = global::haxe.lang.Runtime.toString(keys[i]);
						++i;
						haxe.root.globals.context.storage.set_property( haxe.lang.Runtime.concat( "map.item_type_index.", k), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
						int j = 0;
						haxe.root.Array<object> subKeys = haxe.root.Reflect.fields(haxe.root.Reflect.field(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "map", 5442204, true), "item_type_index", 630843257, true), k));
						while (j < subKeys.length) {
							string itemId = global::haxe.lang.Runtime.toString(subKeys[j]);
							++j;
							haxe.root.globals.context.storage.set_property( haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat( "map.item_type_index.", k), "."), itemId), true);
						}
					}
				}
			}
			// forge_storage and craftable_armors are stored whole at top-level keys, with no reset
			// and no flattening.
			if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true),"forge_storage") ) {
				haxe.root.globals.context.storage.set_property("forge_storage", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "forge_storage", 1163144483, true));
			}
			if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true),"craftable_armors") ) {
				haxe.root.globals.context.storage.set_property("craftable_armors", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "craftable_armors", 1534409657, true));
			}
			// Only tournament and guild are read from globals. Each is written to "globals.<name>"
			// only if present.
			if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true),"globals") ) {
				if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "globals", 339281328, true),"tournament") ) {
					haxe.root.globals.context.storage.set_property("globals.tournament", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "globals", 339281328, true), "tournament", 1585520105, true));
				}
				if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "globals", 339281328, true),"guild") ) {
					haxe.root.globals.context.storage.set_property("globals.guild", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "globals", 339281328, true), "guild", 468435379, true));
				}
			}
			// Stored at the top-level key "guild_local", separate from both "guild" below and
			// "globals.guild" above.
			if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true),"guild_local") ) {
				haxe.root.globals.context.storage.set_property("guild_local", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "guild_local", 353147551, true));
			}
			// The top-level "guild" key is distinct from "globals.guild". A response can set
			// either or both.
			if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true),"guild") ) {
				haxe.root.globals.context.storage.set_property("guild", haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "gamedata", 1135618844, true), "guild", 468435379, true));
			}
		}
		/// <summary>
		/// Dynamic field lookup dispatches on the numeric hash. The one case handled here returns
		/// execute as a callable, and every other hash, including unknown names, goes to the base
		/// implementation with the same arguments.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			int _g = hash;
			switch (_g){
				case 1275922997:
				{
					// A new Closure bound to this instance is created on each lookup, so two
					// lookups return separate closure objects that both call execute on the same
					// object.
					return new haxe.lang.Closure(this, "execute", 1275922997);
				}
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Dynamic invocation dispatches on the same hash as __hx_getField. Only the execute case
		/// is handled here, and the rest defer to the base class.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, haxe.root.Array dynargs) {
			int _g = hash;
			switch (_g){
				case 1275922997:
				{
					// Only the first dynamic argument is passed on as args. Any further arguments
					// in dynargs are ignored.
					this.execute(dynargs[0]);
					break;
				}
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			// Reached only from the execute case. execute returns void, so the dynamic caller
			// receives null, while the default case returns whatever the base call gives.
			return null;
		}
		
		
	}
}

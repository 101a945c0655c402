/*
 * Implements the guild feature of a player's game state on top of a key-path storage: creating,
 * joining, leaving and removing guilds, kicks, role changes, invitations, entry and friendship
 * requests, chat and private messages, help requests with cooldowns, and announcements. Guild-wide
 * data sits under "guild." paths and per-player data under "guild_local."; every method reads and
 * writes those paths through the global context, not through instance fields. Most actions come in
 * trios: a can* method that throws a wrapped Error with a code, a send* method that validates and
 * queues a service call, and a receive* method that re-checks and applies the change.
 */
using System;

using haxe.lang;

namespace mimevel.modules {
	/// <summary>
	/// Holds no instance state of its own. Every member works against the global context's storage,
	/// defs, player, tracker and env, so two instances act on exactly the same data and the order
	/// of calls on the shared storage is what matters.
	/// </summary>
	public class Guild : global::haxe.lang.HxObject {
		
		/// <summary>
		/// Constructor taking an EmptyObject marker does nothing at all. It also skips
		/// __hx_ctor_mimevel_modules_Guild, which has no body anyway, so both construction paths
		/// give the same object.
		/// </summary>
		public Guild(global::haxe.lang.EmptyObject empty) {
		}
		
		
		/// <summary>
		/// Default constructor goes through the static initializer helper below, which is empty, so
		/// building a Guild has no side effects on storage.
		/// </summary>
		public Guild() {
			global::mimevel.modules.Guild.__hx_ctor_mimevel_modules_Guild(this);
		}
		
		/// <summary>
		/// Static constructor sets the type id string once, before any static or instance member of
		/// the class is first used.
		/// </summary>
		static Guild() {
			global::mimevel.modules.Guild.GuildHouse_TypeId = "guild_house";
		}
		
		
		/// <summary>
		/// Initializer body is empty; neither constructor leaves any set-up state behind.
		/// </summary>
		public static void __hx_ctor_mimevel_modules_Guild(global::mimevel.modules.Guild __hx_this) {
		}
		
		
		/// <summary>
		/// Type id string assigned in the static constructor. Nothing else in this class reads it.
		/// </summary>
		public static string GuildHouse_TypeId;
		
		/// <summary>
		/// Seeds the current guild chat with sample data and makes the current user the guild head
		/// if they have no member record yet. It writes an EntryEventMessage at chat key 1 and a
		/// HelpRequestMessage at key 2, reads both back, filters help messages, then appends an
		/// entry event and an entry request after the existing keys. Random values come from
		/// context.random, so names, levels and money differ on every call.
		/// </summary>
		public virtual void guildTestCall() {
			object testPlayInfo = default(object);
			// Sample player name is "testplayer" followed by random()*100 as text; a random value
			// of 0.5 gives "testplayer50".
			string str = global::haxe.lang.Runtime.concat("testplayer", global::haxe.lang.Runtime.toString(((object) (global::haxe.root.globals.context.random.get_random() * 100) )));
			object player = default(object);
			double level = global::haxe.root.globals.context.random.get_random() * 122;
			// Sample player object holds a true flag and two numbers: the random level, from 0 up
			// to 122, and a fixed 1e6. With random 0.5 the level is 61.
			player = new global::haxe.lang.DynamicObject(new int[]{949106671}, new object[]{true}, new int[]{1269811180, 1849674612}, new double[]{level, 1e+06});
			testPlayInfo = new global::haxe.lang.DynamicObject(new int[]{255878930, 1176749865}, new object[]{str, player}, new int[]{}, new double[]{});
			// Tags the object with a meta type through MetaType_Impl_.Set. The filtering loops in
			// this class and addPrivateMessage read that tag back with MetaType_Impl_.Get to pick
			// messages by kind.
			global::_MetaType.MetaType_Impl_.Set(testPlayInfo, "EntryEventMessage");
			
			object helpRequestParams = default(object);
			object helpedUsersIds = new global::haxe.root.Array<object>();
			// Help request parameters: an empty helper list, two null object slots, the resource
			// id "gold" and three zero amounts. createRequest fills in the requester and the
			// lifetime next.
			helpRequestParams = new global::haxe.lang.DynamicObject(new int[]{625575664, 1176749865, 1439963223, 1883627020}, new object[]{helpedUsersIds, default(object), default(object), "gold"}, new int[]{38080742, 82329030, 1345905429}, new double[]{((double) (0) ), ((double) (0) ), ((double) (0) )});
			// createRequest is given time 0, so this request's lifetime is counted from 0 rather
			// than from the current execution time.
			object helpRequest = this.createRequest<object>("HelpRequest", ((double) (0) ), helpRequestParams);
			
			object helpRequestMessage = default(object);
			// The message reuses the request's own Lifetime object, so createMessage keeps it and
			// the message and its request expire together.
			object lifetime = global::haxe.lang.Runtime.getField(helpRequest, "Lifetime", 1176749865, true);
			helpRequestMessage = new global::haxe.lang.DynamicObject(new int[]{833599086, 1176749865}, new object[]{helpRequest, lifetime}, new int[]{}, new double[]{});
			global::_MetaType.MetaType_Impl_.Set(helpRequestMessage, "HelpRequestMessage");
			global::_MetaType.MetaType_Impl_.Get(helpRequestMessage);
			
			// Fixed keys 1 and 2 overwrite whatever chat messages already sit under those ids.
			global::haxe.root.globals.context.storage.set_property("guild.Chat.Messages.1", testPlayInfo);
			global::haxe.root.globals.context.storage.set_property("guild.Chat.Messages.2", helpRequestMessage);
			
			// Reads back the two messages in the two styles used across the class: key 1 by its
			// full path, key 2 by fetching the whole message map and taking field "2".
			testPlayInfo = global::haxe.root.globals.context.storage.getProperty("guild.Chat.Messages.1", true);
			helpRequestMessage = global::haxe.root.Reflect.field(global::haxe.root.globals.context.storage.getProperty("guild.Chat.Messages", true), "2");
			
			// Builds a map holding only the HelpRequestMessage entries, keyed by their chat ids,
			// with the same filter clearMessages uses.
			object requestsList = global::haxe.root.globals.context.storage.getProperty("guild.Chat.Messages", true);
			object helpRequestsList = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			{
				int index = 0;
				// Keys are taken once, before the walk, so the loop visits the messages present at
				// this moment.
				global::haxe.root.Array<object> keys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(requestsList);
				while (index < keys.length) {
					string key = global::haxe.lang.Runtime.toString(keys[index]);
					++index;
					object message = global::haxe.root.Reflect.field(requestsList, key);
					// Selection is by meta type tag only; a message without a tag never matches.
					if (global::System.String.Equals(global::_MetaType.MetaType_Impl_.Get(message), "HelpRequestMessage")) {
						global::haxe.root.Reflect.setField(helpRequestsList, key, message);
					}
					
				}
				
			}
			
			// The second sample message uses the context's execution time, so unlike the first
			// help request its lifetime starts now.
			double execution_time = this.getTime();
			object appCenterMessageParams = default(object);
			string str1 = global::haxe.lang.Runtime.concat("ASDASDASD", global::haxe.lang.Runtime.toString(((object) (global::haxe.root.globals.context.random.get_random() * 100) )));
			object player1 = default(object);
			double level1 = global::haxe.root.globals.context.random.get_random() * 122;
			// Random money up to 1.22e6 takes the place of the fixed 1e6 used for the first sample
			// player.
			double money = global::haxe.root.globals.context.random.get_random() * 1.22e+06;
			player1 = new global::haxe.lang.DynamicObject(new int[]{949106671}, new object[]{true}, new int[]{1269811180, 1849674612}, new double[]{level1, money});
			appCenterMessageParams = new global::haxe.lang.DynamicObject(new int[]{255878930, 1176749865}, new object[]{str1, player1}, new int[]{}, new double[]{});
			// createMessage gives this an expiring lifetime only when
			// guild_messages.message_lifetimes lists "EntryEventMessage"; otherwise it gets a
			// non-expiring one.
			object appCenterMessage = this.createMessage<object>("EntryEventMessage", execution_time, appCenterMessageParams);
			// Next key is the number of chat keys plus one: with keys 1 and 2 present the message
			// is stored under 3.
			int chat_messages_len = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.root.globals.context.storage.getProperty("guild.Chat.Messages", true)).length;
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("guild.Chat.Messages.", global::haxe.lang.Runtime.toString(((object) (chat_messages_len + 1) ))), appCenterMessage);
			double time = global::haxe.root.globals.context.random.get_random() * 122;
			object entryRequestParams = default(object);
			string str2 = this.currentUserId();
			string str3 = this.currentGuildId();
			// Entry request marked Pending for the current guild id, or "no guild" when none is
			// linked; createRequest then sets RequesterId to the current user.
			entryRequestParams = new global::haxe.lang.DynamicObject(new int[]{389604849, 1060692540, 1176749865, 1439963223, 1658107054}, new object[]{"Pending", str3, default(object), str2, default(object)}, new int[]{}, new double[]{});
			// Request time is random()*122, a value from 0 up to 122, so this request's lifetime
			// start is not tied to the execution time.
			object entryRequest = this.createRequest<object>("EntryRequest", time, entryRequestParams);
			double time2 = this.getTime();
			object entryRequestMessageParams = default(object);
			object lifetime1 = global::haxe.lang.Runtime.getField(entryRequest, "Lifetime", 1176749865, true);
			entryRequestMessageParams = new global::haxe.lang.DynamicObject(new int[]{1142402333, 1176749865}, new object[]{entryRequest, lifetime1}, new int[]{}, new double[]{});
			object entryRequestMessage = this.createMessage<object>("EntryRequestMessage", time2, entryRequestMessageParams);
			// Counted again after the previous write, so the entry request message lands one key
			// past the entry event message, for example at 4.
			int chat_messages_len1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.root.globals.context.storage.getProperty("guild.Chat.Messages", true)).length;
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("guild.Chat.Messages.", global::haxe.lang.Runtime.toString(((object) (chat_messages_len1 + 1) ))), entryRequestMessage);
			
			// Final step guarantees the current user has a member record and holds the Head role.
			// The record and role are created only when no record exists; an existing record keeps
			// its role.
			bool has_guildmember = global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("guild.GuildMembers.", this.currentUserId()));
			if ( ! (has_guildmember) ) {
				this.createNewGuildMember(this.currentUserId());
				{
					this.setRole(this.currentUserId(), "Head");
				}
				
			}
			
		}
		
		/// <summary>
		/// Writes Head straight into the current user's record, going around canAssignNewRole: no
		/// existing Head is demoted and no role-change messages are posted.
		/// </summary>
		public virtual void debug_becomeHead() {
			this.setRole(this.currentUserId(), "Head");
		}
		
		/// <summary>
		/// Every expiry and cooldown check in the class measures against this value, the context's
		/// execution time, rather than a wall clock.
		/// </summary>
		public virtual double getTime() {
			return ((double) (global::haxe.root.globals.context.execution_time) );
		}
		
		/// <summary>
		/// Returns the record at guild.GuildMembers.&lt;current user id&gt;; callers read
		/// GuildRole, HelpRequestId, HelpsCount and UnassignedHelp from it.
		/// </summary>
		public virtual object currentGuildMember() {
			return global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("guild.GuildMembers.", this.currentUserId()), true);
		}
		
		/// <summary>
		/// The player id comes from player.social_id in storage. It is the key for member records,
		/// the RequesterId stamped on requests and the address for private messages.
		/// </summary>
		public virtual string currentUserId() {
			return global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.social_id", true));
		}
		
		/// <summary>
		/// Returns the fixed text "no guild" when there is no guild object, so an equality test
		/// against a real guild id is simply false instead of failing.
		/// </summary>
		public virtual string currentGuildId() {
			if (this.isInGuild()) {
				return global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("guild.GuildId", true));
			}
			else {
				return "no guild";
			}
			
		}
		
		/// <summary>
		/// 0 when not in a guild.
		/// </summary>
		public virtual int currentGuildType() {
			if (this.isInGuild()) {
				return global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("guild.GuildType", true));
			}
			else {
				return 0;
			}
			
		}
		
		/// <summary>
		/// -1 when not in a guild; getStatisticsInfo passes that value on as the level.
		/// </summary>
		public virtual int currentGuildLevel() {
			if (this.isInGuild()) {
				return global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("guild.Level", true));
			}
			else {
				return -1;
			}
			
		}
		
		/// <summary>
		/// Being in a guild is judged only by whether the "guild" path exists in storage, not by a
		/// member record; isGuildMemberOf adds that second test.
		/// </summary>
		public virtual bool isInGuild() {
			return global::haxe.root.globals.context.storage.has_property("guild");
		}
		
		/// <summary>
		/// True only when a guild is linked and its id equals guild_id exactly.
		/// </summary>
		public virtual bool linkedToGuild(string guild_id) {
			if (this.isInGuild()) {
				return global::System.String.Equals(guild_id, this.currentGuildId());
			}
			else {
				return false;
			}
			
		}
		
		/// <summary>
		/// False when no guild is linked, so a player without a guild is never treated as linked to
		/// another one.
		/// </summary>
		public virtual bool linkedToAnotherGuild(string guild_id) {
			if (this.isInGuild()) {
				return  ! (global::System.String.Equals(guild_id, this.currentGuildId()));
			}
			else {
				return false;
			}
			
		}
		
		/// <summary>
		/// Needs both conditions: the linked guild id matches and the current user has a record
		/// under guild.GuildMembers. The receive handlers use this to detect work already applied
		/// and return early.
		/// </summary>
		public virtual bool isGuildMemberOf(string guild_id) {
			if (this.linkedToGuild(guild_id)) {
				return this.hasGuildMember(this.currentUserId());
			}
			else {
				return false;
			}
			
		}
		
		/// <summary>
		/// Bundles the guild id, type and level for attaching to private messages; outside a guild
		/// the three values are "no guild", 0 and -1.
		/// </summary>
		public virtual object getStatisticsInfo() {
			string guildId = this.currentGuildId();
			int guildType = this.currentGuildType();
			int guildLevel = this.currentGuildLevel();
			return new global::haxe.lang.DynamicObject(new int[]{217529422}, new object[]{guildId}, new int[]{768546285, 1056685809}, new double[]{((double) (guildType) ), ((double) (guildLevel) )});
		}
		
		/// <summary>
		/// Calls queryFunction by reflection with no arguments, or with args as its single
		/// argument, and throws an Error carrying message and the returned text as its code unless
		/// the result is exactly "ok".
		/// </summary>
		public virtual void check(string message, object queryFunction, object args) {
			global::haxe.root.Array arguments = new global::haxe.root.Array<object>(new object[]{});
			if (args != default(object)) {
				// Push goes through the dynamic call path with an array holding args, so the
				// argument list ends up with args as its only element.
				global::haxe.lang.Runtime.callField(((object) (arguments) ), "push", 1247875546, ((global::haxe.root.Array) (new global::haxe.root.Array<object>(new object[]{args})) ));
			}
			
			// The call has no target object; the result is turned into text before the comparison,
			// so any non-text result is compared by its text form.
			string result = global::haxe.lang.Runtime.toString(global::haxe.root.Reflect.callMethod(default(object), queryFunction, arguments));
			if ( ! (global::System.String.Equals(result, "ok")) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(message, result));
			}
			
		}
		
		/// <summary>
		/// The four getDef_ helpers look up a fixed path under "guilds" in context.defs and return
		/// the result of copyObject on it. Callers read guild_help_request, guild_messages,
		/// guild_options and guild_emblem_textures through them.
		/// </summary>
		public virtual object getDef_GuildHelpRequest() {
			return global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"guilds", "guild_help_request"})));
		}
		
		
		public virtual object getDef_GuildMessages() {
			return global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"guilds", "guild_messages"})));
		}
		
		
		public virtual object getDef_GuildOptions() {
			return global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"guilds", "guild_options"})));
		}
		
		
		public virtual object getDef_GuildEmblemTextures() {
			return global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"guilds", "guild_emblem_textures"})));
		}
		
		
		/// <summary>
		/// Only the guild creation cost is checked here, by asking the player whether they hold
		/// that much game_balance; args is not read.
		/// </summary>
		public virtual void canCreateGuild(object args) {
			object p_test = default(object);
			p_test = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			// The cost is truncated to an int before the check, so a configured cost of 99.9 is
			// tested as 99.
			global::haxe.lang.Runtime.setField(p_test, "game_balance", 1048915087, ((object) (((int) (global::haxe.lang.Runtime.getField_f(this.getDef_GuildOptions(), "guild_creation_cost", 377464545, true)) )) ));
			if ( ! (global::haxe.root.globals.context.player.have_resources(p_test)) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Not enough money to buy guild", "not_enough_resources"));
			}
			
		}
		
		
		/// <summary>
		/// Validates locally, then queues the guild_create service with args unchanged and no
		/// target id.
		/// </summary>
		public virtual void sendCreateGuild(object args) {
			this.canCreateGuild(args);
			this.createService("guild_create", args, default(string));
		}
		
		
		/// <summary>
		/// Applies a created guild: it re-checks the cost, copies name, description, emblem, type
		/// and minimum entry level into guild.*, makes the current user a member with the Head
		/// role, charges the creation cost and logs the creation.
		/// </summary>
		public virtual void receiveCreateGuild(object args) {
			this.canCreateGuild(args);
			global::haxe.root.globals.context.storage.set_property("guild.Name", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "Name", 869834347, true)));
			global::haxe.root.globals.context.storage.set_property("guild.Description", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "Description", 1129291996, true)));
			global::haxe.root.globals.context.storage.set_property("guild.Emblem", global::haxe.lang.Runtime.getField(args, "Emblem", 442914106, true));
			// GuildType and MinimumEntryLevel are truncated to ints before they are stored.
			global::haxe.root.globals.context.storage.set_property("guild.GuildType", ((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "GuildType", 768546285, true)) )) ));
			global::haxe.root.globals.context.storage.set_property("guild.MinimumEntryLevel", ((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "MinimumEntryLevel", 1600800512, true)) )) ));
			string userId = this.currentUserId();
			// The new record starts as GuildMember; the Head role is written right after, so the
			// creator is the only Head.
			this.createNewGuildMember(userId);
			{
				this.setRole(userId, "Head");
			}
			
			// Reads the cost from defs again and deducts it from game balance with the CreateGuild
			// reason.
			int price_in_game_balance = ((int) (global::haxe.lang.Runtime.getField_f(this.getDef_GuildOptions(), "guild_creation_cost", 377464545, true)) );
			global::haxe.root.globals.context.player.reduce_game_balance(price_in_game_balance, global::mimevel.modules._Reason.Reason_Impl_.CreateGuild());
			global::haxe.root.globals.context.tracker.logGuild_CreateGuild(args);
		}
		
		
		/// <summary>
		/// Joining an open guild requires that no guild is linked yet and that InvitingGuildId is
		/// present.
		/// </summary>
		public virtual void canJoinOpenGuild(object args) {
			if (this.isInGuild()) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("User has guild", "user_has_guild"));
			}
			
			// Only a null guild id is refused at this point; any non-null text passes.
			if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "InvitingGuildId", 935999912, true)), default(string))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Guild is null", "wrong_guild_id"));
			}
			
		}
		
		
		/// <summary>
		/// Stamps the joiner and EntryWay "self" onto the caller's own args object, then sends
		/// guild_joinOpen. sendEnterGuild targets IncomerId, which here is the current user, so
		/// createService adds no target_id.
		/// </summary>
		public virtual void sendJoinOpenGuild(object args) {
			this.canJoinOpenGuild(args);
			global::haxe.lang.Runtime.setField(args, "IncomerId", 917798148, this.currentUserId());
			global::haxe.lang.Runtime.setField(args, "EntryWay", 505606141, "self");
			this.sendEnterGuild("guild_joinOpen", args);
		}
		
		
		/// <summary>
		/// Returns without change if the user is already a member of InvitingGuildId, so a repeated
		/// delivery does not add the member twice; otherwise enterGuild runs its own checks and
		/// writes.
		/// </summary>
		public virtual void receiveJoinOpenGuild(object args) {
			if (this.isGuildMemberOf(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "InvitingGuildId", 935999912, true)))) {
				return ;
			}
			
			this.enterGuild(args);
		}
		
		
		/// <summary>
		/// Looks the invitation up by MessageId through getMessage, which itself throws when the
		/// message is missing or expired. Then it checks the request's own lifetime, that the
		/// request is still Pending, that the reply is Accepted or Rejected, and that accepting
		/// would not clash with another linked guild.
		/// </summary>
		public virtual void canRespondInvite(object args) {
			object invitationRequest = global::haxe.lang.Runtime.getField(this.getMessage<object>(((int) (global::haxe.lang.Runtime.getField_f(args, "MessageId", 1257411938, true)) )), "InvitationRequest", 1469064726, true);
			if (this.requestExpired(invitationRequest)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("InvitationRequest with id:", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "MessageId", 1257411938, true)) )) ))), " expired"), "request_expired"));
			}
			
			// A request already answered in any way, Accepted, Rejected or otherwise, is refused
			// with already_done.
			if ( ! (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(invitationRequest, "State", 389604849, true)), "Pending")) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Request already in state ", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(invitationRequest, "State", 389604849, true))), "already_done"));
			}
			
			if ( ! (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "State", 389604849, true)), "Accepted")) && ! (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "State", 389604849, true)), "Rejected")) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Invalid respond state ", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "State", 389604849, true))), "invalid_response_state"));
			}
			
			// A rejection is allowed even while linked to another guild; only an acceptance is
			// blocked.
			if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "State", 389604849, true)), "Accepted") && this.linkedToAnotherGuild(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "InvitingGuildId", 935999912, true)))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("UserHasGuild", "user_has_guild"));
			}
			
		}
		
		
		/// <summary>
		/// The responder becomes the incomer with EntryWay "invite"; the guild_respondInvite
		/// service carries the reply, and the tracker log runs after the send.
		/// </summary>
		public virtual void sendRespondInvite(object args) {
			this.canRespondInvite(args);
			global::haxe.lang.Runtime.setField(args, "IncomerId", 917798148, this.currentUserId());
			global::haxe.lang.Runtime.setField(args, "EntryWay", 505606141, "invite");
			this.sendEnterGuild("guild_respondInvite", args);
			global::haxe.root.globals.context.tracker.logGuild_InviteResponded(args);
		}
		
		
		/// <summary>
		/// Receive side of an invitation reply. If the user already belongs to the inviting guild,
		/// the invitation message is dropped with safeRemoveMessage, which tolerates a message
		/// already gone. Otherwise it re-validates, enters the guild on acceptance, deletes the
		/// invitation and tells the invitor.
		/// </summary>
		public virtual void receiveRespondInvite(object args) {
			if (this.isGuildMemberOf(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "InvitingGuildId", 935999912, true)))) {
				this.safeRemoveMessage(((int) (global::haxe.lang.Runtime.getField_f(args, "MessageId", 1257411938, true)) ));
				return ;
			}
			
			this.canRespondInvite(args);
			if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "State", 389604849, true)), "Accepted")) {
				this.enterGuild(args);
			}
			
			// The message is fetched before its removal because the invitation request inside it
			// is needed for the reply below.
			object request_message = this.getMessage<object>(((int) (global::haxe.lang.Runtime.getField_f(args, "MessageId", 1257411938, true)) ));
			this.removeMessage(((int) (global::haxe.lang.Runtime.getField_f(args, "MessageId", 1257411938, true)) ));
			// Passes the stored request, the chosen state and the reply time from args.
			this.sendInviteRespondMessages(global::haxe.lang.Runtime.getField(request_message, "InvitationRequest", 1469064726, true), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "State", 389604849, true)), global::haxe.lang.Runtime.getField_f(args, "Time", 936769581, true));
		}
		
		
		/// <summary>
		/// Writes the state into the request object and wraps it in an InvitationResponseMessage
		/// whose lifetime slot is null, so createMessage assigns one. The private message goes to
		/// the request's InvitorId and also carries guild statistics and the current user id.
		/// </summary>
		public virtual void sendInviteRespondMessages(object request, string state, double time) {
			global::haxe.lang.Runtime.setField(request, "State", 389604849, state);
			object eventMessage = this.createMessage<object>("InvitationResponseMessage", time, new global::haxe.lang.DynamicObject(new int[]{1176749865, 1469064726}, new object[]{default(object), request}, new int[]{}, new double[]{}));
			// Reply time from the caller is used both for the message lifetime and for the
			// envelope time.
			object args2 = new global::haxe.lang.DynamicObject(new int[]{341171346, 518036817, 1170201360, 1734499751}, new object[]{global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(request, "InvitorId", 1964135642, true)), this.getStatisticsInfo(), this.currentUserId(), eventMessage}, new int[]{936769581}, new double[]{time});
			this.sendPrivateMessage(args2);
		}
		
		
		/// <summary>
		/// Guild side answering an entry request: the answering member must be allowed to accept
		/// the incomer (canAcceptUser), an acceptance needs a free slot, and the stored request
		/// must be unexpired and Pending with a reply of Accepted or Rejected. A rejection skips
		/// the free-slot test.
		/// </summary>
		public virtual void canRespondRequestEntry(object args) {
			this.canAcceptUser(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "IncomerId", 917798148, true)));
			if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "State", 389604849, true)), "Accepted") && ! (this.guildHasPlace())) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("No place in guild:", "no_place"));
			}
			
			// getMessage throws message_not_found or message_expired before the request's own
			// lifetime is checked.
			object entryRequest = global::haxe.lang.Runtime.getField(this.getMessage<object>(((int) (global::haxe.lang.Runtime.getField_f(args, "MessageId", 1257411938, true)) )), "EntryRequest", 1142402333, true);
			if (this.requestExpired(entryRequest)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("EntryRequest with id:", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "MessageId", 1257411938, true)) )) ))), " expired"), "request_expired"));
			}
			
			if ( ! (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(entryRequest, "State", 389604849, true)), "Pending")) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Request already in state ", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(entryRequest, "State", 389604849, true))), "already_done"));
			}
			
			if ( ! (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "State", 389604849, true)), "Accepted")) && ! (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "State", 389604849, true)), "Rejected")) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Invalid respond state ", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "State", 389604849, true))), "invalid_response_state"));
			}
			
		}
		
		
		/// <summary>
		/// Marks the stored entry request as handled by the current member with the chosen state,
		/// deletes its chat message, then forwards the updated request to the requester, who is set
		/// as IncomerId and target. EntryWay "request" makes enterGuild skip the EntryMineMessage.
		/// </summary>
		public virtual void sendRespondRequestEntry(object args) {
			this.canRespondRequestEntry(args);
			object request = global::haxe.lang.Runtime.getField(this.getMessage<object>(((int) (global::haxe.lang.Runtime.getField_f(args, "MessageId", 1257411938, true)) )), "EntryRequest", 1142402333, true);
			global::haxe.lang.Runtime.setField(request, "SeizedByMemberId", 1658107054, this.currentUserId());
			global::haxe.lang.Runtime.setField(request, "State", 389604849, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "State", 389604849, true)));
			// The chat message is removed before sending, so a second answer to the same request
			// fails in getMessage with message_not_found.
			this.removeMessage(((int) (global::haxe.lang.Runtime.getField_f(args, "MessageId", 1257411938, true)) ));
			global::haxe.lang.Runtime.setField(args, "EntryRequest", 1142402333, request);
			// The incomer is taken from the request's RequesterId, not from any IncomerId the
			// caller supplied, which is overwritten here.
			global::haxe.lang.Runtime.setField(args, "IncomerId", 917798148, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(request, "RequesterId", 1439963223, true)));
			global::haxe.lang.Runtime.setField(args, "EntryWay", 505606141, "request");
			this.sendEnterGuild("guild_respondRequest", args);
			global::haxe.root.globals.context.tracker.logGuild_EntryRequestResponded(args);
		}
		
		
		/// <summary>
		/// Requester side: returns without change when already a member; otherwise checks the state
		/// again, enters the guild only on Accepted, and sends an EntryResponseMessage to the
		/// RequesterId in the forwarded request. A Rejected reply still sends the response message.
		/// </summary>
		public virtual void receiveRespondRequestEntry(object args) {
			if (this.isGuildMemberOf(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "InvitingGuildId", 935999912, true)))) {
				return ;
			}
			
			object entryRequest = global::haxe.lang.Runtime.getField(args, "EntryRequest", 1142402333, true);
			// The state is validated again on this side from the forwarded args alone.
			if (( ! (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "State", 389604849, true)), "Accepted")) && ! (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "State", 389604849, true)), "Rejected")) )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Invalid respond state ", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "State", 389604849, true))), "invalid_response_state"));
			}
			
			if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "State", 389604849, true)), "Accepted")) {
				this.enterGuild(args);
			}
			
			// Response message time comes from args.Time, so it matches the time stamped by the
			// answering side.
			object entryResponseMessage = this.createMessage<object>("EntryResponseMessage", global::haxe.lang.Runtime.getField_f(args, "Time", 936769581, true), new global::haxe.lang.DynamicObject(new int[]{1142402333, 1176749865}, new object[]{entryRequest, default(object)}, new int[]{}, new double[]{}));
			object args2 = new global::haxe.lang.DynamicObject(new int[]{341171346, 518036817, 1170201360, 1734499751}, new object[]{global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(entryRequest, "RequesterId", 1439963223, true)), this.getStatisticsInfo(), this.currentUserId(), entryResponseMessage}, new int[]{936769581}, new double[]{global::haxe.lang.Runtime.getField_f(args, "Time", 936769581, true)});
			this.sendPrivateMessage(args2);
		}
		
		
		/// <summary>
		/// Kick rules: the caller must be a member of args.GuildId, cannot kick self, and the
		/// target must exist. A Head may kick any role; an Elder may kick a Mentor or GuildMember;
		/// every other pairing throws not_allowed. Example: an Elder kicking another Elder throws
		/// "Kicking of Elder not allowed for Elder".
		/// </summary>
		public virtual void canKick(object args) {
			if ( ! (this.isInGuild()) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("You are not in guild", "user_has_no_guild"));
			}
			
			// Covers a stale GuildId in args as well as a missing member record for the caller.
			if ( ! (this.isGuildMemberOf(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "GuildId", 217529422, true)))) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Wrong guild:", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "GuildId", 217529422, true))), "wrong_guild_id"));
			}
			
			string userId = this.currentUserId();
			string kickedId = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "KickedId", 1146658048, true));
			if (global::System.String.Equals(kickedId, userId)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Cant kick self. kickedId:", kickedId), " userId:"), userId), "self_action"));
			}
			
			if ( ! (this.hasGuildMember(kickedId)) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Kicked user not found. kickedId:", kickedId), "user_not_found"));
			}
			
			object seizedByMember = this.currentGuildMember();
			object kickedMember = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("guild.GuildMembers.", kickedId), true);
			// Head passes for every target role without further tests.
			if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(seizedByMember, "GuildRole", 745868969, true)), "Head")) {
				return ;
			}
			
			if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(seizedByMember, "GuildRole", 745868969, true)), "Elder")) {
				if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(kickedMember, "GuildRole", 745868969, true)), "Mentor") || global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(kickedMember, "GuildRole", 745868969, true)), "GuildMember")) {
					return ;
				}
				
			}
			
			throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Kicking of ", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(kickedMember, "GuildRole", 745868969, true))), " not allowed for "), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(seizedByMember, "GuildRole", 745868969, true))), "not_allowed"));
		}
		
		
		/// <summary>
		/// Builds fresh service args from the current guild id, the kicked id, the current user as
		/// kicker and args.Time, so other fields of the caller's args are not forwarded.
		/// </summary>
		public virtual void sendKick(object args) {
			this.canKick(args);
			object kickArgs = new global::haxe.lang.DynamicObject(new int[]{217529422, 1146658048, 2053655284}, new object[]{this.currentGuildId(), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "KickedId", 1146658048, true)), this.currentUserId()}, new int[]{936769581}, new double[]{global::haxe.lang.Runtime.getField_f(args, "Time", 936769581, true)});
			this.createService("guild_kick", kickArgs, default(string));
		}
		
		
		/// <summary>
		/// Marks args IsSkippable when the context lists the service as skippable, adds target_id
		/// only for a non-null target that differs from the current user, logs, and hands off to
		/// env.createService. The flags are written onto the object passed in, so callers' args
		/// gain these fields.
		/// </summary>
		public virtual void createService(string serviceName, object serviceArgs, string targetId) {
			object args = serviceArgs;
			if (global::haxe.root.globals.context.isSkippableService(serviceName)) {
				global::haxe.lang.Runtime.setField(args, "IsSkippable", 13283777, true);
			}
			
			// A target equal to the current user is treated the same as no target.
			if ( ! (global::System.String.Equals(targetId, default(string))) && ! (global::System.String.Equals(targetId, this.currentUserId())) ) {
				global::haxe.lang.Runtime.setField(args, "target_id", 1765779273, targetId);
			}
			
			global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("createService ", serviceName), " "), global::haxe.root.Std.@string(args)));
			global::haxe.root.globals.context.env.createService(serviceName, args);
		}
		
		
		/// <summary>
		/// Apply side of a kick: it stops without change if the current user is no longer in that
		/// guild or the target is already gone, re-runs canKick, removes the member, and posts a
		/// shared KickedEventMessage plus a private KickedPrivateMessage to the kicked player, all
		/// stamped with args.Time.
		/// </summary>
		public virtual void receiveKick(object args) {
			if ( ! (this.isGuildMemberOf(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "GuildId", 217529422, true)))) ) {
				return ;
			}
			
			string kickedId = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "KickedId", 1146658048, true));
			if ( ! (this.hasGuildMember(kickedId)) ) {
				return ;
			}
			
			this.canKick(args);
			// removeGuildMember returns false if the record disappeared between the checks; no
			// messages are sent then.
			if ( ! (this.removeGuildMember(kickedId)) ) {
				return ;
			}
			
			// seizedById is the current user, named as the kicker in both messages.
			string seizedById = this.currentUserId();
			this.addSharedMessage(this.createMessage<object>("KickedEventMessage", global::haxe.lang.Runtime.getField_f(args, "Time", 936769581, true), new global::haxe.lang.DynamicObject(new int[]{1146658048, 1176749865, 2053655284}, new object[]{kickedId, default(object), seizedById}, new int[]{}, new double[]{})));
			object privateMessage = this.createMessage<object>("KickedPrivateMessage", global::haxe.lang.Runtime.getField_f(args, "Time", 936769581, true), new global::haxe.lang.DynamicObject(new int[]{217529422, 1146658048, 1176749865, 2053655284}, new object[]{this.currentGuildId(), kickedId, default(object), seizedById}, new int[]{}, new double[]{}));
			object args2 = new global::haxe.lang.DynamicObject(new int[]{341171346, 518036817, 1170201360, 1734499751}, new object[]{kickedId, this.getStatisticsInfo(), seizedById, privateMessage}, new int[]{936769581}, new double[]{global::haxe.lang.Runtime.getField_f(args, "Time", 936769581, true)});
			this.sendPrivateMessage(args2);
			global::haxe.root.globals.context.tracker.logGuild_GuildKick();
		}
		
		
		/// <summary>
		/// Leaving requires membership of args.GuildId and a role other than Head; a Head has to
		/// hand the role over first.
		/// </summary>
		public virtual void canLeaveGuild(object args) {
			if ( ! (this.isInGuild()) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("You are not in guild", "user_has_no_guild"));
			}
			
			if ( ! (this.isGuildMemberOf(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "GuildId", 217529422, true)))) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Wrong guild:", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "GuildId", 217529422, true))), "wrong_guild_id"));
			}
			
			if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(this.currentGuildMember(), "GuildRole", 745868969, true)), "Head")) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Choose new head first", "not_allowed"));
			}
			
		}
		
		
		/// <summary>
		/// GuildId in args is overwritten with the current guild id after validation, so the
		/// service always names the linked guild.
		/// </summary>
		public virtual void sendLeaveGuild(object args) {
			this.canLeaveGuild(args);
			global::haxe.lang.Runtime.setField(args, "GuildId", 217529422, this.currentGuildId());
			this.createService("guild_leave", args, default(string));
		}
		
		
		/// <summary>
		/// Apply side: returns without change when not a member, re-validates, removes the current
		/// user's record, which also drops their help and entry request messages, and posts a
		/// shared LeavingEventMessage plus a private copy for the leaver.
		/// </summary>
		public virtual void receiveLeaveGuild(object args) {
			if ( ! (this.isGuildMemberOf(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "GuildId", 217529422, true)))) ) {
				return ;
			}
			
			this.canLeaveGuild(args);
			string leavingMemberId = this.currentUserId();
			if ( ! (this.removeGuildMember(leavingMemberId)) ) {
				return ;
			}
			
			this.addSharedMessage(this.createMessage<object>("LeavingEventMessage", global::haxe.lang.Runtime.getField_f(args, "Time", 936769581, true), new global::haxe.lang.DynamicObject(new int[]{1176749865, 1314655202}, new object[]{default(object), leavingMemberId}, new int[]{}, new double[]{})));
			object privateMessage = this.createMessage<object>("LeavingPrivateMessage", global::haxe.lang.Runtime.getField_f(args, "Time", 936769581, true), new global::haxe.lang.DynamicObject(new int[]{594275079, 1176749865, 1314655202}, new object[]{this.currentGuildId(), default(object), leavingMemberId}, new int[]{}, new double[]{}));
			// Receiver and sender are both the leaving member, so sendPrivateMessage stores it
			// locally instead of calling a service.
			object args2 = new global::haxe.lang.DynamicObject(new int[]{341171346, 518036817, 1170201360, 1734499751}, new object[]{leavingMemberId, this.getStatisticsInfo(), leavingMemberId, privateMessage}, new int[]{936769581}, new double[]{global::haxe.lang.Runtime.getField_f(args, "Time", 936769581, true)});
			this.sendPrivateMessage(args2);
			global::haxe.root.globals.context.tracker.logGuild_GuildLeft();
		}
		
		
		/// <summary>
		/// Removal is allowed only for a Head who is the sole member, membersCount &lt;= 1; every
		/// other case throws guild_is_not_empty, including a non-Head in a one-member guild.
		/// </summary>
		public virtual void canRemoveGuild(object args) {
			if ( ! (this.isInGuild()) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("You are not in guild", "user_has_no_guild"));
			}
			
			if ( ! (this.isGuildMemberOf(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "GuildId", 217529422, true)))) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Wrong guild:", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "GuildId", 217529422, true))), "wrong_guild_id"));
			}
			
			object seizedByMember = this.currentGuildMember();
			// Counts member records by the field names of guild.GuildMembers.
			int membersCount = global::haxe.root.Reflect.fields(global::haxe.root.globals.context.storage.getProperty("guild.GuildMembers", true)).length;
			if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(seizedByMember, "GuildRole", 745868969, true)), "Head") && membersCount <= 1) {
				return ;
			}
			
			throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Guild is not empty. Current membersCount:", global::haxe.lang.Runtime.toString(((object) (membersCount) ))), "guild_is_not_empty"));
		}
		
		
		/// <summary>
		/// Same pattern as leaving: validate, pin GuildId to the linked guild, queue guild_remove.
		/// </summary>
		public virtual void sendRemoveGuild(object args) {
			this.canRemoveGuild(args);
			global::haxe.lang.Runtime.setField(args, "GuildId", 217529422, this.currentGuildId());
			this.createService("guild_remove", args, default(string));
		}
		
		
		/// <summary>
		/// Apply side removes the Head's own record, then walks every chat message key and deletes
		/// each one through removeMessage.
		/// </summary>
		public virtual void receiveRemoveGuild(object args) {
			if ( ! (this.isGuildMemberOf(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "GuildId", 217529422, true)))) ) {
				return ;
			}
			
			this.canRemoveGuild(args);
			this.removeGuildMember(this.currentUserId());
			{
				int index = 0;
				global::haxe.root.Array<object> keys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.root.globals.context.storage.getProperty("guild.Chat.Messages", true));
				while (index < keys.length) {
					string key = global::haxe.lang.Runtime.toString(keys[index]);
					++index;
					// Chat keys are numeric text; parseInt turns them back into the int ids
					// removeMessage expects, and the shared path is checked first so they resolve
					// there.
					this.removeMessage(global::haxe.root.Std.parseInt(key).value);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Captures the guild object before any write so the tracker receives the old state
		/// together with the new args; Name and Emblem are not changed here.
		/// </summary>
		public virtual void change(object args) {
			object lastGuild = global::haxe.root.globals.context.storage.getProperty("guild", true);
			global::haxe.root.globals.context.storage.set_property("guild.Description", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "Description", 1129291996, true)));
			global::haxe.root.globals.context.storage.set_property("guild.MinimumEntryLevel", ((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "MinimumEntryLevel", 1600800512, true)) )) ));
			global::haxe.root.globals.context.storage.set_property("guild.GuildType", ((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "GuildType", 768546285, true)) )) ));
			global::haxe.root.globals.context.tracker.logGuild_GuildChange(lastGuild, args);
		}
		
		
		/// <summary>
		/// Role assignment rules: no self-assignment, both users need member records, and the
		/// target must not already hold the new role. A Head naming a new Head passes at once;
		/// otherwise hasRightsToChangeRole decides, and checkGuildHasPlaceFor enforces the per-role
		/// cap.
		/// </summary>
		public virtual void canAssignNewRole(object args) {
			string assignedTo_id = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "UserId", 1988341542, true));
			string newRole = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "GuildRole", 745868969, true));
			string assignedBy_id = this.currentUserId();
			if (global::System.String.Equals(assignedBy_id, assignedTo_id)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Can't assign role to self", "self_action"));
			}
			
			if ( ! (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("guild.GuildMembers.", assignedBy_id))) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("seizedBy_id:", assignedBy_id), " user not found"), "user_not_found"));
			}
			
			if ( ! (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("guild.GuildMembers.", assignedTo_id))) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("user_id:", assignedTo_id), " user not found"), "user_not_found"));
			}
			
			object assignedToMember = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("guild.GuildMembers.", assignedTo_id), true);
			object assignedByMember = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("guild.GuildMembers.", assignedBy_id), true);
			// Assigning the role a member already has is refused with already_done.
			if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(assignedToMember, "GuildRole", 745868969, true)), newRole)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("user already has such role: ", newRole), "already_done"));
			}
			
			// The Head handover returns before the role cap check, so max_users for Head is never
			// consulted for it.
			if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(assignedByMember, "GuildRole", 745868969, true)), "Head") && global::System.String.Equals(newRole, "Head")) {
				return ;
			}
			
			if ( ! (this.hasRightsToChangeRole(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(assignedByMember, "GuildRole", 745868969, true)), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(assignedToMember, "GuildRole", 745868969, true)), newRole)) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(string.Empty, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(assignedByMember, "GuildRole", 745868969, true))), " cant change role of "), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(assignedToMember, "GuildRole", 745868969, true))), "not_allowed"));
			}
			
			this.checkGuildHasPlaceFor(newRole);
		}
		
		
		/// <summary>
		/// A Head may change anyone to anything; an Elder may only move Mentor or GuildMember
		/// members between Mentor and GuildMember; every other changer role gets false. Example: an
		/// Elder promoting a GuildMember to Elder returns false.
		/// </summary>
		public virtual bool hasRightsToChangeRole(string changerRole, string currentMemberRole, string newRole) {
			if (global::System.String.Equals(changerRole, "Head")) {
				return true;
			}
			
			if (global::System.String.Equals(changerRole, "Elder")) {
				if (global::System.String.Equals(newRole, "Mentor") || global::System.String.Equals(newRole, "GuildMember")) {
					if (global::System.String.Equals(currentMemberRole, "Mentor") || global::System.String.Equals(currentMemberRole, "GuildMember")) {
						return true;
					}
					
				}
				
			}
			
			return false;
		}
		
		
		/// <summary>
		/// True while the member count is below max_members: with max_members 30 and 30 records the
		/// guild is full.
		/// </summary>
		public virtual bool guildHasPlace() {
			object guildOptions = this.getDef_GuildOptions();
			// Runtime.compare on the two boxed ints is a numeric comparison; below zero means
			// strictly fewer members than the cap.
			return global::haxe.lang.Runtime.compare(((object) (global::haxe.root.Reflect.fields(global::haxe.root.globals.context.storage.getProperty("guild.GuildMembers", true)).length) ), ((object) (((int) (global::haxe.lang.Runtime.getField_f(guildOptions, "max_members", 1883034878, true)) )) )) < 0;
		}
		
		
		/// <summary>
		/// Counts members whose GuildRole equals role and throws no_place once the count reaches
		/// max_users[role]. Example: a max of 2 for Elder with two Elders already present gives 2
		/// &gt;= 2, so a third is refused.
		/// </summary>
		public virtual void checkGuildHasPlaceFor(string role) {
			object guildOptions = this.getDef_GuildOptions();
			object guildMembers = global::haxe.root.globals.context.storage.getProperty("guild.GuildMembers", true);
			int roleCount = 0;
			{
				int index = 0;
				global::haxe.root.Array<object> memberIds = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(guildMembers);
				while (index < memberIds.length) {
					string memberId = global::haxe.lang.Runtime.toString(memberIds[index]);
					++index;
					if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.field(guildMembers, memberId), "GuildRole", 745868969, true)), role)) {
						roleCount++;
					}
					
				}
				
			}
			
			// The cap is the entry named after the role inside guild_options.max_users.
			global::haxe.lang.Null<int> roleMaxCount = global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(guildOptions, "max_users", 554718381, true), role));
			if (roleCount >= roleMaxCount.@value) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("No more place in guild for:", role), " max_users["), role), "] = "), global::haxe.lang.Runtime.toString(roleMaxCount.toDynamic())), "no_place"));
			}
			
		}
		
		
		/// <summary>
		/// Re-runs validation, then applies it. On a Head handover the current Head first becomes
		/// GuildMember and gets role-change messages for that, so the guild ends up with one Head;
		/// then the target's previous role is read and replaced and a second set of messages is
		/// sent.
		/// </summary>
		public virtual void assignNewRole(object args) {
			this.canAssignNewRole(args);
			string assignedTo_id = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "UserId", 1988341542, true));
			string newRole = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "GuildRole", 745868969, true));
			string assignedBy_id = this.currentUserId();
			object assignedByMember = this.currentGuildMember();
			// Detects a Head handing the Head role over, the same condition canAssignNewRole lets
			// through early.
			if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(assignedByMember, "GuildRole", 745868969, true)), "Head") && global::System.String.Equals(newRole, "Head")) {
				string prevRole = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(assignedByMember, "GuildRole", 745868969, true));
				string memberRole = "GuildMember";
				this.setRole(this.currentUserId(), memberRole);
				this.sendChangeRoleMessages(assignedBy_id, assignedBy_id, prevRole, memberRole, this.getTime());
			}
			
			// The target record is read after any self-demotion, so prevRole1 is the target's role
			// before this call.
			object assignedToMember = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("guild.GuildMembers.", assignedTo_id), true);
			string prevRole1 = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(assignedToMember, "GuildRole", 745868969, true));
			this.setRole(assignedTo_id, newRole);
			this.sendChangeRoleMessages(assignedBy_id, assignedTo_id, prevRole1, newRole, this.getTime());
		}
		
		
		/// <summary>
		/// Logs the new role, posts a shared RoleChangingEventMessage and sends a
		/// RoleChangingPrivateMessage to the affected user; both carry the new role, the old role
		/// and who made the change. When user_id is the current user, sendPrivateMessage stores the
		/// private copy locally.
		/// </summary>
		public virtual void sendChangeRoleMessages(string seizedBy_id, string user_id, string oldRole, string newRole, double time) {
			global::haxe.root.globals.context.tracker.logGuild_RoleAssigned(newRole);
			this.addSharedMessage(this.createMessage<object>("RoleChangingEventMessage", time, new global::haxe.lang.DynamicObject(new int[]{658122120, 1176749865, 1221378006, 1313126301, 2053655284}, new object[]{user_id, default(object), newRole, oldRole, seizedBy_id}, new int[]{}, new double[]{})));
			object privateMessage = this.createMessage<object>("RoleChangingPrivateMessage", time, new global::haxe.lang.DynamicObject(new int[]{217529422, 658122120, 1176749865, 1221378006, 1313126301, 2053655284}, new object[]{this.currentGuildId(), user_id, default(object), newRole, oldRole, seizedBy_id}, new int[]{}, new double[]{}));
			object args = new global::haxe.lang.DynamicObject(new int[]{341171346, 518036817, 1170201360, 1734499751}, new object[]{user_id, this.getStatisticsInfo(), seizedBy_id, privateMessage}, new int[]{936769581}, new double[]{time});
			this.sendPrivateMessage(args);
		}
		
		
		/// <summary>
		/// Writes only the GuildRole field of the member record; it does not check that the record
		/// exists.
		/// </summary>
		public virtual void setRole(string user_id, string role) {
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("guild.GuildMembers.", user_id), ".GuildRole"), role);
		}
		
		
		/// <summary>
		/// New member record: the current guild id, role GuildMember, an empty UnassignedHelp map,
		/// HelpRequestId -1 and HelpsCount 0. It replaces any existing record for that user. Shared
		/// ids from getNextSharedId start at 1, so -1 points at no chat message.
		/// </summary>
		public virtual void createNewGuildMember(string user_id) {
			object member = default(object);
			member = new global::haxe.lang.DynamicObject(new int[]{217529422, 745868969, 1471414824}, new object[]{this.currentGuildId(), "GuildMember", new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{})}, new int[]{1172106729, 2037870845}, new double[]{ - (1), ((double) (0) )});
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("guild.GuildMembers.", user_id), member);
		}
		
		
		public virtual bool hasGuildMember(string user_id) {
			return global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("guild.GuildMembers.", user_id));
		}
		
		
		/// <summary>
		/// Returns false when there is no record; otherwise it first removes that user's help and
		/// entry request messages through clearMessages, then writes null over the record path.
		/// </summary>
		public virtual bool removeGuildMember(string user_id) {
			if (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("guild.GuildMembers.", user_id))) {
				// Messages are cleared before the record so clearMessages still runs while the
				// member exists.
				this.clearMessages(user_id);
				global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("guild.GuildMembers.", user_id), default(object));
				return true;
			}
			else {
				return false;
			}
			
		}
		
		
		/// <summary>
		/// Checks the shared chat path first and the private path second, so an id present in both
		/// resolves to the shared message. Missing ids throw message_not_found, expired messages
		/// throw message_expired, and the result is cast to T.
		/// </summary>
		public virtual T getMessage<T>(int message_id) {
			object message = default(object);
			if (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("guild.Chat.Messages.", global::haxe.lang.Runtime.toString(((object) (message_id) ))))) {
				message = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("guild.Chat.Messages.", global::haxe.lang.Runtime.toString(((object) (message_id) ))), true);
			}
			else if (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("guild_local.PrivateMessages.", global::haxe.lang.Runtime.toString(((object) (message_id) ))))) {
				message = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("guild_local.PrivateMessages.", global::haxe.lang.Runtime.toString(((object) (message_id) ))), true);
			}
			else {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Message with id:", global::haxe.lang.Runtime.toString(((object) (message_id) ))), " not found"), "message_not_found"));
			}
			
			if (this.messageExpired(message)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Message with id:", global::haxe.lang.Runtime.toString(((object) (message_id) ))), " is expired"), "message_expired"));
			}
			
			return global::haxe.lang.Runtime.genericCast<T>(message);
		}
		
		
		/// <summary>
		/// Same lookup order as removeMessage, but does nothing when the id is in neither place.
		/// </summary>
		public virtual void safeRemoveMessage(int message_id) {
			if (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("guild.Chat.Messages.", global::haxe.lang.Runtime.toString(((object) (message_id) ))))) {
				global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("guild.Chat.Messages.", global::haxe.lang.Runtime.toString(((object) (message_id) ))), default(object));
			}
			else if (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("guild_local.PrivateMessages.", global::haxe.lang.Runtime.toString(((object) (message_id) ))))) {
				global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("guild_local.PrivateMessages.", global::haxe.lang.Runtime.toString(((object) (message_id) ))), default(object));
			}
			
		}
		
		
		/// <summary>
		/// Writes null at the first path that holds the id and throws message_not_found when
		/// neither does; receiveRespondInvite uses safeRemoveMessage where the message may already
		/// be gone.
		/// </summary>
		public virtual void removeMessage(int message_id) {
			if (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("guild.Chat.Messages.", global::haxe.lang.Runtime.toString(((object) (message_id) ))))) {
				global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("guild.Chat.Messages.", global::haxe.lang.Runtime.toString(((object) (message_id) ))), default(object));
			}
			else if (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("guild_local.PrivateMessages.", global::haxe.lang.Runtime.toString(((object) (message_id) ))))) {
				global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("guild_local.PrivateMessages.", global::haxe.lang.Runtime.toString(((object) (message_id) ))), default(object));
			}
			else {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Message with id:", global::haxe.lang.Runtime.toString(((object) (message_id) ))), " not found"), "message_not_found"));
			}
			
		}
		
		
		/// <summary>
		/// Overwrites an existing message in place and never creates an entry; an absent id throws
		/// message_not_found.
		/// </summary>
		public virtual void saveMessage<T>(int message_id, T message) {
			if (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("guild.Chat.Messages.", global::haxe.lang.Runtime.toString(((object) (message_id) ))))) {
				global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("guild.Chat.Messages.", global::haxe.lang.Runtime.toString(((object) (message_id) ))), ((object) (message) ));
			}
			else if (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("guild_local.PrivateMessages.", global::haxe.lang.Runtime.toString(((object) (message_id) ))))) {
				global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("guild_local.PrivateMessages.", global::haxe.lang.Runtime.toString(((object) (message_id) ))), ((object) (message) ));
			}
			else {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Message with id:", global::haxe.lang.Runtime.toString(((object) (message_id) ))), " not found"), "message_not_found"));
			}
			
		}
		
		
		/// <summary>
		/// Wraps obj with a meta type, sets RequesterId to the current user and attaches an
		/// expiring Lifetime whose duration is guild_messages.request_lifetimes[metaType] converted
		/// to an int. Example: a HelpRequest lifetime of 3600 and time 1000 gives a request
		/// expiring after 4600.
		/// </summary>
		public virtual T createRequest<T>(string metaType, double time, T obj) {
			T request = global::_MetaType.MetaType_Impl_.Create<T>(metaType, global::haxe.lang.Runtime.genericCast<T>(((object) (obj) )));
			// Any RequesterId in obj is replaced, so requests always name the player who created
			// them.
			global::haxe.lang.Runtime.setField(((object) (request) ), "RequesterId", 1439963223, this.currentUserId());
			object lifetime = default(object);
			double ttl = ((double) (global::haxe.lang.Runtime.toInt(global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(this.getDef_GuildMessages(), "request_lifetimes", 1754190106, true), metaType))) );
			lifetime = new global::haxe.lang.DynamicObject(new int[]{949106671}, new object[]{true}, new int[]{1269811180, 1849674612}, new double[]{time, ttl});
			global::haxe.lang.Runtime.setField(((object) (request) ), "Lifetime", 1176749865, lifetime);
			return request;
		}
		
		
		/// <summary>
		/// Keeps a Lifetime already present in obj, which is how request messages share their
		/// request's lifetime. Otherwise the lifetime expires after
		/// guild_messages.message_lifetimes[metaType] when that key exists, or is non-expiring with
		/// duration 0.
		/// </summary>
		public virtual T createMessage<T>(string metaType, double time, T obj) {
			T message = global::_MetaType.MetaType_Impl_.Create<T>(metaType, global::haxe.lang.Runtime.genericCast<T>(((object) (obj) )));
			// The null lifetime slot callers put in their params is what makes this test false and
			// lets a lifetime be filled in.
			if (global::haxe.lang.Runtime.getField(((object) (message) ), "Lifetime", 1176749865, true) != default(object)) {
				return message;
			}
			
			if (global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(this.getDef_GuildMessages(), "message_lifetimes", 1164242322, true), metaType)) {
				object lifetime = default(object);
				double ttl = global::haxe.lang.Runtime.toDouble(global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(this.getDef_GuildMessages(), "message_lifetimes", 1164242322, true), metaType));
				lifetime = new global::haxe.lang.DynamicObject(new int[]{949106671}, new object[]{true}, new int[]{1269811180, 1849674612}, new double[]{time, ttl});
				global::haxe.lang.Runtime.setField(((object) (message) ), "Lifetime", 1176749865, lifetime);
			}
			else {
				// CanExpire false makes messageExpired always false for this message;
				// cleanSharedMessages and cleanPrivateMessages limit such messages by count
				// instead.
				global::haxe.lang.Runtime.setField(((object) (message) ), "Lifetime", 1176749865, new global::haxe.lang.DynamicObject(new int[]{949106671}, new object[]{false}, new int[]{1269811180, 1849674612}, new double[]{time, 0}));
			}
			
			return message;
		}
		
		
		/// <summary>
		/// Creates the guild_local tree once, only when the path is absent; an existing tree, even
		/// a partial one, is left as it is.
		/// </summary>
		public virtual void initializeGuildLocal() {
			if ( ! (global::haxe.root.globals.context.storage.has_property("guild_local")) ) {
				global::mimevel.core.DataStorage sg = global::haxe.root.globals.context.storage;
				object friendship = default(object);
				global::haxe.root.Array<object> friends = new global::haxe.root.Array<object>();
				friendship = new global::haxe.lang.DynamicObject(new int[]{733405237}, new object[]{friends}, new int[]{}, new double[]{});
				// A help cooldown of duration 0 starts at the current time and is therefore
				// already over.
				object helpCooldown = this.createCooldown(((double) (0) ));
				object guildLocal = default(object);
				object privateMessages = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				object blackList = default(object);
				object muted = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				blackList = new global::haxe.lang.DynamicObject(new int[]{596180811}, new object[]{muted}, new int[]{}, new double[]{});
				// Entry request cooldown with start 0 and duration 0 is off for any positive
				// current time.
				object entryRequestCooldown = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{1523525877, 1849674612}, new double[]{((double) (0) ), ((double) (0) )});
				object preferences = new global::haxe.lang.DynamicObject(new int[]{231227083}, new object[]{false}, new int[]{}, new double[]{});
				// Assembles guild_local from the parts built above, with the entry request and
				// resource cooldown slots left null and a zero numeric field.
				guildLocal = new global::haxe.lang.DynamicObject(new int[]{263821800, 301182892, 686311837, 1026340154, 1142402333, 1343824794, 1461931672, 1744045263}, new object[]{entryRequestCooldown, helpCooldown, blackList, friendship, default(object), default(object), preferences, privateMessages}, new int[]{1251317476}, new double[]{((double) (0) )});
				sg.set_property("guild_local", guildLocal);
			}
			
		}
		
		
		/// <summary>
		/// An entry request needs no linked guild, a non-null EntryGuildId and an expired
		/// EntryRequestCooldown; the error text reports the remaining wait from cooldownWaitTime.
		/// </summary>
		public virtual void canRequestEntry(object args) {
			if (this.isInGuild()) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("User has guild", "user_has_guild"));
			}
			
			object guild_local = global::haxe.root.globals.context.storage.getProperty("guild_local", true);
			if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "EntryGuildId", 1060692540, true)), default(string))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Guild is null", "wrong_guild_id"));
			}
			
			if (this.cooldownIsOn(global::haxe.lang.Runtime.getField(guild_local, "EntryRequestCooldown", 263821800, true))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Request cooldown is still on. Wait: ", global::haxe.lang.Runtime.toString(((object) (this.cooldownWaitTime(global::haxe.lang.Runtime.getField(guild_local, "EntryRequestCooldown", 263821800, true))) ))), "request_cooldown"));
			}
			
		}
		
		
		/// <summary>
		/// Creates a Pending EntryRequest for EntryGuildId and an EntryRequestMessage sharing its
		/// lifetime, sends it as a shared message to that guild, recalls any previous outstanding
		/// request, stores the new one locally and starts the entry cooldown of
		/// request_entry_timeout.
		/// </summary>
		public virtual void requestEntry(object args) {
			this.canRequestEntry(args);
			object guild_local = global::haxe.root.globals.context.storage.getProperty("guild_local", true);
			double time = global::haxe.lang.Runtime.getField_f(args, "Time", 936769581, true);
			object entryRequestParams = default(object);
			string entryGuildId = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "EntryGuildId", 1060692540, true));
			// RequesterId is left null here; createRequest fills it with the current user.
			entryRequestParams = new global::haxe.lang.DynamicObject(new int[]{389604849, 1060692540, 1176749865, 1439963223, 1658107054}, new object[]{"Pending", entryGuildId, default(object), default(object), default(object)}, new int[]{}, new double[]{});
			object entryRequest = this.createRequest<object>("EntryRequest", time, entryRequestParams);
			object eventMessage = this.createMessage<object>("EntryRequestMessage", global::haxe.lang.Runtime.getField_f(args, "Time", 936769581, true), new global::haxe.lang.DynamicObject(new int[]{1142402333, 1176749865}, new object[]{entryRequest, global::haxe.lang.Runtime.getField(entryRequest, "Lifetime", 1176749865, true)}, new int[]{}, new double[]{}));
			// Envelope for sendSharedMessage: the sender id, the receiving guild id, the message
			// and args.Time.
			object args2 = new global::haxe.lang.DynamicObject(new int[]{1170201360, 1665337878, 1734499751}, new object[]{this.currentUserId(), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "EntryGuildId", 1060692540, true)), eventMessage}, new int[]{936769581}, new double[]{global::haxe.lang.Runtime.getField_f(args, "Time", 936769581, true)});
			// A previous request is recalled from the guild it was sent to, so only one entry
			// request is tracked locally at a time.
			if (global::haxe.lang.Runtime.getField(guild_local, "EntryRequest", 1142402333, true) != default(object)) {
				this.sendRecallOldEntryRequest(global::haxe.lang.Runtime.getField(guild_local, "EntryRequest", 1142402333, true));
			}
			
			// Sequence: clear the stored request, send the new one, then store it; guild_local is
			// written back to storage only by the set_property at the end of the method.
			global::haxe.lang.Runtime.setField(guild_local, "EntryRequest", 1142402333, default(object));
			this.sendSharedMessage(args2);
			global::haxe.lang.Runtime.setField(guild_local, "EntryRequest", 1142402333, entryRequest);
			// Cooldown length is truncated to an int: with request_entry_timeout 600 and time
			// 1000, new requests are blocked until after 1600.
			global::haxe.lang.Runtime.setField(guild_local, "EntryRequestCooldown", 263821800, this.createCooldown(((double) (((int) (global::haxe.lang.Runtime.getField_f(this.getDef_GuildOptions(), "request_entry_timeout", 496241252, true)) )) )));
			global::haxe.root.globals.context.storage.set_property("guild_local", guild_local);
			global::haxe.root.globals.context.tracker.logGuild_EntryRequested(args);
		}
		
		
		/// <summary>
		/// The current user must be in a guild, have a member record and hold Head, Elder or
		/// Mentor, and user_id must not already be a member.
		/// </summary>
		public virtual void canAcceptUser(string user_id) {
			if ( ! (this.isInGuild()) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("You are not in guild", "user_has_no_guild"));
			}
			
			if ( ! (this.hasGuildMember(this.currentUserId())) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("You are not guild member", "user_not_found"));
			}
			
			if (this.hasGuildMember(user_id)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Already your guild member", "already_done"));
			}
			
			object memberChanger = this.currentGuildMember();
			if (( ( ( ! (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(memberChanger, "GuildRole", 745868969, true)), "Head")) && ! (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(memberChanger, "GuildRole", 745868969, true)), "Elder")) ) && ! (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(memberChanger, "GuildRole", 745868969, true)), "Mentor")) ))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Not allowed for role:", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(memberChanger, "GuildRole", 745868969, true))), "not_allowed"));
			}
			
		}
		
		
		/// <summary>
		/// An invitation needs canAcceptUser for InviteeId and a free member slot.
		/// </summary>
		public virtual void canInvite(object args) {
			this.canAcceptUser(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "InviteeId", 1852593495, true)));
			if ( ! (this.guildHasPlace()) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("No place in guild:", "no_place"));
			}
			
		}
		
		
		/// <summary>
		/// Builds a Pending InvitationRequest carrying the guild id, the invitee and the invitor,
		/// wraps it in an InvitationRequestMessage that reuses the request's lifetime, and sends it
		/// privately to the invitee.
		/// </summary>
		public virtual void invite(object args) {
			this.canInvite(args);
			double time = global::haxe.lang.Runtime.getField_f(args, "Time", 936769581, true);
			object invitationRequestParams = default(object);
			string str = this.currentGuildId();
			string str1 = this.currentUserId();
			string str2 = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "InviteeId", 1852593495, true));
			invitationRequestParams = new global::haxe.lang.DynamicObject(new int[]{389604849, 935999912, 1176749865, 1439963223, 1852593495, 1964135642}, new object[]{"Pending", str, default(object), default(object), str2, str1}, new int[]{}, new double[]{});
			object invitationRequest = this.createRequest<object>("InvitationRequest", time, invitationRequestParams);
			object eventMessage = this.createMessage<object>("InvitationRequestMessage", global::haxe.lang.Runtime.getField_f(args, "Time", 936769581, true), new global::haxe.lang.DynamicObject(new int[]{1176749865, 1469064726}, new object[]{global::haxe.lang.Runtime.getField(invitationRequest, "Lifetime", 1176749865, true), invitationRequest}, new int[]{}, new double[]{}));
			object args2 = new global::haxe.lang.DynamicObject(new int[]{341171346, 518036817, 1170201360, 1734499751}, new object[]{global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "InviteeId", 1852593495, true)), this.getStatisticsInfo(), this.currentUserId(), eventMessage}, new int[]{936769581}, new double[]{global::haxe.lang.Runtime.getField_f(args, "Time", 936769581, true)});
			this.sendPrivateMessage(args2);
			global::haxe.root.globals.context.tracker.logGuild_Invited(args);
		}
		
		
		/// <summary>
		/// Friendship requests are limited to other members of the same guild.
		/// </summary>
		public virtual void canRequestFriendship(object args) {
			if ( ! (this.isInGuild()) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("You are not in guild", "user_has_no_guild"));
			}
			
			string userId = this.currentUserId();
			string inviteeId = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "InviteeId", 1852593495, true));
			if (global::System.String.Equals(inviteeId, userId)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Cant friend self. inviteeId:", inviteeId), " userId:"), userId), "self_action"));
			}
			
			if ( ! (this.hasGuildMember(inviteeId)) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Friend user not found. inviteeId:", inviteeId), "user_not_found"));
			}
			
		}
		
		
		/// <summary>
		/// Same shape as invite but with FriendshipRequest and FriendshipRequestMessage meta types;
		/// there is no slot check and no tracker log.
		/// </summary>
		public virtual void requestFriendship(object args) {
			this.canRequestFriendship(args);
			double time = global::haxe.lang.Runtime.getField_f(args, "Time", 936769581, true);
			object invitationRequestParams = default(object);
			string str = this.currentGuildId();
			string str1 = this.currentUserId();
			string str2 = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "InviteeId", 1852593495, true));
			invitationRequestParams = new global::haxe.lang.DynamicObject(new int[]{389604849, 935999912, 1176749865, 1439963223, 1852593495, 1964135642}, new object[]{"Pending", str, default(object), default(object), str2, str1}, new int[]{}, new double[]{});
			object invitationRequest = this.createRequest<object>("FriendshipRequest", time, invitationRequestParams);
			object eventMessage = this.createMessage<object>("FriendshipRequestMessage", global::haxe.lang.Runtime.getField_f(args, "Time", 936769581, true), new global::haxe.lang.DynamicObject(new int[]{843566389, 1176749865}, new object[]{invitationRequest, global::haxe.lang.Runtime.getField(invitationRequest, "Lifetime", 1176749865, true)}, new int[]{}, new double[]{}));
			object args2 = new global::haxe.lang.DynamicObject(new int[]{341171346, 518036817, 1170201360, 1734499751}, new object[]{global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "InviteeId", 1852593495, true)), this.getStatisticsInfo(), this.currentUserId(), eventMessage}, new int[]{936769581}, new double[]{global::haxe.lang.Runtime.getField_f(args, "Time", 936769581, true)});
			this.sendPrivateMessage(args2);
		}
		
		
		/// <summary>
		/// Answers a friendship request in place: writes the state, builds a
		/// FriendshipResponseMessage with a non-expiring lifetime starting at args.Time and
		/// carrying the request's duration, removes the original, adds the response locally, which
		/// updates this player's friends list, and sends it to the invitor. The state value is not
		/// validated before it is written.
		/// </summary>
		public virtual void respondFriendship(object args) {
			object request = global::haxe.lang.Runtime.getField(this.getMessage<object>(((int) (global::haxe.lang.Runtime.getField_f(args, "MessageId", 1257411938, true)) )), "FriendshipRequest", 843566389, true);
			global::haxe.lang.Runtime.setField(request, "State", 389604849, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "State", 389604849, true)));
			double time = global::haxe.lang.Runtime.getField_f(args, "Time", 936769581, true);
			// Passing a lifetime here makes createMessage keep it instead of looking up
			// message_lifetimes.
			object eventMessage = this.createMessage<object>("FriendshipResponseMessage", time, new global::haxe.lang.DynamicObject(new int[]{843566389, 1176749865}, new object[]{request, new global::haxe.lang.DynamicObject(new int[]{949106671}, new object[]{false}, new int[]{1269811180, 1849674612}, new double[]{global::haxe.lang.Runtime.getField_f(args, "Time", 936769581, true), global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(request, "Lifetime", 1176749865, true), "Duration", 1849674612, true)})}, new int[]{}, new double[]{}));
			object args2 = new global::haxe.lang.DynamicObject(new int[]{341171346, 518036817, 1170201360, 1734499751}, new object[]{global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(request, "InvitorId", 1964135642, true)), this.getStatisticsInfo(), this.currentUserId(), eventMessage}, new int[]{936769581}, new double[]{global::haxe.lang.Runtime.getField_f(args, "Time", 936769581, true)});
			// The original is removed before the local add, so the request message and its
			// response are not both stored.
			this.removeMessage(((int) (global::haxe.lang.Runtime.getField_f(args, "MessageId", 1257411938, true)) ));
			this.addPrivateMessage(eventMessage);
			this.sendPrivateMessage(args2);
		}
		
		
		/// <summary>
		/// Updates guild_local.Friendship.Friends from a friendship outcome: Accepted adds friendId
		/// once, Unavailable removes it, Rejected and AutoRejected change nothing, and Pending
		/// throws not_allowed. Any other state also leaves the list unchanged. The list is written
		/// back in every non-throwing case, creating the path if it was absent.
		/// </summary>
		public virtual void acceptFriendshipRequestResult(string state, string friendId) {
			string selfId = this.currentUserId();
			if (global::System.String.Equals(friendId, selfId)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Cant friend self. friendId:", friendId), " userId:"), selfId), "self_action"));
			}
			
			global::haxe.root.Array<object> acceptFriendshipRequestResult_Friends = new global::haxe.root.Array<object>();
			// Starts from an empty list when the path is missing.
			if (global::haxe.root.globals.context.storage.has_property("guild_local.Friendship.Friends")) {
				acceptFriendshipRequestResult_Friends = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.storage.getProperty("guild_local.Friendship.Friends", true)) ))) );
			}
			
			switch (state) {
				case "Accepted":
				{
					// indexOf below zero means absent, so the same friend is never added twice.
					if (acceptFriendshipRequestResult_Friends.indexOf(friendId, default(global::haxe.lang.Null<int>)) < 0) {
						acceptFriendshipRequestResult_Friends.push(friendId);
					}
					
					break;
				}
				
				
				case "AutoRejected":
				{
					break;
				}
				
				
				case "Pending":
				{
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Cant respond with state:", state), " userId:"), selfId), "not_allowed"));
				}
				
				
				case "Rejected":
				{
					break;
				}
				
				
				case "Unavailable":
				{
					if (acceptFriendshipRequestResult_Friends.indexOf(friendId, default(global::haxe.lang.Null<int>)) > -1) {
						acceptFriendshipRequestResult_Friends.@remove(friendId);
					}
					
					break;
				}
				
				
			}
			
			// Written even when nothing changed.
			global::haxe.root.globals.context.storage.set_property("guild_local.Friendship.Friends", acceptFriendshipRequestResult_Friends);
		}
		
		
		/// <summary>
		/// Sends to the incomer: createService sets target_id to IncomerId unless that is the
		/// current user.
		/// </summary>
		public virtual void sendEnterGuild(string service_name, object args) {
			this.createService(service_name, args, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "IncomerId", 917798148, true)));
		}
		
		
		/// <summary>
		/// Adds IncomerId to the linked guild. It needs the guild to be linked, the linked id to
		/// equal InvitingGuildId and a free slot; then it creates the member, posts a shared
		/// EntryEventMessage, adds a private EntryMineMessage except for EntryWay "request", and
		/// recalls any stored entry request.
		/// </summary>
		public virtual void enterGuild(object args) {
			if ( ! (this.isInGuild()) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Guild not linked. Maybe dead.", "guild_failed_to_link"));
			}
			
			// A mismatch here is reported with code "critical", unlike the other entry errors.
			if (this.linkedToAnotherGuild(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "InvitingGuildId", 935999912, true)))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Guild linked to other id. expected:", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "InvitingGuildId", 935999912, true))), " linked:"), this.currentGuildId()), "critical"));
			}
			
			if ( ! (this.guildHasPlace()) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("No place in guild:", "no_place"));
			}
			
			this.createNewGuildMember(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "IncomerId", 917798148, true)));
			this.addSharedMessage(this.createMessage<object>("EntryEventMessage", global::haxe.lang.Runtime.getField_f(args, "Time", 936769581, true), new global::haxe.lang.DynamicObject(new int[]{255878930, 1176749865}, new object[]{global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "IncomerId", 917798148, true)), default(object)}, new int[]{}, new double[]{})));
			// EntryMineMessage goes into the current player's local private messages; the request
			// path skips it.
			if ( ! (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "EntryWay", 505606141, true)), "request")) ) {
				this.addPrivateMessage(this.createMessage<object>("EntryMineMessage", global::haxe.lang.Runtime.getField_f(args, "Time", 936769581, true), new global::haxe.lang.DynamicObject(new int[]{1060692540, 1176749865}, new object[]{this.currentGuildId(), default(object)}, new int[]{}, new double[]{})));
			}
			
			// A stored entry request is cleared before the recall is sent, and a stored null is
			// not recalled.
			if (global::haxe.root.globals.context.storage.has_property("guild_local.EntryRequest")) {
				object oldEntryRequest = global::haxe.root.globals.context.storage.getProperty("guild_local.EntryRequest", true);
				global::haxe.root.globals.context.storage.set_property("guild_local.EntryRequest", default(object));
				if (oldEntryRequest != default(object)) {
					this.sendRecallOldEntryRequest(oldEntryRequest);
				}
				
			}
			
			global::haxe.root.globals.context.tracker.logGuild_GuildEnter(args);
		}
		
		
		/// <summary>
		/// Forces IsSkippable on args itself and issues a Guild_RecieveSharedMessageCommand server
		/// command addressed by RecievingGuildId.
		/// </summary>
		public virtual void sendSharedMessage(object args) {
			global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("sendSharedMessage ", global::haxe.root.Std.@string(args)));
			object skippable = args;
			global::haxe.lang.Runtime.setField(skippable, "IsSkippable", 13283777, true);
			global::haxe.root.globals.context.createServerCommand(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "RecievingGuildId", 1665337878, true)), "Guild_RecieveSharedMessageCommand", skippable);
		}
		
		
		/// <summary>
		/// Stores args.Message as a new shared chat message through addSharedMessage, which assigns
		/// the id and trims the chat.
		/// </summary>
		public virtual void recieveSharedMessage(object args) {
			global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("recieveSharedMessage ", global::haxe.root.Std.@string(args)));
			this.addSharedMessage(global::haxe.lang.Runtime.getField(args, "Message", 1734499751, true));
		}
		
		
		/// <summary>
		/// args is the old entry request itself: its EntryGuildId picks the guild that gets the
		/// recall command, and IsSkippable is set on that request object.
		/// </summary>
		public virtual void sendRecallOldEntryRequest(object args) {
			global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("sendRecallOldEntryRequest ", global::haxe.root.Std.@string(args)));
			object skippable = args;
			global::haxe.lang.Runtime.setField(skippable, "IsSkippable", 13283777, true);
			global::haxe.root.globals.context.createServerCommand(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "EntryGuildId", 1060692540, true)), "Guild_RecieveRecallOldEntryRequestCommand", skippable);
		}
		
		
		/// <summary>
		/// Removes every EntryRequestMessage in this guild's chat whose request has the same
		/// RequesterId as the recalled request. Matches are collected into a separate map first and
		/// removed in a second pass.
		/// </summary>
		public virtual void receiveRecallOldEntryRequest(object args) {
			global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("receiveRecallOldEntryRequest ", global::haxe.root.Std.@string(args)));
			object requestsList = global::haxe.root.globals.context.storage.getProperty("guild.Chat.Messages", true);
			object entryRequests = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			{
				int index = 0;
				global::haxe.root.Array<object> keys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(requestsList);
				while (index < keys.length) {
					string key = global::haxe.lang.Runtime.toString(keys[index]);
					++index;
					object message = global::haxe.root.Reflect.field(requestsList, key);
					if (global::System.String.Equals(global::_MetaType.MetaType_Impl_.Get(message), "EntryRequestMessage")) {
						global::haxe.root.Reflect.setField(entryRequests, key, message);
					}
					
				}
				
			}
			
			object li = entryRequests;
			{
				int index1 = 0;
				global::haxe.root.Array<object> keys1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(li);
				while (index1 < keys1.length) {
					string key = global::haxe.lang.Runtime.toString(keys1[index1]);
					++index1;
					if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.field(li, key), "EntryRequest", 1142402333, true), "RequesterId", 1439963223, true)), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "RequesterId", 1439963223, true)))) {
						// Chat keys are numeric text; parseInt turns them back into the ids
						// removeMessage expects.
						this.removeMessage(global::haxe.root.Std.parseInt(key).value);
					}
					
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Drops chat messages tied to user_id: help requests the user made and entry requests the
		/// user sent. Each kind is collected by meta type, then removed where the inner request's
		/// RequesterId equals user_id.
		/// </summary>
		public virtual void clearMessages(string user_id) {
			object requestsList = global::haxe.root.globals.context.storage.getProperty("guild.Chat.Messages", true);
			object helpRequests = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			{
				int index = 0;
				global::haxe.root.Array<object> keys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(requestsList);
				while (index < keys.length) {
					string key = global::haxe.lang.Runtime.toString(keys[index]);
					++index;
					object message = global::haxe.root.Reflect.field(requestsList, key);
					if (global::System.String.Equals(global::_MetaType.MetaType_Impl_.Get(message), "HelpRequestMessage")) {
						global::haxe.root.Reflect.setField(helpRequests, key, message);
					}
					
				}
				
			}
			
			object hr = helpRequests;
			{
				int index1 = 0;
				global::haxe.root.Array<object> keys1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(hr);
				while (index1 < keys1.length) {
					string key = global::haxe.lang.Runtime.toString(keys1[index1]);
					++index1;
					if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.field(hr, key), "HelpRequest", 833599086, true), "RequesterId", 1439963223, true)), user_id)) {
						this.removeMessage(global::haxe.root.Std.parseInt(key).value);
					}
					
				}
				
			}
			
			// Storage is read again after the first removals so the second filter sees the updated
			// chat.
			object requestsList1 = global::haxe.root.globals.context.storage.getProperty("guild.Chat.Messages", true);
			object enRequests = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			{
				int index2 = 0;
				global::haxe.root.Array<object> keys2 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(requestsList1);
				while (index2 < keys2.length) {
					string key = global::haxe.lang.Runtime.toString(keys2[index2]);
					++index2;
					object message = global::haxe.root.Reflect.field(requestsList1, key);
					if (global::System.String.Equals(global::_MetaType.MetaType_Impl_.Get(message), "EntryRequestMessage")) {
						global::haxe.root.Reflect.setField(enRequests, key, message);
					}
					
				}
				
			}
			
			object er = enRequests;
			{
				int index3 = 0;
				global::haxe.root.Array<object> keys3 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(er);
				while (index3 < keys3.length) {
					string key = global::haxe.lang.Runtime.toString(keys3[index3]);
					++index3;
					if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.field(er, key), "EntryRequest", 1142402333, true), "RequesterId", 1439963223, true)), user_id)) {
						this.removeMessage(global::haxe.root.Std.parseInt(key).value);
					}
					
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Stores message under the next shared id, then trims the chat; the id counter is shared
		/// with announcements and help handouts.
		/// </summary>
		public virtual void addSharedMessage(object message) {
			int message_id = this.getNextSharedId();
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("guild.Chat.Messages.", global::haxe.lang.Runtime.toString(((object) (message_id) ))), message);
			this.cleanSharedMessages();
		}
		
		
		/// <summary>
		/// Messages to self are stored directly and skip the service; all others go through
		/// guild_privateMessage targeted at RecieverId.
		/// </summary>
		public virtual void sendPrivateMessage(object args) {
			if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "RecieverId", 341171346, true)), this.currentUserId())) {
				this.addPrivateMessage(global::haxe.lang.Runtime.getField(args, "Message", 1734499751, true));
				return ;
			}
			
			this.createService("guild_privateMessage", args, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "RecieverId", 341171346, true)));
		}
		
		
		/// <summary>
		/// Incoming private message: stored through addPrivateMessage, which may auto-reject
		/// invitations or update the friends list, and then logged.
		/// </summary>
		public virtual void recievePrivateMessage(object args) {
			this.addPrivateMessage(global::haxe.lang.Runtime.getField(args, "Message", 1734499751, true));
			global::haxe.root.globals.context.tracker.logGuild_PrivateMessage(args);
		}
		
		
		/// <summary>
		/// Runs type-specific steps before storing. An invitation first removes older invitations
		/// from the same requester and, when the RejectInvites preference is on, is answered
		/// AutoRejected and never stored; a friendship request removes older requests from the same
		/// invitor; a friendship response updates the friends list. The message is then stored
		/// under a negative local id and the private list is trimmed.
		/// </summary>
		public virtual void addPrivateMessage(object message) {
			if (global::System.String.Equals(global::_MetaType.MetaType_Impl_.Get(message), "InvitationRequestMessage")) {
				object invitationResponseMessage = message;
				this.cleanOldInvites(invitationResponseMessage);
				// The auto-rejection uses the current execution time, not the invitation's time.
				if (global::haxe.lang.Runtime.toBool(global::haxe.root.globals.context.storage.getProperty("guild_local.Preferences.RejectInvites", true))) {
					this.sendInviteRespondMessages(global::haxe.lang.Runtime.getField(invitationResponseMessage, "InvitationRequest", 1469064726, true), "AutoRejected", this.getTime());
					return ;
				}
				
			}
			
			if (global::System.String.Equals(global::_MetaType.MetaType_Impl_.Get(message), "FriendshipRequestMessage")) {
				this.cleanOldFriendRequests(message);
			}
			
			if (global::System.String.Equals(global::_MetaType.MetaType_Impl_.Get(message), "FriendshipResponseMessage")) {
				object frm = message;
				// The friend is the other party: the invitor when the current user is the invitee,
				// otherwise the invitee.
				this.acceptFriendshipRequestResult(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(frm, "FriendshipRequest", 843566389, true), "State", 389604849, true)), global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(frm, "FriendshipRequest", 843566389, true), "InviteeId", 1852593495, true)), this.currentUserId()) ? (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(frm, "FriendshipRequest", 843566389, true), "InvitorId", 1964135642, true))) : (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(frm, "FriendshipRequest", 843566389, true), "InviteeId", 1852593495, true))));
			}
			
			// Local ids are negated, so the first private message lands at
			// guild_local.PrivateMessages.-1 and the next at -2; positive shared ids and negative
			// private ids never share a key.
			int message_id = -this.getNextId();
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("guild_local.PrivateMessages.", global::haxe.lang.Runtime.toString(((object) (message_id) ))), message);
			this.cleanPrivateMessages();
		}
		
		
		/// <summary>
		/// Removes stored invitation messages whose request RequesterId matches the new
		/// invitation's. createRequest sets RequesterId to the inviting player, so one invitation
		/// per inviting player is kept.
		/// </summary>
		public virtual void cleanOldInvites(object newInvite) {
			object eventsKeyList = global::haxe.root.globals.context.storage.getProperty("guild_local.PrivateMessages", true);
			object invites = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			{
				int index = 0;
				global::haxe.root.Array<object> keys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(eventsKeyList);
				while (index < keys.length) {
					string key = global::haxe.lang.Runtime.toString(keys[index]);
					++index;
					object message = global::haxe.root.Reflect.field(eventsKeyList, key);
					if (global::System.String.Equals(global::_MetaType.MetaType_Impl_.Get(message), "InvitationRequestMessage")) {
						global::haxe.root.Reflect.setField(invites, key, message);
					}
					
				}
				
			}
			
			object et = invites;
			{
				int index1 = 0;
				global::haxe.root.Array<object> keys1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(et);
				while (index1 < keys1.length) {
					string key = global::haxe.lang.Runtime.toString(keys1[index1]);
					++index1;
					if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.field(et, key), "InvitationRequest", 1469064726, true), "RequesterId", 1439963223, true)), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(newInvite, "InvitationRequest", 1469064726, true), "RequesterId", 1439963223, true)))) {
						// removeMessage looks in the shared chat first; negative private ids are
						// not found there and fall through to the private path.
						this.removeMessage(global::haxe.root.Std.parseInt(key).value);
					}
					
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Same clean-up for friendship requests, matching on InvitorId.
		/// </summary>
		public virtual void cleanOldFriendRequests(object newRequest) {
			object eventsKeyList = global::haxe.root.globals.context.storage.getProperty("guild_local.PrivateMessages", true);
			object friendRequests = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			{
				int index = 0;
				global::haxe.root.Array<object> keys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(eventsKeyList);
				while (index < keys.length) {
					string key = global::haxe.lang.Runtime.toString(keys[index]);
					++index;
					object message = global::haxe.root.Reflect.field(eventsKeyList, key);
					if (global::System.String.Equals(global::_MetaType.MetaType_Impl_.Get(message), "FriendshipRequestMessage")) {
						global::haxe.root.Reflect.setField(friendRequests, key, message);
					}
					
				}
				
			}
			
			object iu = friendRequests;
			{
				int index1 = 0;
				global::haxe.root.Array<object> keys1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(iu);
				while (index1 < keys1.length) {
					string key = global::haxe.lang.Runtime.toString(keys1[index1]);
					++index1;
					if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.field(iu, key), "FriendshipRequest", 843566389, true), "InvitorId", 1964135642, true)), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(newRequest, "FriendshipRequest", 843566389, true), "InvitorId", 1964135642, true)))) {
						this.removeMessage(global::haxe.root.Std.parseInt(key).value);
					}
					
				}
				
			}
			
		}
		
		
		/// <summary>
		/// IsMuted true stores an entry with args.Time under BlackList.Muted.&lt;UserId&gt;; false
		/// writes null there.
		/// </summary>
		public virtual void updateMute(object args) {
			if (global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(args, "IsMuted", 2050120449, true))) {
				global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("guild_local.BlackList.Muted.", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "UserId", 1988341542, true))), new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{960618403}, new double[]{global::haxe.lang.Runtime.getField_f(args, "Time", 936769581, true)}));
			}
			else {
				global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("guild_local.BlackList.Muted.", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "UserId", 1988341542, true))), default(object));
			}
			
		}
		
		
		/// <summary>
		/// Replaces the whole preferences object, so fields missing from args.Preferences are not
		/// kept, including RejectInvites read by addPrivateMessage.
		/// </summary>
		public virtual void updateGuildPreferences(object args) {
			global::haxe.root.globals.context.storage.set_property("guild_local.Preferences", global::haxe.lang.Runtime.getField(args, "Preferences", 1461931672, true));
		}
		
		
		/// <summary>
		/// Reads guild.LastItemId, adds one and writes it back before returning; the first call on
		/// an empty guild returns 1. Chat messages, announcements and UnassignedHelp entries all
		/// draw from this counter.
		/// </summary>
		public virtual int getNextSharedId() {
			int next_id = (global::haxe.root.globals.context.storage.has_property("guild.LastItemId")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("guild.LastItemId", true)) + 1) : 1;
			global::haxe.root.globals.context.storage.set_property("guild.LastItemId", ((object) (next_id) ));
			return next_id;
		}
		
		
		/// <summary>
		/// Same counter logic on guild_local.LastItemId, used for private message ids.
		/// </summary>
		public virtual int getNextId() {
			int next_id = (global::haxe.root.globals.context.storage.has_property("guild_local.LastItemId")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("guild_local.LastItemId", true)) + 1) : 1;
			global::haxe.root.globals.context.storage.set_property("guild_local.LastItemId", ((object) (next_id) ));
			return next_id;
		}
		
		
		/// <summary>
		/// Helping needs: the message exists and is unexpired, its request lifetime is unexpired,
		/// the resource type is configured in request_items, the helper is neither the requester
		/// nor a past helper, GivenAmount is still below RequestedAmount, and the helper holds
		/// donor_lose_per_donation of resource_id when that cost is positive.
		/// </summary>
		public virtual void canHelp(object args) {
			// Prefix shared by every error text thrown below.
			string log = global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(" | Can't respond help:", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "MessageId", 1257411938, true)) )) ))), " ");
			object requestMessage = this.getMessage<object>(((int) (global::haxe.lang.Runtime.getField_f(args, "MessageId", 1257411938, true)) ));
			string selfId = this.currentUserId();
			if (this.requestExpired(global::haxe.lang.Runtime.getField(requestMessage, "HelpRequest", 833599086, true))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(log, "HelpRequest expired"), "request_expired"));
			}
			
			if ( ! (global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(this.getDef_GuildHelpRequest(), "request_items", 1158264784, true), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(requestMessage, "HelpRequest", 833599086, true), "ResourceDefTypeId", 1883627020, true)))) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(log, global::haxe.lang.Runtime.concat("Request item defenition missing: ", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(requestMessage, "HelpRequest", 833599086, true), "ResourceDefTypeId", 1883627020, true)))), "item_definition_missing"));
			}
			
			if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(requestMessage, "HelpRequest", 833599086, true), "RequesterId", 1439963223, true)), selfId)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(log, "Requester can't help himself"), "self_request"));
			}
			
			global::haxe.root.Array<object> helpedUsersIds = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(requestMessage, "HelpRequest", 833599086, true), "HelpedUsersIds", 625575664, true)) ))) );
			if (helpedUsersIds.indexOf(selfId, default(global::haxe.lang.Null<int>)) > -1) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(log, global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("This user ", selfId), " has already helped")), "already_helped"));
			}
			
			// The request counts as completed once RequestedAmount <= GivenAmount, for example 10
			// requested and 10 given.
			if (global::haxe.lang.Runtime.compare(((object) (((int) (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(requestMessage, "HelpRequest", 833599086, true), "RequestedAmount", 82329030, true)) )) ), ((object) (((int) (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(requestMessage, "HelpRequest", 833599086, true), "GivenAmount", 1345905429, true)) )) )) <= 0) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(log, "This request is completed"), "request_completed"));
			}
			
			object defRecord = global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(this.getDef_GuildHelpRequest(), "request_items", 1158264784, true), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(requestMessage, "HelpRequest", 833599086, true), "ResourceDefTypeId", 1883627020, true)));
			if (global::haxe.root.Reflect.hasField(defRecord, "donor_lose_per_donation") && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(defRecord, "donor_lose_per_donation", 1114758341, true), ((object) (0) )) > 0) {
				object resource_needed = global::mimevel.ResourcesTools.create(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(defRecord, "resource_id", 695437804, true)), global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(defRecord, "donor_lose_per_donation", 1114758341, true)));
				if ( ! (global::haxe.root.globals.context.player.have_resources(resource_needed)) ) {
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(log, global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Resources is not enough: ", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(defRecord, "resource_id", 695437804, true))), " "), global::haxe.lang.Runtime.toString(global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.lang.Runtime.getField(defRecord, "donor_lose_per_donation", 1114758341, true)).toDynamic()))), "not_enough_resources"));
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Returns a result object instead of throwing: Error holds an "ok" Error when all checks
		/// pass, or the first failing check's Error, together with Count, the amount to request,
		/// and Real, a prorated cost for resource items. Checks run in this order: help cooldown,
		/// item amount by type, level window, per-type resource cooldown unless the item is in its
		/// Excluded list, and the paidby cost.
		/// </summary>
		public virtual object canRequestHelp(object args) {
			object result = default(object);
			global::haxe.root.Error okError = new global::haxe.root.Error("Everything is ok!", "ok");
			result = new global::haxe.lang.DynamicObject(new int[]{106380200}, new object[]{okError}, new int[]{914388862, 1569764527}, new double[]{((double) (0) ), ((double) (0) )});
			object guild_local = global::haxe.root.globals.context.storage.getProperty("guild_local", true);
			if (global::haxe.root.globals.context.storage.has_property("guild_local.HelpCooldown")) {
				object cd = global::haxe.lang.Runtime.getField(guild_local, "HelpCooldown", 301182892, true);
				// A null cooldown or an expired one lets the request continue.
				if (cd != default(object) && this.cooldownIsOn(cd)) {
					global::haxe.lang.Runtime.setField(result, "Error", 106380200, new global::haxe.root.Error(" | Can't create helpRequest - request cooldown hasn't expired yet!", "request_cooldown"));
					return result;
				}
				
			}
			
			object def = global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(this.getDef_GuildHelpRequest(), "request_items", 1158264784, true), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "ItemId", 1033774062, true)));
			if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(def, "resource_type", 472942347, true)), "energy")) {
				// Energy can only be requested up to the missing energy: with max_energy 100,
				// energy 90 and item count 20, count is min(10, 20) = 10; a full bar gives 0 and
				// resource_full.
				int count = ((int) (global::System.Math.Min(((double) ((((global::haxe.root.globals.context.storage.has_property("player.max_energy")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.max_energy", true))) : (0))) - (((global::haxe.root.globals.context.storage.has_property("player.energy")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.energy", true))) : (0)))) ), ((double) (((int) (global::haxe.lang.Runtime.getField_f(def, "count", 1248019663, true)) )) ))) );
				if (count <= 0) {
					global::haxe.lang.Runtime.setField(result, "Error", 106380200, new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(" | Can't create helpRequest - incorrect requested amount ", global::haxe.lang.Runtime.toString(((object) (count) ))), "!"), "resource_full"));
					return result;
				}
				
				global::haxe.lang.Runtime.setField_f(result, "Count", 1569764527, ((double) (count) ));
			}
			else if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(def, "resource_type", 472942347, true)), "resource")) {
				object resDiff = default(object);
				resDiff = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				global::haxe.root.Reflect.setField(resDiff, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(def, "resource_id", 695437804, true)), ((object) (((int) (global::haxe.lang.Runtime.getField_f(def, "count", 1248019663, true)) )) ));
				// countToStore reports how much of the item fits; 0 or less means storage_full.
				int count1 = global::haxe.root.globals.context.player.resources.countToStore(resDiff);
				if (count1 <= 0) {
					global::haxe.lang.Runtime.setField(result, "Error", 106380200, new global::haxe.root.Error(" | Can't store requested item. Storage is full!", "storage_full"));
					return result;
				}
				
				global::haxe.lang.Runtime.setField_f(result, "Count", 1569764527, ((double) (((int) (global::System.Math.Min(((double) (count1) ), ((double) (((int) (global::haxe.lang.Runtime.getField_f(def, "count", 1248019663, true)) )) ))) )) ));
				// Real scales the paidby quantity to the count that fits: paidby_quantity 10, item
				// count 5 and Count 3 give 10 / 5 * 3 = 6.
				global::haxe.lang.Runtime.setField_f(result, "Real", 914388862, ((double) (((int) (((((double) (((int) (global::haxe.lang.Runtime.getField_f(def, "paidby_quantity", 1756151207, true)) )) ) / ((double) (((int) (global::haxe.lang.Runtime.getField_f(def, "count", 1248019663, true)) )) )) * ((int) (global::haxe.lang.Runtime.getField_f(result, "Count", 1569764527, true)) ))) )) ));
			}
			else {
				// Any other resource type requests the full item count with no capacity check.
				global::haxe.lang.Runtime.setField_f(result, "Count", 1569764527, ((double) (((int) (global::haxe.lang.Runtime.getField_f(def, "count", 1248019663, true)) )) ));
			}
			
			// Level window: refused if minimum_level_available exists and exceeds player.level, or
			// if maximum_level_available exists, is nonzero and is below player.level. A maximum
			// of 0 means no upper bound. Example: a minimum of 5 and player level 3 gives
			// wrong_level.
			if (((global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"guilds", "guild_help_request", "request_items", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "ItemId", 1033774062, true)), "minimum_level_available"})) != default(object)) && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(def, "minimum_level_available", 475757661, true), ((object) (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) )) > 0) || ((global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"guilds", "guild_help_request", "request_items", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "ItemId", 1033774062, true)), "maximum_level_available"})) != default(object)) && ! (global::haxe.lang.Runtime.eq(global::haxe.lang.Runtime.getField(def, "maximum_level_available", 1788553839, true), ((object) (0) ))) && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(def, "maximum_level_available", 1788553839, true), ((object) (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) )) < 0)) {
				global::haxe.lang.Runtime.setField(result, "Error", 106380200, new global::haxe.root.Error(global::haxe.lang.Runtime.concat(" | Can't create helpRequest - resource isn't available due player's level! ItemId: ", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "ItemId", 1033774062, true))), "wrong_level"));
				return result;
			}
			
			if (global::haxe.root.globals.context.storage.has_property("guild_local.ResourceCooldowns")) {
				object resourceCooldowns = global::haxe.lang.Runtime.getField(guild_local, "ResourceCooldowns", 1343824794, true);
				if (resourceCooldowns != default(object) && global::haxe.root.Reflect.hasField(resourceCooldowns, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(def, "resource_type", 472942347, true)))) {
					object resourceCooldown = global::haxe.root.Reflect.field(resourceCooldowns, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(def, "resource_type", 472942347, true)));
					// Items whose resource_id was bought out of this type's cooldown, added to
					// Excluded by releaseHelpCooldown, skip the cooldown test.
					if (((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(resourceCooldown, "Excluded", 2061892714, true)) ))) ).indexOf(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(def, "resource_id", 695437804, true)), default(global::haxe.lang.Null<int>)) < 0) {
						if (this.cooldownIsOn(resourceCooldown)) {
							global::haxe.lang.Runtime.setField(result, "Error", 106380200, new global::haxe.root.Error(global::haxe.lang.Runtime.concat(" | Can't create helpRequest - resource cooldown hasn't expired yet! Resource: ", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(def, "resource_type", 472942347, true))), "resource_cooldown"));
							return result;
						}
						
					}
					
				}
				
			}
			
			// Checked against the full paidby_quantity; requestHelp charges the prorated amount.
			if (global::haxe.lang.Runtime.compare(((object) (((int) (global::haxe.lang.Runtime.getField_f(def, "paidby_quantity", 1756151207, true)) )) ), ((object) (0) )) > 0) {
				object resource_needed = global::mimevel.ResourcesTools.create(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(def, "paidby", 1737116899, true)), ((int) (global::haxe.lang.Runtime.getField_f(def, "paidby_quantity", 1756151207, true)) ));
				if ( ! (global::haxe.root.globals.context.player.have_resources(resource_needed)) ) {
					global::haxe.lang.Runtime.setField(result, "Error", 106380200, new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(" | Can't create helpRequest - \"paid by\" resource  is not enough:  ", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(def, "paidby", 1737116899, true))), " "), global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(def, "paidby_quantity", 1756151207, true)) )) ))), "not_enough_resources"));
					return result;
				}
				
			}
			
			return result;
		}
		
		
		/// <summary>
		/// Adds energy to the current member's own open help request: AssignedAmount grows by
		/// args.Energy, and GivenAmount becomes AssignedAmount plus all energy waiting in the
		/// member's UnassignedHelp. Once GivenAmount reaches RequestedAmount the message is
		/// deleted, otherwise it is written back. Example: Assigned 2, Energy 3, waiting energy 4
		/// and requested 10 give Given 9, so the message stays.
		/// </summary>
		public virtual void fillSelfEnergyHelpRequest(object args) {
			object member = this.currentGuildMember();
			object requests = global::haxe.root.globals.context.storage.getProperty("guild.Chat.Messages", true);
			// Returns without change when HelpRequestId points at no chat message.
			if ( ! (global::haxe.root.Reflect.hasField(requests, global::haxe.root.Std.@string(((object) (((int) (global::haxe.lang.Runtime.getField_f(member, "HelpRequestId", 1172106729, true)) )) )))) ) {
				return ;
			}
			
			object request = global::haxe.root.Reflect.field(requests, global::haxe.root.Std.@string(((object) (((int) (global::haxe.lang.Runtime.getField_f(member, "HelpRequestId", 1172106729, true)) )) )));
			int energyCount = 0;
			{
				int index = 0;
				global::haxe.root.Array<object> keys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.lang.Runtime.getField(member, "UnassignedHelp", 1471414824, true));
				while (index < keys.length) {
					string key = global::haxe.lang.Runtime.toString(keys[index]);
					++index;
					if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(member, "UnassignedHelp", 1471414824, true), key), "ResourceId", 935129193, true)), "energy")) {
						energyCount = energyCount + ((int) (global::haxe.lang.Runtime.getField_f(global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(member, "UnassignedHelp", 1471414824, true), key), "ResourceCount", 1100446977, true)) );
					}
					
				}
				
			}
			
			object req = global::haxe.lang.Runtime.getField(request, "HelpRequest", 833599086, true);
			global::haxe.lang.Runtime.setField_f(req, "AssignedAmount", 38080742, ((double) ((((int) (global::haxe.lang.Runtime.getField_f(req, "AssignedAmount", 38080742, true)) )) + ((int) (global::haxe.lang.Runtime.getField_f(args, "Energy", 801971432, true)) ))) );
			global::haxe.lang.Runtime.setField_f(global::haxe.lang.Runtime.getField(request, "HelpRequest", 833599086, true), "GivenAmount", 1345905429, ((double) ((((int) (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(request, "HelpRequest", 833599086, true), "AssignedAmount", 38080742, true)) )) + energyCount)) );
			if (global::haxe.lang.Runtime.compare(((object) (((int) (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(request, "HelpRequest", 833599086, true), "GivenAmount", 1345905429, true)) )) ), ((object) (((int) (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(request, "HelpRequest", 833599086, true), "RequestedAmount", 82329030, true)) )) )) >= 0) {
				global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("guild.Chat.Messages.", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(member, "HelpRequestId", 1172106729, true)) )) ))), default(object));
			}
			else {
				global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("guild.Chat.Messages.", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(member, "HelpRequestId", 1172106729, true)) )) ))), request);
			}
			
		}
		
		
		/// <summary>
		/// Applies a donation after canHelp: it charges the helper donor_lose_per_donation of
		/// resource_id, raises the guild and member help counts, queues an UnassignedHelp entry for
		/// the requester, adds the amount to GivenAmount, records the helper, saves the message and
		/// deletes it once the target is met.
		/// </summary>
		public virtual void respondHelp(object args) {
			this.canHelp(args);
			object request_message = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("guild.Chat.Messages.", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "MessageId", 1257411938, true)) )) ))), true);
			object request = global::haxe.lang.Runtime.getField(request_message, "HelpRequest", 833599086, true);
			object defRecord = global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(this.getDef_GuildHelpRequest(), "request_items", 1158264784, true), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(request, "ResourceDefTypeId", 1883627020, true)));
			global::mimevel.modules.Player player = global::haxe.root.globals.context.player;
			string userId = this.currentUserId();
			object member = this.currentGuildMember();
			if (global::haxe.root.Reflect.hasField(defRecord, "donor_lose_per_donation") && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(defRecord, "donor_lose_per_donation", 1114758341, true), ((object) (0) )) > 0) {
				// energy, food and game_balance use dedicated player methods; any other id is
				// reduced through player.resources with a reason naming the resource.
				switch (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(defRecord, "resource_id", 695437804, true))) {
					case "energy":
					{
						player.reduce_energy(global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(defRecord, "donor_lose_per_donation", 1114758341, true)), this.getTime());
						break;
					}
					
					
					case "food":
					{
						player.reduce_food(global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(defRecord, "donor_lose_per_donation", 1114758341, true)), global::mimevel.modules._Reason.Reason_Impl_.GuildHelp_SpendFood());
						break;
					}
					
					
					case "game_balance":
					{
						player.reduce_game_balance(global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(defRecord, "donor_lose_per_donation", 1114758341, true)), global::mimevel.modules._Reason.Reason_Impl_.GuildHelp_SpendGold());
						break;
					}
					
					
					default:
					{
						object resources = default(object);
						resources = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
						global::haxe.root.Reflect.setField(resources, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(defRecord, "resource_id", 695437804, true)), ((object) (global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(defRecord, "donor_lose_per_donation", 1114758341, true))) ));
						player.resources.reduceResources(resources, global::mimevel.modules._Reason.Reason_Impl_.GuildHelp_SpendEssence(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(defRecord, "resource_id", 695437804, true))), default(object));
						break;
					}
					
					
				}
				
			}
			
			// guild.HelpsCount is read with toInt; wipeUnusedHelps resets it and every member's
			// HelpsCount to 0.
			int helpsCount = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("guild.HelpsCount", true)) + 1;
			global::haxe.root.globals.context.storage.set_property("guild.HelpsCount", ((object) (helpsCount) ));
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("guild.GuildMembers.", userId), ".HelpsCount"), ((object) (((int) (global::haxe.lang.Runtime.getField_f(member, "HelpsCount", 2037870845, true)) ) + 1) ));
			int amount2GetByResource = ((int) (global::haxe.lang.Runtime.getField_f(defRecord, "count", 1248019663, true)) );
			// count_per_donor, when present and positive, replaces the item count as the amount
			// each helper gives.
			if (global::haxe.root.Reflect.hasField(defRecord, "count_per_donor") && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(defRecord, "count_per_donor", 551232404, true), ((object) (0) )) > 0) {
				amount2GetByResource = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(defRecord, "count_per_donor", 551232404, true));
			}
			
			object unassignedHelp = default(object);
			string str = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(defRecord, "resource_id", 695437804, true));
			unassignedHelp = new global::haxe.lang.DynamicObject(new int[]{935129193, 1823289609}, new object[]{str, userId}, new int[]{1100446977}, new double[]{((double) (amount2GetByResource) )});
			string requesterId = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(request, "RequesterId", 1439963223, true));
			// The handout is recorded only while the requester is still a member; otherwise it is
			// dropped but GivenAmount still grows.
			if (global::haxe.root.Reflect.hasField(global::haxe.root.globals.context.storage.getProperty("guild.GuildMembers", true), requesterId)) {
				// Each handout gets its own key from the shared id counter, so several helps can
				// wait side by side until recieveHelp collects them.
				global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("guild.GuildMembers.", requesterId), ".UnassignedHelp."), global::haxe.lang.Runtime.toString(((object) (this.getNextSharedId()) ))), unassignedHelp);
			}
			
			int givenAmount = ((int) (global::haxe.lang.Runtime.getField_f(request, "GivenAmount", 1345905429, true)) ) + amount2GetByResource;
			((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(request, "HelpedUsersIds", 625575664, true)) ))) ).push(userId);
			global::haxe.lang.Runtime.setField_f(request, "GivenAmount", 1345905429, ((double) (givenAmount) ));
			// Saved before the completion check; saveMessage throws if the message is already
			// gone.
			this.saveMessage<object>(((int) (global::haxe.lang.Runtime.getField_f(args, "MessageId", 1257411938, true)) ), request_message);
			// Example: RequestedAmount 6, GivenAmount 4 and a donation of 2 give 6 >= 6, so the
			// request is removed after saving.
			if (global::haxe.lang.Runtime.compare(((object) (givenAmount) ), ((object) (((int) (global::haxe.lang.Runtime.getField_f(request, "RequestedAmount", 82329030, true)) )) )) >= 0) {
				this.removeMessage(((int) (global::haxe.lang.Runtime.getField_f(args, "MessageId", 1257411938, true)) ));
			}
			
			global::haxe.root.globals.context.tracker.logGuild_HelpResponse(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(defRecord, "resource_id", 695437804, true)));
		}
		
		
		/// <summary>
		/// Credits everything queued in the current member's UnassignedHelp by resource: energy is
		/// added but capped at max_energy, food and game_balance go through player methods, other
		/// ids through player.resources. The whole map is then reset to empty. It throws with a
		/// null code when nothing is queued.
		/// </summary>
		public virtual void recieveHelp() {
			global::mimevel.modules.Player player = global::haxe.root.globals.context.player;
			string userId = this.currentUserId();
			object member = this.currentGuildMember();
			if ( ! (this.isAbleToRecieveHelp()) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(" | Can't recieve help!", default(string)));
			}
			
			{
				global::haxe.root.Array<object> helpKeys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.lang.Runtime.getField(member, "UnassignedHelp", 1471414824, true));
				int index = 0;
				while (index < helpKeys.length) {
					string assignedHelpKey = global::haxe.lang.Runtime.toString(helpKeys[index]);
					++index;
					switch (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(member, "UnassignedHelp", 1471414824, true), assignedHelpKey), "ResourceId", 935129193, true))) {
						case "energy":
						{
							int amount = ((int) (global::haxe.lang.Runtime.getField_f(global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(member, "UnassignedHelp", 1471414824, true), assignedHelpKey), "ResourceCount", 1100446977, true)) );
							global::haxe.root.Array<object> tr = global::mimevel.modules._Reason.Reason_Impl_.GuildHelp_ReceiveEnergy();
							// Energy cap: energy 95, amount 10 and max_energy 100 give 100, and
							// the logged change is 5, not 10.
							int new_energy = ((int) (global::System.Math.Min(((double) ((((global::haxe.root.globals.context.storage.has_property("player.energy")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.energy", true))) : (0))) + amount) ), ((double) (((global::haxe.root.globals.context.storage.has_property("player.max_energy")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.max_energy", true))) : (0))) ))) );
							global::mimevel.Utils.check_int_positive_or_0(((object) (new_energy) ), "Энергия игрока");
							int old_energy = global::haxe.root.globals.context.storage.has_property("player.energy") ? global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.energy", true)) : 0;
							global::haxe.root.globals.context.storage.set_property("player.energy", ((object) (new_energy) ));
							// Logged only when the reason object is non-null.
							if (tr != default(object)) {
								global::haxe.root.globals.context.tracker.logResource("energy", ((int) (((double) (new_energy - old_energy) )) ), tr);
							}
							
							break;
						}
						
						
						case "food":
						{
							player.add_food(((int) (global::haxe.lang.Runtime.getField_f(global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(member, "UnassignedHelp", 1471414824, true), assignedHelpKey), "ResourceCount", 1100446977, true)) ), global::mimevel.modules._Reason.Reason_Impl_.GuildHelp_ReceiveFood());
							break;
						}
						
						
						case "game_balance":
						{
							player.add_game_balance(((int) (global::haxe.lang.Runtime.getField_f(global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(member, "UnassignedHelp", 1471414824, true), assignedHelpKey), "ResourceCount", 1100446977, true)) ), global::mimevel.modules._Reason.Reason_Impl_.GuildHelp_ReceiveGold());
							break;
						}
						
						
						default:
						{
							object resource = default(object);
							resource = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
							string eid = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(member, "UnassignedHelp", 1471414824, true), assignedHelpKey), "ResourceId", 935129193, true));
							global::haxe.root.Reflect.setField(resource, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(member, "UnassignedHelp", 1471414824, true), assignedHelpKey), "ResourceId", 935129193, true)), ((object) (((int) (global::haxe.lang.Runtime.getField_f(global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(member, "UnassignedHelp", 1471414824, true), assignedHelpKey), "ResourceCount", 1100446977, true)) )) ));
							player.resources.addResources(resource, global::mimevel.modules._Reason.Reason_Impl_.GuildHelp_ReceiveEssence(eid), default(global::haxe.root.Array), new global::haxe.lang.Null<bool>(false, true));
							break;
						}
						
						
					}
					
				}
				
			}
			
			// The empty map is written after every entry is applied; an exception partway through
			// leaves the map as it was while earlier entries have already been credited.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("guild.GuildMembers.", userId), ".UnassignedHelp"), new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
		}
		
		
		/// <summary>
		/// False, with a log line, when UnassignedHelp has no fields.
		/// </summary>
		public virtual bool isAbleToRecieveHelp() {
			string userId = this.currentUserId();
			if (global::haxe.root.Reflect.fields(global::haxe.lang.Runtime.getField(this.currentGuildMember(), "UnassignedHelp", 1471414824, true)).length < 1) {
				global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat(" | Can't recieve help. ", "Nothing to recieve"));
				return false;
			}
			
			return true;
		}
		
		
		/// <summary>
		/// Two modes chosen by ReleaseRequest: true targets the general HelpCooldown priced by
		/// help_request.cooldown_skip_price; false targets the per-type resource cooldown of
		/// ItemId, with item checks like canRequestHelp plus a refusal if the item is already in
		/// Excluded. Both modes then require a running cooldown and enough real_balance for the
		/// prorated price.
		/// </summary>
		public virtual void canReleaseHelpCooldown(object args) {
			object cd = default(object);
			int price = 0;
			object guild_local = global::haxe.root.globals.context.storage.getProperty("guild_local", true);
			if (global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(args, "ReleaseRequest", 912223336, true))) {
				object def = global::haxe.lang.Runtime.getField(this.getDef_GuildHelpRequest(), "help_request", 1959433361, true);
				cd = global::haxe.lang.Runtime.getField(guild_local, "HelpCooldown", 301182892, true);
				price = ((int) (global::haxe.lang.Runtime.getField_f(def, "cooldown_skip_price", 1342550237, true)) );
			}
			else {
				object def = global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(this.getDef_GuildHelpRequest(), "request_items", 1158264784, true), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "ItemId", 1033774062, true)));
				// Item mode repeats the energy-room check: a full energy bar refuses the release
				// with resource_full.
				if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(def, "resource_id", 695437804, true)), "energy")) {
					int count = ((int) (global::System.Math.Min(((double) ((((global::haxe.root.globals.context.storage.has_property("player.max_energy")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.max_energy", true))) : (0))) - (((global::haxe.root.globals.context.storage.has_property("player.energy")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.energy", true))) : (0)))) ), ((double) (((int) (global::haxe.lang.Runtime.getField_f(def, "count", 1248019663, true)) )) ))) );
					if (count <= 0) {
						throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(" | Can't create helpRequest - incorrect requested amount ", global::haxe.lang.Runtime.toString(((object) (count) ))), "!"), "resource_full"));
					}
					
				}
				
				// Storage room is checked only for resources that isSimpleResource does not report
				// as simple.
				if ( ! (global::mimevel.ResourcesTools.isSimpleResource(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(def, "resource_id", 695437804, true)))) ) {
					object resDiff = default(object);
					resDiff = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
					global::haxe.root.Reflect.setField(resDiff, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(def, "resource_id", 695437804, true)), ((object) (((int) (global::haxe.lang.Runtime.getField_f(def, "count", 1248019663, true)) )) ));
					if (global::haxe.root.globals.context.player.resources.countToStore(resDiff) <= 0) {
						throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(" | Can't store requested item. Storage is full!", "storage_full"));
					}
					
				}
				
				// If no cooldown exists for the item's type, cd stays null and the check below
				// throws.
				if ((global::haxe.lang.Runtime.getField(guild_local, "ResourceCooldowns", 1343824794, true) != default(object) && global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(guild_local, "ResourceCooldowns", 1343824794, true), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(def, "resource_type", 472942347, true))))) {
					object obj = global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(guild_local, "ResourceCooldowns", 1343824794, true), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(def, "resource_type", 472942347, true)));
					cd = obj;
					price = ((int) (global::haxe.lang.Runtime.getField_f(def, "cooldown_skip_price", 1342550237, true)) );
					if (((global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"guilds", "guild_help_request", "request_items", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "ItemId", 1033774062, true)), "minimum_level_available"})) != default(object)) && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(def, "minimum_level_available", 475757661, true), ((object) (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) )) > 0) || ((global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"guilds", "guild_help_request", "request_items", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "ItemId", 1033774062, true)), "maximum_level_available"})) != default(object)) && ! (global::haxe.lang.Runtime.eq(global::haxe.lang.Runtime.getField(def, "maximum_level_available", 1788553839, true), ((object) (0) ))) && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(def, "maximum_level_available", 1788553839, true), ((object) (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) )) < 0)) {
						throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(" | Can't release cooldown - resource isn't available due player's level! ItemId: ", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "ItemId", 1033774062, true))), "wrong_level"));
					}
					
					if (((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(obj, "Excluded", 2061892714, true)) ))) ) != default(object)) {
						if (((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(obj, "Excluded", 2061892714, true)) ))) ).indexOf(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(def, "resource_id", 695437804, true)), default(global::haxe.lang.Null<int>)) >= 0) {
							throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(" | Can't release cooldown that has been already released!", "cooldown_already_released"));
						}
						
					}
					
				}
				
			}
			
			// A null cooldown and an expired one both use the code wait_time_is_over.
			if (cd == default(object)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(" | Can't release cooldown. Cooldown is null!", "wait_time_is_over"));
			}
			
			if ( ! (this.cooldownIsOn(cd)) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(" | Can't release cooldown with waitTime <= 0! cooldown.start: ", global::haxe.lang.Runtime.toString(((object) (global::haxe.lang.Runtime.getField_f(cd, "TimeStart", 1523525877, true)) ))), ",\r\n             duration: "), global::haxe.lang.Runtime.toString(((object) (global::haxe.lang.Runtime.getField_f(cd, "Duration", 1849674612, true)) ))), ", time: "), global::haxe.lang.Runtime.toString(((object) (this.getTime()) ))), ", waitTime: "), global::haxe.lang.Runtime.toString(((object) (this.cooldownWaitTime(cd)) ))), "wait_time_is_over"));
			}
			
			// Same formula and args.Time that releaseHelpCooldown charges, so the balance check
			// matches the amount taken.
			int k = this.proratedPrice(price, cd, args);
			double balance = global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.real_balance", true));
			if (balance < k) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(" | Not enough crystals for cooldown release! ", global::haxe.lang.Runtime.toString(((object) (balance) ))), " < "), global::haxe.lang.Runtime.toString(((object) (k) ))), "not_enough_resources"));
			}
			
		}
		
		
		/// <summary>
		/// Charges the prorated price from real_balance. Request mode sets HelpCooldown.Duration to
		/// -1, which makes the wait TimeStart - 1 - now, negative for any now at or after the
		/// start, so the cooldown is off. Item mode adds the item's resource_id to its type's
		/// Excluded list and writes that list back.
		/// </summary>
		public virtual void releaseHelpCooldown(object args) {
			this.canReleaseHelpCooldown(args);
			int price = 0;
			object guild_local = global::haxe.root.globals.context.storage.getProperty("guild_local", true);
			if (global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(args, "ReleaseRequest", 912223336, true))) {
				object def = global::haxe.lang.Runtime.getField(this.getDef_GuildHelpRequest(), "help_request", 1959433361, true);
				price = ((int) (global::haxe.lang.Runtime.getField_f(def, "cooldown_skip_price", 1342550237, true)) );
				int k = this.proratedPrice(price, global::haxe.lang.Runtime.getField(guild_local, "HelpCooldown", 301182892, true), args);
				global::haxe.root.globals.context.player.reduce_real_balance(k, global::mimevel.modules._Reason.Reason_Impl_.GuildHelp_ReleaseHelpCooldown());
				// Only Duration changes; TimeStart keeps its value.
				global::haxe.root.globals.context.storage.set_property("guild_local.HelpCooldown.Duration", ((object) (-1) ));
			}
			else {
				object def = global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(this.getDef_GuildHelpRequest(), "request_items", 1158264784, true), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "ItemId", 1033774062, true)));
				price = ((int) (global::haxe.lang.Runtime.getField_f(def, "cooldown_skip_price", 1342550237, true)) );
				int k = price;
				object def1 = global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(this.getDef_GuildHelpRequest(), "request_items", 1158264784, true), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "ItemId", 1033774062, true)));
				object obj = global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(guild_local, "ResourceCooldowns", 1343824794, true), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(def1, "resource_type", 472942347, true)));
				global::haxe.root.globals.context.player.reduce_real_balance(this.proratedPrice(k, obj, args), global::mimevel.modules._Reason.Reason_Impl_.GuildHelp_ReleaseResourceCooldown(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(def1, "resource_id", 695437804, true))));
				((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(obj, "Excluded", 2061892714, true)) ))) ).push(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(def1, "resource_id", 695437804, true)));
				// The list is pushed in the fetched cooldown object and then written again at the
				// explicit path so storage holds the updated list.
				global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("guild_local.ResourceCooldowns.", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(def1, "resource_type", 472942347, true))), ".Excluded"), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(obj, "Excluded", 2061892714, true)) ))) ));
			}
			
		}
		
		
		/// <summary>
		/// Charges price in proportion to the time left: k = round(price * (TimeStart + Duration -
		/// args.Time) / Duration), and a result of 0 is raised to 1. Example: price 10, start 100,
		/// duration 50 and time 125 leave 25 of 50, so k = 5.
		/// </summary>
		private int proratedPrice(int price, object cd, object args) {
			int k = global::haxe.root.Math.round(((price * ((global::haxe.lang.Runtime.getField_f(cd, "TimeStart", 1523525877, true) + global::haxe.lang.Runtime.getField_f(cd, "Duration", 1849674612, true)) - global::haxe.lang.Runtime.getField_f(args, "Time", 936769581, true))) / global::haxe.lang.Runtime.getField_f(cd, "Duration", 1849674612, true)));
			if (k == 0) {
				k = 1;
			}
			
			return k;
		}
		
		
		/// <summary>
		/// Creates a help request for args.ItemId: purges expired chat messages, runs
		/// canRequestHelp and throws its Error unless the code is "ok", charges the prorated paidby
		/// cost, starts the general help cooldown and a fresh per-type resource cooldown with no
		/// exclusions, replaces the member's previous help request message and records the new id
		/// on the member.
		/// </summary>
		public virtual void requestHelp(object args) {
			this.removeOverdueMessages();
			object canrequesthelp = this.canRequestHelp(args);
			if ( ! (global::System.String.Equals(((global::haxe.root.Error) (global::haxe.lang.Runtime.getField(canrequesthelp, "Error", 106380200, true)) ).error_code, "ok")) ) {
				throw global::haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (global::haxe.lang.Runtime.getField(canrequesthelp, "Error", 106380200, true)) ));
			}
			
			object def = global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(this.getDef_GuildHelpRequest(), "request_items", 1158264784, true), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "ItemId", 1033774062, true)));
			if (global::haxe.lang.Runtime.compare(((object) (((int) (global::haxe.lang.Runtime.getField_f(def, "paidby_quantity", 1756151207, true)) )) ), ((object) (0) )) > 0) {
				// Cost scales with the amount actually requested: paidby_quantity / count * Count,
				// truncated; with 10, 5 and 3 that is 6.
				object resource_needed = global::mimevel.ResourcesTools.create(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(def, "paidby", 1737116899, true)), ((int) (((((double) (((int) (global::haxe.lang.Runtime.getField_f(def, "paidby_quantity", 1756151207, true)) )) ) / ((double) (((int) (global::haxe.lang.Runtime.getField_f(def, "count", 1248019663, true)) )) )) * ((int) (global::haxe.lang.Runtime.getField_f(canrequesthelp, "Count", 1569764527, true)) ))) ));
				global::haxe.root.globals.context.player.change_resource_balance(resource_needed, false, global::mimevel.modules._Reason.Reason_Impl_.GuildHelp_RequestEssence(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(def, "resource_id", 695437804, true))), default(global::haxe.root.Array), default(global::haxe.lang.Null<bool>));
			}
			
			object guild_cd_params = default(object);
			double time = this.getTime();
			// The per-type cooldown uses the item's cooldown; the general help cooldown below uses
			// help_request.cooldown.
			double duration = ((double) (((int) (global::haxe.lang.Runtime.getField_f(def, "cooldown", 2040679339, true)) )) );
			global::haxe.root.Array<object> noexcludes = new global::haxe.root.Array<object>();
			guild_cd_params = new global::haxe.lang.DynamicObject(new int[]{2061892714}, new object[]{noexcludes}, new int[]{1523525877, 1849674612}, new double[]{time, duration});
			object help_cooldown = this.createCooldown(((double) (((int) (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(this.getDef_GuildHelpRequest(), "help_request", 1959433361, true), "cooldown", 2040679339, true)) )) ));
			global::haxe.root.globals.context.storage.set_property("guild_local.HelpCooldown", help_cooldown);
			// Creates the ResourceCooldowns map when missing or null; otherwise only this type's
			// entry is replaced, which also clears its Excluded list.
			if ((global::haxe.root.globals.context.storage.has_property("guild_local.ResourceCooldowns") == false || global::haxe.root.globals.context.storage.getProperty("guild_local.ResourceCooldowns", true) == default(object))) {
				object resourceCooldowns = default(object);
				resourceCooldowns = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				global::haxe.root.Reflect.setField(resourceCooldowns, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(def, "resource_type", 472942347, true)), guild_cd_params);
				global::haxe.root.globals.context.storage.set_property("guild_local.ResourceCooldowns", resourceCooldowns);
			}
			else {
				global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("guild_local.ResourceCooldowns.", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(def, "resource_type", 472942347, true))), guild_cd_params);
			}
			
			int count = ((int) (global::haxe.lang.Runtime.getField_f(canrequesthelp, "Count", 1569764527, true)) );
			// For energy items Count is recomputed from the current energy gap with the same min
			// formula used in canRequestHelp.
			if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(def, "resource_id", 695437804, true)), "energy")) {
				count = ((int) (global::System.Math.Min(((double) ((((global::haxe.root.globals.context.storage.has_property("player.max_energy")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.max_energy", true))) : (0))) - (((global::haxe.root.globals.context.storage.has_property("player.energy")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.energy", true))) : (0)))) ), ((double) (((int) (global::haxe.lang.Runtime.getField_f(def, "count", 1248019663, true)) )) ))) );
			}
			
			object helpRequestParams = default(object);
			string str = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "ItemId", 1033774062, true));
			global::haxe.root.Array<object> helpedUsersIds = new global::haxe.root.Array<object>();
			// RequestedAmount is count; AssignedAmount and GivenAmount start at 0 and the helper
			// list is empty.
			helpRequestParams = new global::haxe.lang.DynamicObject(new int[]{625575664, 1176749865, 1439963223, 1883627020}, new object[]{helpedUsersIds, default(object), default(object), str}, new int[]{38080742, 82329030, 1345905429}, new double[]{((double) (0) ), ((double) (count) ), ((double) (0) )});
			object helpRequest = this.createRequest<object>("HelpRequest", this.getTime(), helpRequestParams);
			int requestid = this.getNextSharedId();
			double execution_time = this.getTime();
			object helpRequestMessageParams = default(object);
			object lifetime = global::haxe.lang.Runtime.getField(helpRequest, "Lifetime", 1176749865, true);
			helpRequestMessageParams = new global::haxe.lang.DynamicObject(new int[]{833599086, 1176749865}, new object[]{helpRequest, lifetime}, new int[]{}, new double[]{});
			object helpRequesMessage = this.createMessage<object>("HelpRequestMessage", execution_time, helpRequestMessageParams);
			// One help request per member stays in chat: the message at the previous HelpRequestId
			// is cleared before the new one is stored.
			if (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("guild.Chat.Messages.", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(this.currentGuildMember(), "HelpRequestId", 1172106729, true)) )) ))))) {
				global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("guild.Chat.Messages.", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(this.currentGuildMember(), "HelpRequestId", 1172106729, true)) )) ))), default(object));
			}
			
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("guild.Chat.Messages.", global::haxe.lang.Runtime.toString(((object) (requestid) ))), helpRequesMessage);
			// The member record now points at the new request, which fillSelfEnergyHelpRequest and
			// hasNonExpiredHelpRequest read.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("guild.GuildMembers.", this.currentUserId()), ".HelpRequestId"), ((object) (requestid) ));
			global::haxe.root.globals.context.tracker.logGuild_HelpRequest(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(def, "resource_id", 695437804, true)));
		}
		
		
		/// <summary>
		/// Walks every shared chat message and writes null over those messageExpired reports as
		/// expired.
		/// </summary>
		public virtual void removeOverdueMessages() {
			object requests = global::haxe.root.globals.context.storage.getProperty("guild.Chat.Messages", true);
			global::haxe.root.Array<object> helpRequestKeys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(requests);
			string userId = this.currentUserId();
			{
				int index = 0;
				while (index < helpRequestKeys.length) {
					string key = global::haxe.lang.Runtime.toString(helpRequestKeys[index]);
					++index;
					if (this.messageExpired(global::haxe.root.Reflect.field(requests, key))) {
						global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("guild.Chat.Messages.", key), default(object));
					}
					
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Resets guild.HelpsCount and each member's HelpsCount to 0; queued UnassignedHelp entries
		/// are left untouched.
		/// </summary>
		public virtual void wipeUnusedHelps() {
			global::haxe.root.Array<object> userKeys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.root.globals.context.storage.getProperty("guild.GuildMembers", true));
			global::haxe.root.globals.context.storage.set_property("guild.HelpsCount", ((object) (0) ));
			{
				int index = 0;
				while (index < userKeys.length) {
					string key = global::haxe.lang.Runtime.toString(userKeys[index]);
					++index;
					global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("guild.GuildMembers.", key), ".HelpsCount"), ((object) (0) ));
				}
				
			}
			
		}
		
		
		/// <summary>
		/// On while the wait is strictly positive; a wait of exactly 0 counts as off.
		/// </summary>
		public virtual bool cooldownIsOn(object cooldown) {
			return 0 < this.cooldownWaitTime(cooldown);
		}
		
		
		/// <summary>
		/// Remaining wait is TimeStart + Duration - now, and a null cooldown gives 0. Example:
		/// start 100, duration 60 and now 130 give 30.
		/// </summary>
		public virtual double cooldownWaitTime(object cooldown) {
			if (cooldown == default(object)) {
				return 0;
			}
			
			return ((global::haxe.lang.Runtime.getField_f(cooldown, "TimeStart", 1523525877, true) + global::haxe.lang.Runtime.getField_f(cooldown, "Duration", 1849674612, true)) - this.getTime());
		}
		
		
		/// <summary>
		/// Starts a cooldown at the current execution time with the given duration.
		/// </summary>
		public virtual object createCooldown(double duration) {
			double time = this.getTime();
			return new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{1523525877, 1849674612}, new double[]{time, duration});
		}
		
		
		/// <summary>
		/// True only for lifetimes with CanExpire set whose CreationTime + Duration is strictly
		/// before now: 1000 + 300 &lt; 1400 is expired, while 1300 at now 1300 is not.
		/// </summary>
		public virtual bool messageExpired(object message) {
			if (global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(message, "Lifetime", 1176749865, true), "CanExpire", 949106671, true))) {
				return ((global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(message, "Lifetime", 1176749865, true), "CreationTime", 1269811180, true) + global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(message, "Lifetime", 1176749865, true), "Duration", 1849674612, true)) < this.getTime());
			}
			
			return false;
		}
		
		
		/// <summary>
		/// Same rule applied to a request object's own Lifetime.
		/// </summary>
		public virtual bool requestExpired(object request) {
			if (global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(request, "Lifetime", 1176749865, true), "CanExpire", 949106671, true))) {
				return ((global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(request, "Lifetime", 1176749865, true), "CreationTime", 1269811180, true) + global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(request, "Lifetime", 1176749865, true), "Duration", 1849674612, true)) < this.getTime());
			}
			
			return false;
		}
		
		
		/// <summary>
		/// Walks chat ids from highest to lowest: expiring messages are removed only once expired,
		/// while non-expiring ones are counted and each one past max_shared_messages is removed, so
		/// the newest survive. Example: a max of 2 with non-expiring ids 7, 5 and 3 removes 3.
		/// </summary>
		public virtual void cleanSharedMessages() {
			object requestsList = global::haxe.root.globals.context.storage.getProperty("guild.Chat.Messages", true);
			int count = 0;
			int maxCount = ((int) (global::haxe.lang.Runtime.getField_f(this.getDef_GuildMessages(), "max_shared_messages", 363121163, true)) );
			{
				int index = 0;
				global::haxe.root.Array<object> keys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedDescendingIntKeys<object, object>(requestsList);
				while (index < keys.length) {
					string key = global::haxe.lang.Runtime.toString(keys[index]);
					++index;
					object value = global::haxe.root.Reflect.field(requestsList, key);
					if (global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(value, "Lifetime", 1176749865, true), "CanExpire", 949106671, true))) {
						if (this.messageExpired(value)) {
							global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("guild.Chat.Messages.", key), default(object));
						}
						
					}
					else {
						count++;
						if (count > maxCount) {
							global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("guild.Chat.Messages.", key), default(object));
						}
						
					}
					
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Same trimming for private messages with max_private_messages. Private ids are negative,
		/// so an ascending numeric walk meets the most recent ids first and the oldest surplus is
		/// dropped.
		/// </summary>
		public virtual void cleanPrivateMessages() {
			object privateMessages = global::haxe.root.globals.context.storage.getProperty("guild_local.PrivateMessages", true);
			int count = 0;
			int maxCount = ((int) (global::haxe.lang.Runtime.getField_f(this.getDef_GuildMessages(), "max_private_messages", 1599608323, true)) );
			{
				int index = 0;
				global::haxe.root.Array<object> keys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedIntKeys<object, object>(privateMessages);
				while (index < keys.length) {
					string key = global::haxe.lang.Runtime.toString(keys[index]);
					++index;
					object value = global::haxe.root.Reflect.field(privateMessages, key);
					if (global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(value, "Lifetime", 1176749865, true), "CanExpire", 949106671, true))) {
						if (this.messageExpired(value)) {
							global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("guild_local.PrivateMessages.", key), default(object));
						}
						
					}
					else {
						count++;
						if (count > maxCount) {
							global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("guild_local.PrivateMessages.", key), default(object));
						}
						
					}
					
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Only a Head or Elder may post. Announcements live under guild.GuildHouse.Announcements
		/// keyed by shared ids; when the count is at or above max_events, the entry with the first
		/// key in numeric order is removed before the new one is added.
		/// </summary>
		public virtual void announcementAdd(object args) {
			string userId = this.currentUserId();
			object member = this.currentGuildMember();
			if ( ! (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(member, "GuildRole", 745868969, true)), "Head")) && ! (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(member, "GuildRole", 745868969, true)), "Elder")) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Role of the Player ", userId), " haven't pemission to add Announcement"), "not_allowed"));
			}
			
			object announcementMessageParams = default(object);
			string announcementText = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "Text", 936573133, true));
			double time = global::haxe.lang.Runtime.getField_f(args, "Time", 936769581, true);
			announcementMessageParams = new global::haxe.lang.DynamicObject(new int[]{936573133, 985272835}, new object[]{announcementText, userId}, new int[]{936769581}, new double[]{time});
			int max_count = ((int) (global::haxe.lang.Runtime.getField_f(this.getDef_GuildOptions(), "max_events", 565490324, true)) );
			object houseObject = global::haxe.root.globals.context.storage.getProperty("guild.GuildHouse.Announcements", true);
			if (((global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(houseObject).length >= max_count) == true)) {
				// Example: max_events 3 with ids 4, 9 and 12 removes 4, then the new announcement
				// takes the next shared id.
				string key = global::haxe.lang.Runtime.toString(global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedIntKeys<object, object>(houseObject)[0]);
				global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("guild.GuildHouse.Announcements.", key), default(object));
			}
			
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("guild.GuildHouse.Announcements.", global::haxe.lang.Runtime.toString(((object) (this.getNextSharedId()) ))), announcementMessageParams);
			global::haxe.root.globals.context.tracker.logGuild_AnnouncementAdded(announcementMessageParams);
		}
		
		
		/// <summary>
		/// A Head may delete any announcement; an Elder only one they wrote. Everyone else,
		/// including an Elder deleting another member's post, gets not_allowed.
		/// </summary>
		public virtual void announcementDelete(object args) {
			object member = this.currentGuildMember();
			string userId = this.currentUserId();
			int announcementId = ((int) (global::haxe.lang.Runtime.getField_f(args, "AnnouncementId", 420757666, true)) );
			string announcementAutor = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.field(global::haxe.root.globals.context.storage.getProperty("guild.GuildHouse.Announcements", true), global::haxe.root.Std.@string(((object) (announcementId) ))), "Autor", 985272835, true));
			// && binds tighter than ||, so this reads Head || (Elder && author).
			if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(member, "GuildRole", 745868969, true)), "Head") || global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(member, "GuildRole", 745868969, true)), "Elder") && global::System.String.Equals(userId, announcementAutor)) {
				global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("guild.GuildHouse.Announcements.", global::haxe.lang.Runtime.toString(((object) (announcementId) ))), default(object));
			}
			else {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Role of the Player ", userId), " haven't pemission to delete Announcement"), "not_allowed"));
			}
			
		}
		
		
		/// <summary>
		/// Throws not_allowed while the member has an open, unexpired help request: HelpRequestId
		/// nonzero, a chat message at that id, and the request inside it not expired. Returns
		/// normally otherwise.
		/// </summary>
		public virtual void hasNonExpiredHelpRequest() {
			if (((int) (global::haxe.lang.Runtime.getField_f(this.currentGuildMember(), "HelpRequestId", 1172106729, true)) ) != 0 && global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("guild.Chat.Messages.", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(this.currentGuildMember(), "HelpRequestId", 1172106729, true)) )) )))) && ! (this.requestExpired(global::haxe.lang.Runtime.getField(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("guild.Chat.Messages.", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(this.currentGuildMember(), "HelpRequestId", 1172106729, true)) )) ))), true), "HelpRequest", 833599086, true))) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Not allowed", "not_allowed"));
			}
			
		}
		
		
		/// <summary>
		/// Reflection lookup by field hash: each method of this class is returned as a Closure
		/// bound to this instance, and unknown hashes fall through to the base object.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			switch (hash) {
				case 481778076:
				{
					return new global::haxe.lang.Closure(this, "hasNonExpiredHelpRequest", 481778076);
				}
				
				
				case 1189736530:
				{
					return new global::haxe.lang.Closure(this, "announcementDelete", 1189736530);
				}
				
				
				case 2014458778:
				{
					return new global::haxe.lang.Closure(this, "announcementAdd", 2014458778);
				}
				
				
				case 417707366:
				{
					return new global::haxe.lang.Closure(this, "cleanPrivateMessages", 417707366);
				}
				
				
				case 1897849850:
				{
					return new global::haxe.lang.Closure(this, "cleanSharedMessages", 1897849850);
				}
				
				
				case 514965526:
				{
					return new global::haxe.lang.Closure(this, "requestExpired", 514965526);
				}
				
				
				case 346138782:
				{
					return new global::haxe.lang.Closure(this, "messageExpired", 346138782);
				}
				
				
				case 1272761031:
				{
					return new global::haxe.lang.Closure(this, "createCooldown", 1272761031);
				}
				
				
				case 1010260973:
				{
					return new global::haxe.lang.Closure(this, "cooldownWaitTime", 1010260973);
				}
				
				
				case 641800436:
				{
					return new global::haxe.lang.Closure(this, "cooldownIsOn", 641800436);
				}
				
				
				case 775524949:
				{
					return new global::haxe.lang.Closure(this, "wipeUnusedHelps", 775524949);
				}
				
				
				case 417697768:
				{
					return new global::haxe.lang.Closure(this, "removeOverdueMessages", 417697768);
				}
				
				
				case 1584173488:
				{
					return new global::haxe.lang.Closure(this, "requestHelp", 1584173488);
				}
				
				
				case 1412842483:
				{
					return new global::haxe.lang.Closure(this, "releaseHelpCooldown", 1412842483);
				}
				
				
				case 1846219203:
				{
					return new global::haxe.lang.Closure(this, "canReleaseHelpCooldown", 1846219203);
				}
				
				
				case 2120884413:
				{
					return new global::haxe.lang.Closure(this, "isAbleToRecieveHelp", 2120884413);
				}
				
				
				case 921361340:
				{
					return new global::haxe.lang.Closure(this, "recieveHelp", 921361340);
				}
				
				
				case 1341634230:
				{
					return new global::haxe.lang.Closure(this, "respondHelp", 1341634230);
				}
				
				
				case 1248188919:
				{
					return new global::haxe.lang.Closure(this, "fillSelfEnergyHelpRequest", 1248188919);
				}
				
				
				case 970395520:
				{
					return new global::haxe.lang.Closure(this, "canRequestHelp", 970395520);
				}
				
				
				case 1667439345:
				{
					return new global::haxe.lang.Closure(this, "canHelp", 1667439345);
				}
				
				
				case 1857728740:
				{
					return new global::haxe.lang.Closure(this, "getNextId", 1857728740);
				}
				
				
				case 312841129:
				{
					return new global::haxe.lang.Closure(this, "getNextSharedId", 312841129);
				}
				
				
				case 2098567150:
				{
					return new global::haxe.lang.Closure(this, "updateGuildPreferences", 2098567150);
				}
				
				
				case 18504066:
				{
					return new global::haxe.lang.Closure(this, "updateMute", 18504066);
				}
				
				
				case 1663537664:
				{
					return new global::haxe.lang.Closure(this, "cleanOldFriendRequests", 1663537664);
				}
				
				
				case 1189788556:
				{
					return new global::haxe.lang.Closure(this, "cleanOldInvites", 1189788556);
				}
				
				
				case 1296876805:
				{
					return new global::haxe.lang.Closure(this, "addPrivateMessage", 1296876805);
				}
				
				
				case 1921972159:
				{
					return new global::haxe.lang.Closure(this, "recievePrivateMessage", 1921972159);
				}
				
				
				case 1675753068:
				{
					return new global::haxe.lang.Closure(this, "sendPrivateMessage", 1675753068);
				}
				
				
				case 2016488129:
				{
					return new global::haxe.lang.Closure(this, "addSharedMessage", 2016488129);
				}
				
				
				case 1750784889:
				{
					return new global::haxe.lang.Closure(this, "clearMessages", 1750784889);
				}
				
				
				case 33959568:
				{
					return new global::haxe.lang.Closure(this, "receiveRecallOldEntryRequest", 33959568);
				}
				
				
				case 1718582027:
				{
					return new global::haxe.lang.Closure(this, "sendRecallOldEntryRequest", 1718582027);
				}
				
				
				case 988884295:
				{
					return new global::haxe.lang.Closure(this, "recieveSharedMessage", 988884295);
				}
				
				
				case 978150202:
				{
					return new global::haxe.lang.Closure(this, "sendSharedMessage", 978150202);
				}
				
				
				case 397954427:
				{
					return new global::haxe.lang.Closure(this, "enterGuild", 397954427);
				}
				
				
				case 509233379:
				{
					return new global::haxe.lang.Closure(this, "sendEnterGuild", 509233379);
				}
				
				
				case 385666538:
				{
					return new global::haxe.lang.Closure(this, "acceptFriendshipRequestResult", 385666538);
				}
				
				
				case 305601231:
				{
					return new global::haxe.lang.Closure(this, "respondFriendship", 305601231);
				}
				
				
				case 1388408137:
				{
					return new global::haxe.lang.Closure(this, "requestFriendship", 1388408137);
				}
				
				
				case 1578641177:
				{
					return new global::haxe.lang.Closure(this, "canRequestFriendship", 1578641177);
				}
				
				
				case 534507977:
				{
					return new global::haxe.lang.Closure(this, "invite", 534507977);
				}
				
				
				case 1914848761:
				{
					return new global::haxe.lang.Closure(this, "canInvite", 1914848761);
				}
				
				
				case 2051252643:
				{
					return new global::haxe.lang.Closure(this, "canAcceptUser", 2051252643);
				}
				
				
				case 207104675:
				{
					return new global::haxe.lang.Closure(this, "requestEntry", 207104675);
				}
				
				
				case 773571283:
				{
					return new global::haxe.lang.Closure(this, "canRequestEntry", 773571283);
				}
				
				
				case 1645045800:
				{
					return new global::haxe.lang.Closure(this, "initializeGuildLocal", 1645045800);
				}
				
				
				case 39063083:
				{
					return new global::haxe.lang.Closure(this, "createMessage", 39063083);
				}
				
				
				case 751286195:
				{
					return new global::haxe.lang.Closure(this, "createRequest", 751286195);
				}
				
				
				case 1941005322:
				{
					return new global::haxe.lang.Closure(this, "saveMessage", 1941005322);
				}
				
				
				case 1925943779:
				{
					return new global::haxe.lang.Closure(this, "removeMessage", 1925943779);
				}
				
				
				case 841373782:
				{
					return new global::haxe.lang.Closure(this, "safeRemoveMessage", 841373782);
				}
				
				
				case 1769126865:
				{
					return new global::haxe.lang.Closure(this, "getMessage", 1769126865);
				}
				
				
				case 332364425:
				{
					return new global::haxe.lang.Closure(this, "removeGuildMember", 332364425);
				}
				
				
				case 1258890035:
				{
					return new global::haxe.lang.Closure(this, "hasGuildMember", 1258890035);
				}
				
				
				case 1695907849:
				{
					return new global::haxe.lang.Closure(this, "createNewGuildMember", 1695907849);
				}
				
				
				case 288566328:
				{
					return new global::haxe.lang.Closure(this, "setRole", 288566328);
				}
				
				
				case 1887489882:
				{
					return new global::haxe.lang.Closure(this, "sendChangeRoleMessages", 1887489882);
				}
				
				
				case 1962814855:
				{
					return new global::haxe.lang.Closure(this, "assignNewRole", 1962814855);
				}
				
				
				case 1134299121:
				{
					return new global::haxe.lang.Closure(this, "checkGuildHasPlaceFor", 1134299121);
				}
				
				
				case 679028704:
				{
					return new global::haxe.lang.Closure(this, "guildHasPlace", 679028704);
				}
				
				
				case 523041810:
				{
					return new global::haxe.lang.Closure(this, "hasRightsToChangeRole", 523041810);
				}
				
				
				case 1583333207:
				{
					return new global::haxe.lang.Closure(this, "canAssignNewRole", 1583333207);
				}
				
				
				case 930255216:
				{
					return new global::haxe.lang.Closure(this, "change", 930255216);
				}
				
				
				case 406956460:
				{
					return new global::haxe.lang.Closure(this, "receiveRemoveGuild", 406956460);
				}
				
				
				case 1631166055:
				{
					return new global::haxe.lang.Closure(this, "sendRemoveGuild", 1631166055);
				}
				
				
				case 1971985567:
				{
					return new global::haxe.lang.Closure(this, "canRemoveGuild", 1971985567);
				}
				
				
				case 1270177023:
				{
					return new global::haxe.lang.Closure(this, "receiveLeaveGuild", 1270177023);
				}
				
				
				case 1198626980:
				{
					return new global::haxe.lang.Closure(this, "sendLeaveGuild", 1198626980);
				}
				
				
				case 2047592812:
				{
					return new global::haxe.lang.Closure(this, "canLeaveGuild", 2047592812);
				}
				
				
				case 2054525769:
				{
					return new global::haxe.lang.Closure(this, "receiveKick", 2054525769);
				}
				
				
				case 1785722009:
				{
					return new global::haxe.lang.Closure(this, "createService", 1785722009);
				}
				
				
				case 1524094254:
				{
					return new global::haxe.lang.Closure(this, "sendKick", 1524094254);
				}
				
				
				case 1700904950:
				{
					return new global::haxe.lang.Closure(this, "canKick", 1700904950);
				}
				
				
				case 1168956277:
				{
					return new global::haxe.lang.Closure(this, "receiveRespondRequestEntry", 1168956277);
				}
				
				
				case 202408752:
				{
					return new global::haxe.lang.Closure(this, "sendRespondRequestEntry", 202408752);
				}
				
				
				case 1725823336:
				{
					return new global::haxe.lang.Closure(this, "canRespondRequestEntry", 1725823336);
				}
				
				
				case 1357506832:
				{
					return new global::haxe.lang.Closure(this, "sendInviteRespondMessages", 1357506832);
				}
				
				
				case 1959352603:
				{
					return new global::haxe.lang.Closure(this, "receiveRespondInvite", 1959352603);
				}
				
				
				case 1664365206:
				{
					return new global::haxe.lang.Closure(this, "sendRespondInvite", 1664365206);
				}
				
				
				case 189443790:
				{
					return new global::haxe.lang.Closure(this, "canRespondInvite", 189443790);
				}
				
				
				case 1655852124:
				{
					return new global::haxe.lang.Closure(this, "receiveJoinOpenGuild", 1655852124);
				}
				
				
				case 1360864727:
				{
					return new global::haxe.lang.Closure(this, "sendJoinOpenGuild", 1360864727);
				}
				
				
				case 2033426959:
				{
					return new global::haxe.lang.Closure(this, "canJoinOpenGuild", 2033426959);
				}
				
				
				case 1133052916:
				{
					return new global::haxe.lang.Closure(this, "receiveCreateGuild", 1133052916);
				}
				
				
				case 209778863:
				{
					return new global::haxe.lang.Closure(this, "sendCreateGuild", 209778863);
				}
				
				
				case 550598375:
				{
					return new global::haxe.lang.Closure(this, "canCreateGuild", 550598375);
				}
				
				
				case 1351674549:
				{
					return new global::haxe.lang.Closure(this, "getDef_GuildEmblemTextures", 1351674549);
				}
				
				
				case 1189092539:
				{
					return new global::haxe.lang.Closure(this, "getDef_GuildOptions", 1189092539);
				}
				
				
				case 1405624527:
				{
					return new global::haxe.lang.Closure(this, "getDef_GuildMessages", 1405624527);
				}
				
				
				case 575371883:
				{
					return new global::haxe.lang.Closure(this, "getDef_GuildHelpRequest", 575371883);
				}
				
				
				case 1169594568:
				{
					return new global::haxe.lang.Closure(this, "check", 1169594568);
				}
				
				
				case 1727969383:
				{
					return new global::haxe.lang.Closure(this, "getStatisticsInfo", 1727969383);
				}
				
				
				case 910894234:
				{
					return new global::haxe.lang.Closure(this, "isGuildMemberOf", 910894234);
				}
				
				
				case 1046845124:
				{
					return new global::haxe.lang.Closure(this, "linkedToAnotherGuild", 1046845124);
				}
				
				
				case 1780437087:
				{
					return new global::haxe.lang.Closure(this, "linkedToGuild", 1780437087);
				}
				
				
				case 1017582788:
				{
					return new global::haxe.lang.Closure(this, "isInGuild", 1017582788);
				}
				
				
				case 528497770:
				{
					return new global::haxe.lang.Closure(this, "currentGuildLevel", 528497770);
				}
				
				
				case 2133633684:
				{
					return new global::haxe.lang.Closure(this, "currentGuildType", 2133633684);
				}
				
				
				case 1295681845:
				{
					return new global::haxe.lang.Closure(this, "currentGuildId", 1295681845);
				}
				
				
				case 625720351:
				{
					return new global::haxe.lang.Closure(this, "currentUserId", 625720351);
				}
				
				
				case 1360708788:
				{
					return new global::haxe.lang.Closure(this, "currentGuildMember", 1360708788);
				}
				
				
				case 528448451:
				{
					return new global::haxe.lang.Closure(this, "getTime", 528448451);
				}
				
				
				case 743208627:
				{
					return new global::haxe.lang.Closure(this, "debug_becomeHead", 743208627);
				}
				
				
				case 478119651:
				{
					return new global::haxe.lang.Closure(this, "guildTestCall", 478119651);
				}
				
				
				// Falls back to the base lookup for non-method fields and names not handled here.
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
			switch (hash) {
				case 481778076:
				{
					this.hasNonExpiredHelpRequest();
					break;
				}
				
				
				case 1189736530:
				{
					this.announcementDelete(dynargs[0]);
					break;
				}
				
				
				case 2014458778:
				{
					this.announcementAdd(dynargs[0]);
					break;
				}
				
				
				case 417707366:
				{
					this.cleanPrivateMessages();
					break;
				}
				
				
				case 1897849850:
				{
					this.cleanSharedMessages();
					break;
				}
				
				
				case 514965526:
				{
					return this.requestExpired(dynargs[0]);
				}
				
				
				case 346138782:
				{
					return this.messageExpired(dynargs[0]);
				}
				
				
				case 1272761031:
				{
					return this.createCooldown(global::haxe.lang.Runtime.toDouble(dynargs[0]));
				}
				
				
				case 1010260973:
				{
					return this.cooldownWaitTime(dynargs[0]);
				}
				
				
				case 641800436:
				{
					return this.cooldownIsOn(dynargs[0]);
				}
				
				
				case 775524949:
				{
					this.wipeUnusedHelps();
					break;
				}
				
				
				case 417697768:
				{
					this.removeOverdueMessages();
					break;
				}
				
				
				case 1584173488:
				{
					this.requestHelp(dynargs[0]);
					break;
				}
				
				
				case 1412842483:
				{
					this.releaseHelpCooldown(dynargs[0]);
					break;
				}
				
				
				case 1846219203:
				{
					this.canReleaseHelpCooldown(dynargs[0]);
					break;
				}
				
				
				case 2120884413:
				{
					return this.isAbleToRecieveHelp();
				}
				
				
				case 921361340:
				{
					this.recieveHelp();
					break;
				}
				
				
				case 1341634230:
				{
					this.respondHelp(dynargs[0]);
					break;
				}
				
				
				case 1248188919:
				{
					this.fillSelfEnergyHelpRequest(dynargs[0]);
					break;
				}
				
				
				case 970395520:
				{
					return this.canRequestHelp(dynargs[0]);
				}
				
				
				case 1667439345:
				{
					this.canHelp(dynargs[0]);
					break;
				}
				
				
				case 1857728740:
				{
					return this.getNextId();
				}
				
				
				case 312841129:
				{
					return this.getNextSharedId();
				}
				
				
				case 2098567150:
				{
					this.updateGuildPreferences(dynargs[0]);
					break;
				}
				
				
				case 18504066:
				{
					this.updateMute(dynargs[0]);
					break;
				}
				
				
				case 1663537664:
				{
					this.cleanOldFriendRequests(dynargs[0]);
					break;
				}
				
				
				case 1189788556:
				{
					this.cleanOldInvites(dynargs[0]);
					break;
				}
				
				
				case 1296876805:
				{
					this.addPrivateMessage(dynargs[0]);
					break;
				}
				
				
				case 1921972159:
				{
					this.recievePrivateMessage(dynargs[0]);
					break;
				}
				
				
				case 1675753068:
				{
					this.sendPrivateMessage(dynargs[0]);
					break;
				}
				
				
				case 2016488129:
				{
					this.addSharedMessage(dynargs[0]);
					break;
				}
				
				
				case 1750784889:
				{
					this.clearMessages(global::haxe.lang.Runtime.toString(dynargs[0]));
					break;
				}
				
				
				case 33959568:
				{
					this.receiveRecallOldEntryRequest(dynargs[0]);
					break;
				}
				
				
				case 1718582027:
				{
					this.sendRecallOldEntryRequest(dynargs[0]);
					break;
				}
				
				
				case 988884295:
				{
					this.recieveSharedMessage(dynargs[0]);
					break;
				}
				
				
				case 978150202:
				{
					this.sendSharedMessage(dynargs[0]);
					break;
				}
				
				
				case 397954427:
				{
					this.enterGuild(dynargs[0]);
					break;
				}
				
				
				case 509233379:
				{
					this.sendEnterGuild(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1]);
					break;
				}
				
				
				case 385666538:
				{
					this.acceptFriendshipRequestResult(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]));
					break;
				}
				
				
				case 305601231:
				{
					this.respondFriendship(dynargs[0]);
					break;
				}
				
				
				case 1388408137:
				{
					this.requestFriendship(dynargs[0]);
					break;
				}
				
				
				case 1578641177:
				{
					this.canRequestFriendship(dynargs[0]);
					break;
				}
				
				
				case 534507977:
				{
					this.invite(dynargs[0]);
					break;
				}
				
				
				case 1914848761:
				{
					this.canInvite(dynargs[0]);
					break;
				}
				
				
				case 2051252643:
				{
					this.canAcceptUser(global::haxe.lang.Runtime.toString(dynargs[0]));
					break;
				}
				
				
				case 207104675:
				{
					this.requestEntry(dynargs[0]);
					break;
				}
				
				
				case 773571283:
				{
					this.canRequestEntry(dynargs[0]);
					break;
				}
				
				
				case 1645045800:
				{
					this.initializeGuildLocal();
					break;
				}
				
				
				case 39063083:
				{
					// Generic methods are dispatched with T as object.
					return this.createMessage<object>(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toDouble(dynargs[1]), dynargs[2]);
				}
				
				
				case 751286195:
				{
					return this.createRequest<object>(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toDouble(dynargs[1]), dynargs[2]);
				}
				
				
				case 1941005322:
				{
					this.saveMessage<object>(global::haxe.lang.Runtime.toInt(dynargs[0]), dynargs[1]);
					break;
				}
				
				
				case 1925943779:
				{
					this.removeMessage(global::haxe.lang.Runtime.toInt(dynargs[0]));
					break;
				}
				
				
				case 841373782:
				{
					this.safeRemoveMessage(global::haxe.lang.Runtime.toInt(dynargs[0]));
					break;
				}
				
				
				case 1769126865:
				{
					return this.getMessage<object>(global::haxe.lang.Runtime.toInt(dynargs[0]));
				}
				
				
				case 332364425:
				{
					return this.removeGuildMember(global::haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 1258890035:
				{
					return this.hasGuildMember(global::haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 1695907849:
				{
					this.createNewGuildMember(global::haxe.lang.Runtime.toString(dynargs[0]));
					break;
				}
				
				
				case 288566328:
				{
					this.setRole(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]));
					break;
				}
				
				
				case 1887489882:
				{
					this.sendChangeRoleMessages(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]), global::haxe.lang.Runtime.toString(dynargs[2]), global::haxe.lang.Runtime.toString(dynargs[3]), global::haxe.lang.Runtime.toDouble(dynargs[4]));
					break;
				}
				
				
				case 1962814855:
				{
					this.assignNewRole(dynargs[0]);
					break;
				}
				
				
				case 1134299121:
				{
					this.checkGuildHasPlaceFor(global::haxe.lang.Runtime.toString(dynargs[0]));
					break;
				}
				
				
				case 679028704:
				{
					return this.guildHasPlace();
				}
				
				
				case 523041810:
				{
					return this.hasRightsToChangeRole(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]), global::haxe.lang.Runtime.toString(dynargs[2]));
				}
				
				
				case 1583333207:
				{
					this.canAssignNewRole(dynargs[0]);
					break;
				}
				
				
				case 930255216:
				{
					this.change(dynargs[0]);
					break;
				}
				
				
				case 406956460:
				{
					this.receiveRemoveGuild(dynargs[0]);
					break;
				}
				
				
				case 1631166055:
				{
					this.sendRemoveGuild(dynargs[0]);
					break;
				}
				
				
				case 1971985567:
				{
					this.canRemoveGuild(dynargs[0]);
					break;
				}
				
				
				case 1270177023:
				{
					this.receiveLeaveGuild(dynargs[0]);
					break;
				}
				
				
				case 1198626980:
				{
					this.sendLeaveGuild(dynargs[0]);
					break;
				}
				
				
				case 2047592812:
				{
					this.canLeaveGuild(dynargs[0]);
					break;
				}
				
				
				case 2054525769:
				{
					this.receiveKick(dynargs[0]);
					break;
				}
				
				
				case 1785722009:
				{
					this.createService(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1], global::haxe.lang.Runtime.toString(dynargs[2]));
					break;
				}
				
				
				case 1524094254:
				{
					this.sendKick(dynargs[0]);
					break;
				}
				
				
				case 1700904950:
				{
					this.canKick(dynargs[0]);
					break;
				}
				
				
				case 1168956277:
				{
					this.receiveRespondRequestEntry(dynargs[0]);
					break;
				}
				
				
				case 202408752:
				{
					this.sendRespondRequestEntry(dynargs[0]);
					break;
				}
				
				
				case 1725823336:
				{
					this.canRespondRequestEntry(dynargs[0]);
					break;
				}
				
				
				case 1357506832:
				{
					this.sendInviteRespondMessages(dynargs[0], global::haxe.lang.Runtime.toString(dynargs[1]), global::haxe.lang.Runtime.toDouble(dynargs[2]));
					break;
				}
				
				
				case 1959352603:
				{
					this.receiveRespondInvite(dynargs[0]);
					break;
				}
				
				
				case 1664365206:
				{
					this.sendRespondInvite(dynargs[0]);
					break;
				}
				
				
				case 189443790:
				{
					this.canRespondInvite(dynargs[0]);
					break;
				}
				
				
				case 1655852124:
				{
					this.receiveJoinOpenGuild(dynargs[0]);
					break;
				}
				
				
				case 1360864727:
				{
					this.sendJoinOpenGuild(dynargs[0]);
					break;
				}
				
				
				case 2033426959:
				{
					this.canJoinOpenGuild(dynargs[0]);
					break;
				}
				
				
				case 1133052916:
				{
					this.receiveCreateGuild(dynargs[0]);
					break;
				}
				
				
				case 209778863:
				{
					this.sendCreateGuild(dynargs[0]);
					break;
				}
				
				
				case 550598375:
				{
					this.canCreateGuild(dynargs[0]);
					break;
				}
				
				
				case 1351674549:
				{
					return this.getDef_GuildEmblemTextures();
				}
				
				
				case 1189092539:
				{
					return this.getDef_GuildOptions();
				}
				
				
				case 1405624527:
				{
					return this.getDef_GuildMessages();
				}
				
				
				case 575371883:
				{
					return this.getDef_GuildHelpRequest();
				}
				
				
				case 1169594568:
				{
					this.check(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1], dynargs[2]);
					break;
				}
				
				
				case 1727969383:
				{
					return this.getStatisticsInfo();
				}
				
				
				case 910894234:
				{
					return this.isGuildMemberOf(global::haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 1046845124:
				{
					return this.linkedToAnotherGuild(global::haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 1780437087:
				{
					return this.linkedToGuild(global::haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 1017582788:
				{
					return this.isInGuild();
				}
				
				
				case 528497770:
				{
					return this.currentGuildLevel();
				}
				
				
				case 2133633684:
				{
					return this.currentGuildType();
				}
				
				
				case 1295681845:
				{
					return this.currentGuildId();
				}
				
				
				case 625720351:
				{
					return this.currentUserId();
				}
				
				
				case 1360708788:
				{
					return this.currentGuildMember();
				}
				
				
				case 528448451:
				{
					return this.getTime();
				}
				
				
				case 743208627:
				{
					this.debug_becomeHead();
					break;
				}
				
				
				case 478119651:
				{
					this.guildTestCall();
					break;
				}
				
				
				// Unknown hashes go to the base class.
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			
			// Result for every void method reached through the switch.
			return default(object);
		}
		
	}
}

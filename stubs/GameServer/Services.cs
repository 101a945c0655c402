// Stand-in for the game's server (not available): the service results that received actions ask
// for (league opponents, tournament opponents, gifts and wishes between players, guild changes).
// The client's shared logic asks for them with env.createService, which never reaches the wire,
// so they are answered from the action's name and params. No game rules are checked here.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class Services
	{
		private const int LeagueSize = 7;

		public static void ForAction(Store store, PlayerState state, User user, string name, JsonObject args, JsonObject reply)
		{
			double time = Number(args["time"] ?? args["Time"]);
			if (args["operation_id"] != null && args["service_id"] != null)
				store.ServiceUsed(user, (int)Number(args["operation_id"]));
			switch (name)
			{
				case "set_player_name":
					// The client sends the name as base64 UTF-8.
					if (args["new_name"] != null)
						user.Name = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(args["new_name"].ToString()));
					break;
				case "DLFStartBattle":
					// A league enemy fought is struck off (who won is the client's to say).
					if (args["battle_type"]?.ToString() == "custom_battle")
						foreach (var enemy in args["enemy_ids"] as JsonArray ?? new JsonArray())
							user.LeagueToFight.Remove(enemy?.ToString());
					break;
				case "DLFUpdateLeague":
					// A new league is asked for when the player has none yet, the last one has run
					// out, or each of its enemies has been fought (the client asks once it has
					// beaten them all).
					if (user.LeagueExpires < 0 || time >= user.LeagueExpires || user.LeagueToFight.Count == 0)
					{
						var opponents = Opponents(state, LeagueSize);
						// Without a full team the client keeps no league, so it is asked again.
						if (opponents.Count >= LeagueSize)
						{
							user.LeagueExpires = time + Program.LeagueHours() * 3600000;
							// The beaten enemies of a finished league smaller than a full one stay in
							// the next: the client takes the first opponents for the places left.
							int kept = user.LeagueToFight.Count == 0 && user.LeagueSize < LeagueSize ? user.LeagueSize : 0;
							user.LeagueToFight = opponents.Select(o => o.Key).Take(LeagueSize - kept).ToHashSet();
							user.LeagueSize = kept + user.LeagueToFight.Count;
						}
						store.QueueService(user, "league_stage", opponents);
					}
					break;
				case "DLFUpdateTournamentCommand":
					store.QueueService(user, "tournament", new JsonObject { ["users"] = Opponents(state, int.MaxValue), ["rank"] = store.ByBattlePoints().IndexOf(user) + 1 });
					break;
				case "send_gift":
					Deliver(store, args["user_id"], "gift", new JsonObject
					{
						["type_id"] = args["gift_id"]?.DeepClone(), ["gift_id"] = args["gift_id"]?.DeepClone(), ["user_id"] = user.Uid,
						["for_real"] = args["for_real"]?.DeepClone() ?? false, ["request"] = false, ["amount"] = 1, ["thank"] = 0, ["sender_level"] = user.Level
					});
					break;
				case "send_wish":
					Deliver(store, args["user_id"], "wish", new JsonObject { ["type_id"] = args["gift_id"]?.DeepClone(), ["user_id"] = user.Uid });
					break;
				case "Guild_CreateGuildCommand":
					{
						var guild = store.CreateGuild(user, args);
						store.JoinGuild(user, guild, 4);
						// The guild is linked first (gamedata.guild is applied before the services),
						// then the client's receiveCreateGuild fills it from the same args and adds the head.
						reply["gamedata"] = reply["gamedata"] ?? new JsonObject();
						reply["gamedata"]["guild"] = GuildState(store, guild, user.Uid);
						store.QueueService(user, "guild_create", args.DeepClone());
					}
					break;
				case "Guild_JoinOpenGuildCommand":
				case "Guild_RespondInviteCommand":
				case "Guild_RespondRequestEntryCommand":
					Enter(store, user, name, args, reply);
					break;
				case "Guild_KickCommand":
					{
						var kicked = store.FindUser(args["KickedId"]?.ToString());
						if (kicked != null)
						{
							store.LeaveGuild(kicked);
							store.QueueService(kicked, "guild_kick", args.DeepClone());
						}
						store.QueueService(user, "guild_kick", args.DeepClone());
					}
					break;
				case "Guild_LeaveGuildCommand":
					{
						var leaveArgs = (JsonObject)args.DeepClone();
						leaveArgs["GuildId"] = user.GuildId;
						store.LeaveGuild(user);
						store.QueueService(user, "guild_leave", leaveArgs);
					}
					break;
				case "Guild_RemoveGuildCommand":
					{
						var removeArgs = (JsonObject)args.DeepClone();
						string guildId = args["GuildId"]?.ToString() ?? user.GuildId;
						removeArgs["GuildId"] = guildId;
						var members = store.AllUsers().Where(u => u.GuildId == guildId).ToList();
						store.RemoveGuild(guildId);
						foreach (var member in members)
							store.QueueService(member, "guild_remove", removeArgs.DeepClone());
						if (!members.Contains(user))
							store.QueueService(user, "guild_remove", removeArgs);
					}
					break;
				case "Guild_UseGuildServiceResultCommand":
					// Once the client has applied a service that took the player out of the guild
					// (leave, kick, remove), the guild is unlinked.
					if (user.GuildId == null)
					{
						reply["gamedata"] = reply["gamedata"] ?? new JsonObject();
						reply["gamedata"]["guild"] = null;
					}
					break;
				case "Guild_AssignNewRoleCommand":
					{
						var member = store.FindUser(args["UserId"]?.ToString());
						int role = Array.IndexOf(new[] { "NotInGuild", "GuildMember", "Mentor", "Elder", "Head" }, args["GuildRole"]?.ToString());
						if (member != null && member.GuildId == user.GuildId && role > 0)
							member.GuildRole = role;
					}
					break;
				case "Guild_ChangeCommand":
					{
						var guild = store.FindGuild(user.GuildId);
						if (guild != null)
							foreach (var field in new[] { "Description", "GuildType", "MinimumEntryLevel" })
								guild[field] = args[field]?.DeepClone();
					}
					break;
				case "Guild_RequestEntryCommand":
					{
						// The request goes to the guild's chat, where its members may answer it.
						var guild = store.FindGuild(args["EntryGuildId"]?.ToString());
						if (guild != null)
						{
							var request = Request("EntryRequest", user.Uid, time, "request_lifetimes", state);
							request["EntryGuildId"] = guild["GuildId"]?.DeepClone();
							store.AddGuildMessage((string)guild["GuildId"], Message("EntryRequestMessage", time, "EntryRequest", request));
							foreach (var member in store.AllUsers().Where(u => u.GuildId == (string)guild["GuildId"]))
								PushGuild(store, member, guild, null);
						}
					}
					break;
				case "Guild_InviteCommand":
					{
						var request = Request("InvitationRequest", user.Uid, time, "request_lifetimes", state);
						request["InvitingGuildId"] = user.GuildId;
						request["InvitorId"] = user.Uid;
						request["InviteeId"] = args["InviteeId"]?.DeepClone();
						Deliver(store, args["InviteeId"], "guild_privateMessage", new JsonObject
						{
							["RecieverId"] = args["InviteeId"]?.DeepClone(), ["SenderId"] = user.Uid, ["Time"] = time,
							["StatisticsInfo"] = StatisticsInfo(store.FindGuild(user.GuildId)),
							["Message"] = Message("InvitationRequestMessage", time, "InvitationRequest", request)
						});
					}
					break;
				case "Guild_HelpRequestCommand":
					{
						// The request goes to the guild's chat, where the other members may help.
						var guild = store.FindGuild(user.GuildId);
						string item = args["ItemId"]?.ToString();
						if (guild != null)
						{
							var request = Request("HelpRequest", user.Uid, time, "request_lifetimes", state);
							request["ResourceDefTypeId"] = item;
							request["RequestedAmount"] = state.Def("guilds", "guild_help_request", "request_items", item, "count")?.GetValue<double>() ?? 0;
							request["GivenAmount"] = 0;
							request["AssignedAmount"] = 0;
							request["HelpedUsersIds"] = new JsonArray();
							user.HelpRequestId = store.AddGuildMessage(user.GuildId, Message("HelpRequestMessage", time, "HelpRequest", request));
							foreach (var member in store.AllUsers().Where(u => u.GuildId == user.GuildId && u != user))
								PushGuild(store, member, guild, null);
						}
					}
					break;
				case "Guild_RespondHelpCommand":
					{
						// The helper's donation counts on the request.
						var message = store.GuildMessages(user.GuildId)[args["MessageId"]?.ToString() ?? ""];
						var request = message?["HelpRequest"];
						if (request != null)
						{
							string item = request["ResourceDefTypeId"]?.ToString();
							double donation = state.Def("guilds", "guild_help_request", "request_items", item, "count_per_donor")?.GetValue<double>() ?? 0;
							double given = Number(request["GivenAmount"]) + donation;
							request["GivenAmount"] = given;
							((JsonArray)request["HelpedUsersIds"]).Add(user.Uid);
							if (given >= Number(request["RequestedAmount"]))
								store.GuildMessages(user.GuildId).Remove(args["MessageId"].ToString());
							// The donation waits in the requester's UnassignedHelp, as the helper's shared logic leaves it.
							var requester = store.FindUser(request["RequesterId"]?.ToString());
							if (requester != null && requester != user)
							{
								requester.UnassignedHelp[store.NextItemId().ToString()] = new JsonObject
								{
									["HelperId"] = user.Uid, ["ResourceCount"] = donation,
									["ResourceId"] = state.Def("guilds", "guild_help_request", "request_items", item, "resource_id")?.ToString() ?? item
								};
								PushGuild(store, requester, store.FindGuild(user.GuildId), null);
							}
						}
					}
					break;
				case "Guild_RecieveHelpCommand":
					// The player's shared logic has added the help it received.
					user.UnassignedHelp.Clear();
					break;
				case "Guild_SendPrivateMessageCommand":
					Deliver(store, args["RecieverId"], "guild_privateMessage", (JsonObject)args.DeepClone());
					break;
			}
		}

		/// <summary>
		/// Entering a guild (open join, accepted invite, accepted request): the incomer becomes a
		/// member, and the guild is linked on the incomer's side when that is the sender.
		/// </summary>
		private static void Enter(Store store, User user, string name, JsonObject args, JsonObject reply)
		{
			string service = name == "Guild_JoinOpenGuildCommand" ? "guild_joinOpen"
				: name == "Guild_RespondInviteCommand" ? "guild_respondInvite" : "guild_respondRequest";
			var result = (JsonObject)args.DeepClone();
			// The answered request as the answering member's shared logic hands it on
			// (sendRespondRequestEntry): its state and who answered it.
			var requestMessage = name == "Guild_RespondRequestEntryCommand" ? store.GuildMessages(result["InvitingGuildId"]?.ToString())[args["MessageId"]?.ToString() ?? ""] : null;
			if (requestMessage != null && result["EntryRequest"] == null)
			{
				var request = requestMessage["EntryRequest"].DeepClone();
				request["State"] = args["State"]?.DeepClone();
				request["SeizedByMemberId"] = user.Uid;
				result["EntryRequest"] = request;
				result["IncomerId"] = result["IncomerId"] ?? request["RequesterId"]?.DeepClone();
			}
			if (result["IncomerId"] == null)
				result["IncomerId"] = user.Uid;
			if (result["EntryWay"] == null)
				result["EntryWay"] = name == "Guild_JoinOpenGuildCommand" ? "self" : name == "Guild_RespondInviteCommand" ? "invite" : "request";
			string state = args["State"]?.ToString();
			var guild = store.FindGuild(result["InvitingGuildId"]?.ToString());
			var incomer = store.FindUser(result["IncomerId"].ToString()) ?? user;
			// An answered entry request leaves the guild's chat.
			if (name == "Guild_RespondRequestEntryCommand" && guild != null)
				store.GuildMessages((string)guild["GuildId"]).Remove(args["MessageId"]?.ToString() ?? "");
			if (guild != null && (state == null || state == "Accepted"))
			{
				store.JoinGuild(incomer, guild, 1);
				if (incomer == user)
				{
					reply["gamedata"] = reply["gamedata"] ?? new JsonObject();
					reply["gamedata"]["guild"] = GuildState(store, guild, incomer.Uid);
				}
				else
				{
					// The member who let the incomer in sees the guild with the new member; the
					// incomer's guild is linked for its next reply.
					PushGuild(store, user, guild, null);
					PushGuild(store, incomer, guild, incomer.Uid);
				}
			}
			else if (guild != null && incomer != user)
				PushGuild(store, user, guild, null);
			store.QueueService(incomer, service, result.DeepClone());
			if (incomer != user)
				store.QueueService(user, service, result);
		}

		/// <summary>
		/// The guild object the client keeps as "guild": the server's record with its members.
		/// </summary>
		private static JsonObject GuildState(Store store, JsonObject guild, string incomerId)
		{
			var state = new JsonObject();
			foreach (var field in new[] { "GuildId", "GuildStatus", "Level", "Name", "Description", "Emblem", "GuildType", "MinimumEntryLevel", "TokensCount", "HelpsCount", "Creator" })
				state[field] = guild[field]?.DeepClone();
			var members = new JsonObject();
			foreach (var uid in ((JsonArray)guild["Members"]).Select(m => m.ToString()))
			{
				var member = store.FindUser(uid);
				// The incomer is added by the client's own entry handling.
				if (member == null || uid == incomerId)
					continue;
				members[uid] = new JsonObject { ["UserId"] = uid, ["GuildId"] = guild["GuildId"]?.DeepClone(), ["GuildRole"] = RoleName(member.GuildRole), ["HelpsCount"] = 0, ["UnassignedHelp"] = member.UnassignedHelp.DeepClone() };
				if (member.HelpRequestId != 0)
					members[uid]["HelpRequestId"] = member.HelpRequestId;
			}
			state["GuildMembers"] = members;
			var messages = (JsonObject)store.GuildMessages((string)guild["GuildId"]).DeepClone();
			state["Chat"] = new JsonObject { ["Messages"] = messages };
			if (messages.Count > 0)
				state["LastItemId"] = messages.Select(m => int.Parse(m.Key)).Max();
			state["GuildHouse"] = new JsonObject { ["Announcements"] = new JsonObject() };
			return state;
		}

		/// <summary>
		/// A pending request as the shared logic makes it (createRequest): its lifetime from the
		/// defs' guild_messages.
		/// </summary>
		private static JsonObject Request(string metaType, string requesterId, double time, string lifetimes, PlayerState state)
		{
			return new JsonObject
			{
				["MetaType"] = metaType, ["State"] = "Pending", ["RequesterId"] = requesterId,
				["Lifetime"] = new JsonObject { ["CanExpire"] = true, ["CreationTime"] = time, ["Duration"] = state.Def("guilds", "guild_messages", lifetimes, metaType)?.GetValue<double>() ?? 86400000 }
			};
		}

		/// <summary>
		/// A message carrying a request (createMessage): it lives as long as the request.
		/// </summary>
		private static JsonObject Message(string metaType, double time, string requestField, JsonObject request)
		{
			return new JsonObject { ["MetaType"] = metaType, [requestField] = request, ["Lifetime"] = request["Lifetime"].DeepClone() };
		}

		/// <summary>
		/// The sender's guild as the shared logic describes it for statistics (getStatisticsInfo).
		/// </summary>
		private static JsonObject StatisticsInfo(JsonObject guild)
		{
			return new JsonObject { ["GuildId"] = guild?["GuildId"]?.DeepClone(), ["GuildType"] = guild?["GuildType"]?.DeepClone() ?? 0, ["GuildLevel"] = guild?["Level"]?.DeepClone() ?? 0 };
		}

		/// <summary>
		/// The guild state that the user's next batch reply carries (the incomer left out, as its
		/// own entry handling adds it).
		/// </summary>
		private static void PushGuild(Store store, User user, JsonObject guild, string incomerId)
		{
			user.HasPendingGuild = true;
			user.PendingGuild = () => GuildState(store, guild, incomerId);
		}

		private static string RoleName(int role)
		{
			return new[] { "NotInGuild", "GuildMember", "Mentor", "Elder", "Head" }[Math.Clamp(role, 0, 4)];
		}

		private static double Number(JsonNode node)
		{
			double value;
			return node != null && double.TryParse(node.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		private static void Deliver(Store store, JsonNode target, string service, JsonObject result)
		{
			var user = store.FindUser(target?.ToString());
			if (user != null)
				store.QueueService(user, service, result);
		}

		/// <summary>
		/// Up to count of the shipped opponents ({"<id>":{..,"team":[..]}}).
		/// </summary>
		private static JsonObject Opponents(PlayerState state, int count)
		{
			var result = new JsonObject();
			foreach (var pair in state.Opponents().Take(count))
				result[pair.Key] = pair.Value?.DeepClone();
			return result;
		}
	}
}

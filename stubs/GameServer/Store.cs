// Stand-in for the game's server (not available): the server's memory. Users and their sign-in ids,
// received batches, collected logs, guilds, guild chat rooms and the service results waiting for
// each user's next batch reply. Everything is kept in memory and appended to JSON-lines files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public class User
	{
		public string Uid;
		public string Key;
		public string Name;
		public string SqSessionId;
		public string Token;
		public string GuildId;
		public int GuildRole;
		public double Level = 1;
		public double Exp;
		// What the user's last init reply held (player.dragons, tokens.tokens_count, the tournament's
		// battle points), the battle points as its client last sent them to tournament_top since.
		public double Dragons;
		public double TokensCount;
		public double BattlePoints;
		public double LeagueExpires = -1;
		// The league's enemies not yet fought, and how many enemies the league has.
		public HashSet<string> LeagueToFight = new HashSet<string>();
		public int LeagueSize;
		public readonly Dictionary<string, string> Links = new Dictionary<string, string>();
		public readonly List<JsonObject> PendingServices = new List<JsonObject>();
		// The guild state ("guild") that the user's next batch reply carries, after another user's
		// action changed the guild: set when HasPendingGuild, made as the guild is at that reply.
		public int HelpRequestId;
		// Help given to the user's request, not yet received: id to {HelperId, ResourceId, ResourceCount}.
		public readonly JsonObject UnassignedHelp = new JsonObject();
		public bool HasPendingGuild;
		public Func<JsonNode> PendingGuild;
	}

	public class Store
	{
		private readonly object _lock = new object();
		private readonly string _logDir;
		private int _nextUser;
		private int _nextOperation;
		private int _nextGuild;
		private int _nextChat;
		private readonly Dictionary<string, User> _users = new Dictionary<string, User>();
		private readonly Dictionary<string, string> _idToUid = new Dictionary<string, string>();
		private readonly Dictionary<string, JsonObject> _guilds = new Dictionary<string, JsonObject>();
		private readonly Dictionary<string, JsonObject> _guildMessages = new Dictionary<string, JsonObject>();
		private int _nextGuildMessage;
		private readonly Dictionary<string, List<JsonObject>> _chat = new Dictionary<string, List<JsonObject>>();
		private readonly Dictionary<string, List<JsonNode>> _records = new Dictionary<string, List<JsonNode>>();

		public Store(string logDir)
		{
			_logDir = logDir;
			Directory.CreateDirectory(logDir);
		}

		public string LogDir { get { return _logDir; } }

		public object Lock { get { return _lock; } }

		/// <summary>
		/// Keeps one record under a kind (requests, batches, actions, logs, chat) and appends it to
		/// the kind's .jsonl file in the log folder.
		/// </summary>
		public void Record(string kind, JsonNode item)
		{
			lock (_lock)
			{
				List<JsonNode> list;
				if (!_records.TryGetValue(kind, out list))
					_records[kind] = list = new List<JsonNode>();
				list.Add(item);
				File.AppendAllText(Path.Combine(_logDir, kind + ".jsonl"), item.ToJsonString() + "\n");
			}
		}

		public JsonArray Records(string kind)
		{
			lock (_lock)
			{
				List<JsonNode> list;
				var result = new JsonArray();
				if (_records.TryGetValue(kind, out list))
					foreach (var item in list)
						result.Add(item.DeepClone());
				return result;
			}
		}

		public void ClearRecords()
		{
			lock (_lock)
			{
				_records.Clear();
				_chat.Clear();
				foreach (var file in Directory.GetFiles(_logDir, "*.jsonl"))
					File.Delete(file);
			}
		}

		public User FindUser(string uid)
		{
			if (string.IsNullOrEmpty(uid))
				return null;
			lock (_lock)
			{
				User user;
				return _users.TryGetValue(uid, out user) ? user : null;
			}
		}

		public List<User> AllUsers()
		{
			lock (_lock)
				return _users.Values.ToList();
		}

		/// <summary>
		/// The users by battle points, most first; those with as many in the order they were made.
		/// A user's place in the tournament is its index here plus one.
		/// </summary>
		public List<User> ByBattlePoints()
		{
			lock (_lock)
				return _users.Values.OrderByDescending(u => u.BattlePoints).ToList();
		}

		/// <summary>
		/// The world bound to a sign-in id ("DEV:guid", "GC:G:1", "FB:100"), or null when none is.
		/// </summary>
		public User UserById(string network, string id)
		{
			lock (_lock)
			{
				string uid;
				return _idToUid.TryGetValue(network + ":" + id, out uid) ? _users[uid] : null;
			}
		}

		public User CreateUser(string network, string id, string name)
		{
			lock (_lock)
			{
				var user = new User();
				user.Uid = "u" + (++_nextUser);
				user.Key = Guid.NewGuid().ToString("N");
				user.Name = string.IsNullOrEmpty(name) ? "Player" : name;
				_users[user.Uid] = user;
				if (!string.IsNullOrEmpty(id))
					Link(user, network, id);
				return user;
			}
		}

		public void Link(User user, string network, string id)
		{
			lock (_lock)
			{
				_idToUid[network + ":" + id] = user.Uid;
				user.Links[network] = id;
			}
		}

		/// <summary>
		/// The user of a request: the hybrid id sent as social_id, created on the spot when the
		/// server has not seen it (the server was restarted while the client kept its session).
		/// </summary>
		public User RequestUser(string uid, string key)
		{
			if (string.IsNullOrEmpty(uid))
				return null;
			lock (_lock)
			{
				User user;
				if (!_users.TryGetValue(uid, out user))
				{
					user = new User { Uid = uid, Key = key, Name = "Player" };
					_users[uid] = user;
				}
				return user;
			}
		}

		public int NextOperationId()
		{
			lock (_lock)
				return ++_nextOperation;
		}

		/// <summary>
		/// Queues a service result for the user's next init/batch/switch reply, in the shape
		/// {"operation_id":N,"result":{..}} under the service's name.
		/// </summary>
		public int QueueService(User user, string service, JsonNode result)
		{
			var entry = new JsonObject();
			int id = NextOperationId();
			entry["service"] = service;
			entry["operation_id"] = id;
			entry["result"] = result;
			lock (_lock)
				user.PendingServices.Add(entry);
			return id;
		}

		/// <summary>
		/// The user's waiting service results as a batch reply's "services" object
		/// ({"name":{"id":{"operation_id":id,"result":..}}}), or null when none waits. They are sent
		/// again with every batch reply until an action that uses them comes back.
		/// </summary>
		public JsonObject PendingServices(User user)
		{
			lock (_lock)
			{
				if (user.PendingServices.Count == 0)
					return null;
				var services = new JsonObject();
				foreach (var entry in user.PendingServices)
				{
					string name = (string)entry["service"];
					int id = (int)entry["operation_id"];
					if (services[name] == null)
						services[name] = new JsonObject();
					var item = new JsonObject();
					item["operation_id"] = id;
					item["result"] = entry["result"].DeepClone();
					services[name][id.ToString()] = item;
				}
				return services;
			}
		}

		/// <summary>
		/// Drops a waiting result once the client has used it (use_service_result and the like).
		/// </summary>
		public void ServiceUsed(User user, int operationId)
		{
			lock (_lock)
				user.PendingServices.RemoveAll(e => (int)e["operation_id"] == operationId);
		}

		public JsonObject CreateGuild(User head, JsonObject fields)
		{
			lock (_lock)
			{
				var guild = new JsonObject();
				string id = "g" + (++_nextGuild);
				guild["GuildId"] = id;
				guild["GuildStatus"] = 0;
				guild["Level"] = 1;
				foreach (var name in new[] { "Name", "Description", "Emblem", "GuildType", "MinimumEntryLevel" })
					guild[name] = fields[name] != null ? fields[name].DeepClone() : null;
				guild["TokensCount"] = 0;
				guild["HelpsCount"] = 0;
				guild["Creator"] = head.Uid;
				guild["Members"] = new JsonArray();
				_guilds[id] = guild;
				return guild;
			}
		}

		public JsonObject FindGuild(string id)
		{
			if (string.IsNullOrEmpty(id))
				return null;
			lock (_lock)
			{
				JsonObject guild;
				return _guilds.TryGetValue(id, out guild) ? guild : null;
			}
		}

		public List<JsonObject> AllGuilds()
		{
			lock (_lock)
				return _guilds.Values.ToList();
		}

		/// <summary>
		/// The shared messages of a guild's chat that the server added ({"<id>":message}).
		/// </summary>
		public JsonObject GuildMessages(string guildId)
		{
			lock (_lock)
			{
				JsonObject messages;
				if (!_guildMessages.TryGetValue(guildId ?? "", out messages))
					_guildMessages[guildId ?? ""] = messages = new JsonObject();
				return messages;
			}
		}

		public int AddGuildMessage(string guildId, JsonObject message)
		{
			lock (_lock)
			{
				int id = NextItemId();
				GuildMessages(guildId)[id.ToString()] = message;
				return id;
			}
		}

		public int NextItemId()
		{
			lock (_lock)
			{
				// Far above the ids the clients give their own shared messages.
				return 1000000 + (++_nextGuildMessage);
			}
		}

		public void JoinGuild(User user, JsonObject guild, int role)
		{
			lock (_lock)
			{
				LeaveGuild(user);
				user.GuildId = (string)guild["GuildId"];
				user.GuildRole = role;
				((JsonArray)guild["Members"]).Add(user.Uid);
			}
		}

		public void LeaveGuild(User user)
		{
			lock (_lock)
			{
				var guild = FindGuild(user.GuildId);
				if (guild != null)
				{
					var members = (JsonArray)guild["Members"];
					var mine = members.FirstOrDefault(m => (string)m == user.Uid);
					if (mine != null)
						members.Remove(mine);
				}
				user.GuildId = null;
				user.GuildRole = 0;
			}
		}

		public void RemoveGuild(string guildId)
		{
			lock (_lock)
			{
				foreach (var user in _users.Values.Where(u => u.GuildId == guildId))
				{
					user.GuildId = null;
					user.GuildRole = 0;
				}
				_guilds.Remove(guildId);
			}
		}

		/// <summary>
		/// Adds a message {id, uid, m, t} to a chat room and returns it.
		/// </summary>
		public JsonObject PostChat(string room, string uid, string text, long time)
		{
			lock (_lock)
			{
				List<JsonObject> list;
				if (!_chat.TryGetValue(room, out list))
					_chat[room] = list = new List<JsonObject>();
				var message = new JsonObject();
				message["id"] = ++_nextChat;
				message["uid"] = uid;
				message["m"] = text;
				message["t"] = time;
				list.Add(message);
				return message;
			}
		}

		public JsonArray ReadChat(string room, int since)
		{
			lock (_lock)
			{
				var result = new JsonArray();
				List<JsonObject> list;
				if (_chat.TryGetValue(room, out list))
					foreach (var message in list.Where(m => (int)m["id"] > since))
						result.Add(message.DeepClone());
				return result;
			}
		}

		public JsonObject AllChat()
		{
			lock (_lock)
			{
				var result = new JsonObject();
				foreach (var pair in _chat)
					result[pair.Key] = new JsonArray(pair.Value.Select(m => m.DeepClone()).ToArray());
				return result;
			}
		}
	}
}

// Stand-in for the game's server (not available): a minimal-API program on 127.0.0.1 answering the
// routes that the client calls. It keeps what it receives (batches, logs, chat) and runs no game
// rules: the client's shared logic computes them. Start: dotnet run --project stubs/GameServer -- <port> [assets folder]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace GameServer
{
	public static class Program
	{
		private static Store _store;
		private static PlayerState _state;
		private static string _assets;
		private static double? _leagueHours;

		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 5055;
			_assets = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("GAME_ASSETS") ?? FindAssets();
			string logDir = Environment.GetEnvironmentVariable("GAME_SERVER_LOGS") ?? Path.Combine(Path.GetTempPath(), "GameServer-" + port);
			_store = new Store(logDir);
			_state = new PlayerState(_assets);
			// A second player: the local test user's friend on Play Games (the device's friends query
			// answers with the same setting).
			_store.CreateUser("GGS", Setting("SOCIAL_TEST_FRIEND_ID", "100000000000002"), Setting("SOCIAL_TEST_FRIEND_NAME", "Friend"));
			AddTestGuild();

			var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
			builder.Logging.ClearProviders();
			builder.WebHost.UseUrls("http://127.0.0.1:" + port);
			var app = builder.Build();
			MapRoutes(app);
			Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/ assets: " + (_assets ?? "(none)") + " logs: " + logDir);
			app.Run();
		}

		private static string Setting(string name, string fallback)
		{
			var value = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(value) ? fallback : value;
		}

		/// <summary>
		/// A second player, Ann, at the head of an open guild, Drakes: the other guild member that
		/// the guild routes and services show.
		/// </summary>
		private static void AddTestGuild()
		{
			var ann = _store.CreateUser("DEV", "test_player_2", "Ann");
			ann.Level = 5;
			var icon = new JsonObject { ["Icon"] = "emblem_symbol_1", ["Color"] = "#FF0000" };
			var guild = _store.CreateGuild(ann, new JsonObject
			{
				["Name"] = "Drakes", ["Description"] = "Dragon riders", ["GuildType"] = 0, ["MinimumEntryLevel"] = 1,
				["Emblem"] = new JsonObject { ["Symbol"] = icon, ["Shield"] = icon.DeepClone(), ["Background"] = icon.DeepClone() }
			});
			_store.JoinGuild(ann, guild, 4);
		}

		/// <summary>
		/// The nearest folder named Assets above the working folder or the program's folder.
		/// </summary>
		private static string FindAssets()
		{
			foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
				{
					var assets = Path.Combine(dir.FullName, "Assets");
					if (Directory.Exists(assets))
						return assets;
				}
			}
			return null;
		}

		private static void Map(WebApplication app, string path, Func<HttpContext, Dictionary<string, string>, JsonNode> handler)
		{
			app.MapMethods(path, new[] { "GET", "POST" }, async (HttpContext context) =>
			{
				var fields = await Fields(context);
				JsonNode reply;
				lock (_store.Lock)
					reply = handler(context, fields);
				return Results.Text(reply == null ? "null" : reply.ToJsonString(), "application/json", Encoding.UTF8);
			});
		}

		private static void MapRoutes(WebApplication app)
		{
			Map(app, "/status", (c, f) => new JsonObject { ["status"] = "ok" });
			Map(app, "/auth", (c, f) => Auth(f));
			Map(app, "/link", (c, f) => Link(f));
			Map(app, "/get_group", (c, f) => JsonValue.Create(Environment.GetEnvironmentVariable("GAME_GROUP") ?? "1"));
			Map(app, "/init", (c, f) => Init(f));
			Map(app, "/batch", (c, f) => Batch(f));
			Map(app, "/switch", (c, f) => Switch(f));
			Map(app, "/set_token", (c, f) => SetToken(f));
			Map(app, "/hybrid_users", (c, f) => HybridUsers(f));
			Map(app, "/player_info", (c, f) => PlayerInfo(ParseField(f, "params")?["users"] as JsonArray));
			Map(app, "/rating_top", (c, f) => RatingTop(f));
			Map(app, "/tournament_top", (c, f) => TournamentTop(f));
			Map(app, "/find_guild", (c, f) => FindGuild(f));
			Map(app, "/guild_top", (c, f) => GuildTop());
			Map(app, "/guild_info", (c, f) => GuildInfo(f));
			// The store is never confirmed: the receipt is reported unverified, so nothing is granted.
			Map(app, "/payment", (c, f) => new JsonObject { ["error_code"] = "receipt_not_verified" });
			Map(app, "/ad_reward", (c, f) => AdReward(f));
			Map(app, "/offer_reward", (c, f) => new JsonObject());
			Map(app, "/manifest", (c, f) => PlayerState.ReadJson(_state.ManifestPath) ?? new JsonObject());
			Map(app, "/collector/{**path}", (c, f) => Collect(c, f));
			Map(app, "/mobile/{**path}", (c, f) => Collect(c, f));
			Map(app, "/guild_chat/send", (c, f) => ChatSend(f));
			Map(app, "/guild_chat/messages", (c, f) => new JsonObject { ["messages"] = _store.ReadChat(Get(f, "room") ?? "", int.TryParse(Get(f, "since"), out int since) ? since : 0) });

			app.MapGet("/assets/{**path}", (string path) =>
			{
				var root = Path.GetFullPath(Path.Combine(_assets ?? "", "Bundles"));
				var file = Path.GetFullPath(Path.Combine(root, path ?? ""));
				if (!file.StartsWith(root + Path.DirectorySeparatorChar) || !File.Exists(file))
					return Results.NotFound();
				return Results.File(file, "application/octet-stream");
			});

			app.MapGet("/_debug/batches", () => Debug(_store.Records("batches")));
			app.MapGet("/_debug/actions", () => Debug(_store.Records("actions")));
			app.MapGet("/_debug/logs", () => Debug(_store.Records("logs")));
			app.MapGet("/_debug/requests", () => Debug(_store.Records("requests")));
			app.MapGet("/_debug/chat", () => Debug(_store.AllChat()));
			app.MapGet("/_debug/users", () => Debug(new JsonArray(_store.AllUsers().Select(u => (JsonNode)new JsonObject
			{
				["uid"] = u.Uid, ["key"] = u.Key, ["name"] = u.Name, ["sq_session_id"] = u.SqSessionId, ["token"] = u.Token,
				["guild_id"] = u.GuildId, ["links"] = LinksOf(u), ["pending_services"] = u.PendingServices.Count
			}).ToArray())));
			app.MapGet("/_debug/guilds", () => Debug(new JsonArray(_store.AllGuilds().Select(g => g.DeepClone()).ToArray())));
			// Queues a service result (the JSON body) for a user's next init/batch/switch reply:
			// POST /_debug/service/<name>?uid=<hybrid id>, e.g. tournament_reward {"rank":1,"tournament_id":1}.
			app.MapPost("/_debug/service/{name}", async (HttpContext c, string name) =>
			{
				var body = await new StreamReader(c.Request.Body).ReadToEndAsync();
				lock (_store.Lock)
				{
					var user = _store.FindUser(c.Request.Query["uid"]);
					if (user == null)
						return Results.NotFound();
					int id = _store.QueueService(user, name, string.IsNullOrWhiteSpace(body) ? new JsonObject() : JsonNode.Parse(body));
					return Debug(new JsonObject { ["operation_id"] = id });
				}
			});
			// Makes a known user act as that user's client would: POST /_debug/act/<action name>?uid=<hybrid id>
			// with the action's params as the body, e.g. Guild_RequestEntryCommand {"EntryGuildId":"g2"}.
			app.MapPost("/_debug/act/{name}", async (HttpContext c, string name) =>
			{
				var body = await new StreamReader(c.Request.Body).ReadToEndAsync();
				lock (_store.Lock)
				{
					var user = _store.FindUser(c.Request.Query["uid"]);
					if (user == null)
						return Results.NotFound();
					var args = string.IsNullOrWhiteSpace(body) ? new JsonObject() : (JsonObject)JsonNode.Parse(body);
					if (args["Time"] == null)
						args["Time"] = Now();
					var reply = new JsonObject();
					Services.ForAction(_store, _state, user, name, args, reply);
					return Debug(reply);
				}
			});
			app.MapPost("/_debug/reset", () => { _store.ClearRecords(); return Debug(new JsonObject()); });
		}

		private static IResult Debug(JsonNode node)
		{
			return Results.Text(node.ToJsonString(), "application/json", Encoding.UTF8);
		}

		/// <summary>
		/// Query and form fields of a request (a JSON object body counts as fields too), kept in the
		/// "requests" record.
		/// </summary>
		private static async Task<Dictionary<string, string>> Fields(HttpContext context)
		{
			var request = context.Request;
			var fields = new Dictionary<string, string>();
			foreach (var pair in request.Query)
				fields[pair.Key] = pair.Value.ToString();
			var files = new JsonArray();
			if (request.HasFormContentType)
			{
				var form = await request.ReadFormAsync();
				foreach (var pair in form)
					fields[pair.Key] = pair.Value.ToString();
				foreach (var file in form.Files)
					files.Add(new JsonObject
					{
						["name"] = file.Name, ["file_name"] = file.FileName, ["content_type"] = file.ContentType, ["size"] = file.Length,
						["text"] = FileText(file)
					});
			}
			else if (request.ContentLength != 0 && (request.Method == "POST"))
			{
				var body = await new StreamReader(request.Body).ReadToEndAsync();
				if (body.TrimStart().StartsWith("{"))
				{
					try
					{
						foreach (var pair in JsonNode.Parse(body).AsObject())
							fields[pair.Key] = pair.Value is JsonValue value && value.GetValueKind() == JsonValueKind.String ? (string)value : pair.Value?.ToJsonString();
					}
					catch (JsonException)
					{
						fields["body"] = body;
					}
				}
				else if (body.Length > 0)
					fields["body"] = body;
			}
			var record = new JsonObject
			{
				["time"] = Now(), ["method"] = request.Method, ["path"] = request.Path.Value,
				["fields"] = new JsonObject(fields.Select(p => new KeyValuePair<string, JsonNode>(p.Key, p.Value)))
			};
			if (files.Count > 0)
			{
				record["files"] = files;
				context.Items["files"] = files;
			}
			_store.Record("requests", record);
			return fields;
		}

		/// <summary>
		/// An uploaded file as text: unzipped when it is gzip data (the client's log attachments).
		/// </summary>
		private static string FileText(IFormFile file)
		{
			var bytes = new MemoryStream();
			file.CopyTo(bytes);
			var data = bytes.ToArray();
			if (data.Length > 2 && data[0] == 0x1f && data[1] == 0x8b)
			{
				try
				{
					using (var zip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
					using (var reader = new StreamReader(zip))
						return reader.ReadToEnd();
				}
				catch (InvalidDataException)
				{
				}
			}
			return Encoding.UTF8.GetString(data);
		}

		private static string Get(Dictionary<string, string> fields, string name)
		{
			string value;
			return fields.TryGetValue(name, out value) ? value : null;
		}

		private static JsonNode ParseField(Dictionary<string, string> fields, string name)
		{
			var text = Get(fields, name);
			if (string.IsNullOrEmpty(text))
				return null;
			try
			{
				return JsonNode.Parse(text);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private static double ReadNumber(JsonNode node, double fallback)
		{
			double value;
			return node != null && double.TryParse(node.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : fallback;
		}

		private static long Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}

		private static string Base64(string text)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? ""));
		}

		private static JsonObject LinksOf(User user)
		{
			var links = new JsonObject();
			foreach (var pair in user.Links)
				links[pair.Key] = pair.Value;
			return links;
		}

		private static User RequestUser(Dictionary<string, string> fields)
		{
			return _store.RequestUser(Get(fields, "social_id"), Get(fields, "auth_key"));
		}

		private static JsonObject Credentials(User user)
		{
			return new JsonObject { ["uid"] = user.Uid, ["key"] = user.Key };
		}

		// Sign-in. Fields: action (create: make a world when none is bound to the id; get: only look
		// it up), id (device guid or social id), facebook=1 for a Facebook id (network names the
		// network instead: DEV, GC, FB, GGS). Reply {"uid","key"}, or null when no world is bound and
		// the action is not create.
		private static JsonNode Auth(Dictionary<string, string> fields)
		{
			string network = Network(fields);
			string id = Get(fields, "id");
			var user = string.IsNullOrEmpty(id) ? null : _store.UserById(network, id);
			if (user == null)
			{
				string create = Get(fields, "create");
				if (Get(fields, "action") != "create" && create != "1" && create != "true" && !string.IsNullOrEmpty(id))
					return null;
				user = _store.CreateUser(network, id, Get(fields, "name"));
			}
			return Credentials(user);
		}

		// Binds an id to an existing world. Fields: id, facebook or network as for auth, uid and key
		// of the world. Reply {"uid","key"} or {"error_code":"auth_failed"}.
		private static JsonNode Link(Dictionary<string, string> fields)
		{
			var user = _store.FindUser(Get(fields, "uid"));
			string id = Get(fields, "id");
			if (user == null || user.Key != Get(fields, "key") || string.IsNullOrEmpty(id))
				return new JsonObject { ["error_code"] = "auth_failed" };
			_store.Link(user, Network(fields), id);
			return Credentials(user);
		}

		private static string Network(Dictionary<string, string> fields)
		{
			return Get(fields, "network") ?? (Get(fields, "facebook") == "1" ? "FB" : "DEV");
		}

		private static JsonObject Options(User user)
		{
			return new JsonObject { ["server_time"] = Now(), ["sq_session_id"] = user.SqSessionId, ["admin"] = false };
		}

		private static JsonNode Init(Dictionary<string, string> fields)
		{
			var user = RequestUser(fields);
			if (user == null)
				return new JsonObject { ["error_code"] = "auth_failed" };
			user.SqSessionId = Guid.NewGuid().ToString("N");
			var reply = new JsonObject();
			reply["options"] = Options(user);
			reply["gamedata"] = _state.GameData(user);
			// The guild chat room of the player's guild (globals.guild.token).
			if (reply["gamedata"]["globals"] == null)
				reply["gamedata"]["globals"] = new JsonObject();
			if (reply["gamedata"]["globals"]["guild"] == null || user.GuildId != null)
				reply["gamedata"]["globals"]["guild"] = new JsonObject { ["token"] = user.GuildId ?? "" };
			var player = reply["gamedata"]["player"];
			user.Level = ReadNumber(player?["level"], 1);
			user.Exp = ReadNumber(player?["total_exp"], 0);
			user.Dragons = ReadNumber(player?["dragons"], 0);
			user.TokensCount = ReadNumber(reply["gamedata"]["tokens"]?["tokens_count"], 0);
			user.BattlePoints = ReadNumber(player?["tournament"]?["model"]?["battle_points"], 0);
			// A shipped league keeps its end date: a new one is handed out after it, or once its
			// enemies (those not beaten yet) have been fought.
			user.LeagueExpires = ReadNumber(player?["league"]?["expires_date"], -1);
			var enemies = (player?["league"]?["enemies"] as JsonObject)?.ToList() ?? new();
			user.LeagueSize = enemies.Count;
			user.LeagueToFight = enemies.Where(e => ReadNumber(e.Value?["status"], 1) != 2).Select(e => e.Key).ToHashSet();
			KeepBatch("init", user, fields, reply);
			return reply;
		}

		private static JsonNode Batch(Dictionary<string, string> fields)
		{
			var user = RequestUser(fields);
			if (user == null)
				return new JsonObject { ["error_code"] = "auth_failed" };
			var reply = new JsonObject();
			KeepBatch("batch", user, fields, reply);
			return reply;
		}

		private static JsonNode Switch(Dictionary<string, string> fields)
		{
			var user = RequestUser(fields);
			if (user == null)
				return new JsonObject { ["error_code"] = "auth_failed" };
			var gamedata = ParseField(fields, "gamedata");
			string owner = gamedata?["map_social_id"]?.ToString() ?? user.Uid;
			if (user.SqSessionId == null)
				user.SqSessionId = Guid.NewGuid().ToString("N");
			var reply = new JsonObject();
			reply["options"] = Options(user);
			reply["gamedata"] = owner == user.Uid ? _state.GameData(user) : _state.VisitData(owner);
			KeepBatch("switch", user, fields, reply);
			return reply;
		}

		/// <summary>
		/// Keeps a received batch and each of its actions, adds the service results its actions ask
		/// for to the waiting ones, and puts all waiting results into a batch reply.
		/// </summary>
		private static void KeepBatch(string route, User user, Dictionary<string, string> fields, JsonObject reply)
		{
			var gamedata = ParseField(fields, "gamedata") as JsonObject;
			var actions = gamedata?["batch"] as JsonArray ?? new JsonArray();
			_store.Record("batches", new JsonObject
			{
				["time"] = Now(), ["route"] = route, ["uid"] = user.Uid, ["location_owner_id"] = Get(fields, "location_owner_id"),
				["sq_session_id"] = Get(fields, "sq_session_id"), ["gamedata"] = gamedata?.DeepClone()
			});
			foreach (var action in actions.OfType<JsonObject>())
			{
				_store.Record("actions", new JsonObject
				{
					["uid"] = user.Uid, ["route"] = route, ["name"] = action["name"]?.DeepClone(), ["params"] = action["params"]?.DeepClone(),
					["hash"] = action["hash"]?.DeepClone()
				});
				Services.ForAction(_store, _state, user, action["name"]?.ToString(), action["params"] as JsonObject ?? new JsonObject(), reply);
			}
			// Another user's action changed the user's guild: its state comes first (gamedata.guild
			// is applied before the services).
			if (route == "batch" && user.HasPendingGuild)
			{
				reply["gamedata"] = reply["gamedata"] ?? new JsonObject();
				if (reply["gamedata"]["guild"] == null)
					reply["gamedata"]["guild"] = user.PendingGuild?.Invoke();
				user.HasPendingGuild = false;
				user.PendingGuild = null;
			}
			// Only batch replies hand services to the client (init and switch replies are not read
			// for them).
			var services = route == "batch" ? _store.PendingServices(user) : null;
			if (services != null)
				reply["services"] = services;
		}

		public static double LeagueHours()
		{
			if (_leagueHours == null)
				_leagueHours = _state.LeagueDurationHours();
			return _leagueHours.Value;
		}

		private static JsonNode SetToken(Dictionary<string, string> fields)
		{
			var user = RequestUser(fields);
			if (user != null)
				user.Token = Get(fields, "token");
			return new JsonObject();
		}

		// {"FB":[ids],"GC":[ids]} -> {"DW":{},"GC":{"<id>":"<hybrid>"},"GGS":{},"FB":{..}} for the ids
		// bound to a world.
		private static JsonNode HybridUsers(Dictionary<string, string> fields)
		{
			var asked = ParseField(fields, "params") as JsonObject ?? new JsonObject();
			var reply = new JsonObject { ["DW"] = new JsonObject(), ["GC"] = new JsonObject(), ["GGS"] = new JsonObject(), ["FB"] = new JsonObject() };
			foreach (var pair in asked)
			{
				var found = reply[pair.Key] as JsonObject;
				if (found == null)
					reply[pair.Key] = found = new JsonObject();
				foreach (var id in (pair.Value as JsonArray ?? new JsonArray()).Select(i => i?.ToString()))
				{
					// Ids signed in without a network name are kept under DEV.
					var user = id == null ? null : _store.UserById(pair.Key, id) ?? _store.UserById("DEV", id);
					if (user != null)
						found[id] = user.Uid;
				}
			}
			return reply;
		}

		private static JsonObject UserInfo(User user)
		{
			var info = new JsonObject
			{
				["name"] = Base64(user.Name), ["links"] = LinksOf(user), ["level"] = user.Level, ["exp"] = user.Exp, ["dragons"] = user.Dragons,
				["tokens_count"] = user.TokensCount, ["battle_points"] = user.BattlePoints, ["tournament_id"] = 0, ["tokens_time"] = 0
			};
			if (user.GuildId != null)
				info["guild_id"] = user.GuildId;
			return info;
		}

		private static JsonObject GuildInfoOf(JsonObject guild)
		{
			var info = (JsonObject)guild.DeepClone();
			info["MembersCount"] = ((JsonArray)guild["Members"]).Count;
			return info;
		}

		/// <summary>
		/// The player_info/guild_info reply: the known users and shipped opponents among those asked,
		/// the users' guild membership and their guilds.
		/// </summary>
		private static JsonNode PlayerInfo(IEnumerable<JsonNode> ids)
		{
			var users = new JsonObject();
			var members = new JsonObject();
			var guilds = new JsonObject();
			var opponents = _state.Opponents();
			foreach (var id in (ids ?? new JsonArray()).Select(i => i?.ToString()).Distinct())
			{
				var user = _store.FindUser(id);
				// A shipped opponent (the league's and the tournament's): the name, level and battle points it holds.
				if (user == null && id != null && opponents[id] is JsonObject opponent)
					users[id] = new JsonObject { ["name"] = opponent["name"]?.DeepClone(), ["level"] = opponent["level"]?.DeepClone(), ["battle_points"] = opponent["battle_points"]?.DeepClone() };
				if (user == null)
					continue;
				users[user.Uid] = UserInfo(user);
				var guild = _store.FindGuild(user.GuildId);
				if (guild == null)
					continue;
				members[user.Uid] = new JsonObject { ["GuildId"] = user.GuildId, ["GuildRole"] = user.GuildRole, ["HelpsCount"] = 0 };
				guilds[user.GuildId] = GuildInfoOf(guild);
			}
			return new JsonObject { ["users"] = users, ["guild_members"] = members, ["guilds"] = guilds };
		}

		private static JsonNode RatingTop(Dictionary<string, string> fields)
		{
			var hybrid = new JsonObject();
			foreach (var user in _store.AllUsers())
				hybrid[user.Uid] = LinksOf(user);
			Func<Func<User, double>, JsonArray> top = value => new JsonArray(_store.AllUsers().OrderByDescending(value).Select(u => (JsonNode)new JsonObject { ["social_id"] = u.Uid }).ToArray());
			return new JsonObject
			{
				["top"] = new JsonObject { ["exp"] = top(u => u.Exp), ["tokens"] = top(u => u.TokensCount) },
				["hybrid"] = hybrid
			};
		}

		private static JsonNode TournamentTop(Dictionary<string, string> fields)
		{
			var self = RequestUser(fields);
			if (self != null)
				self.BattlePoints = ReadNumber(ParseField(fields, "params")?["battle_points"], 0);
			var top = new JsonArray();
			var selfEntries = new JsonArray();
			foreach (var user in _store.ByBattlePoints())
			{
				var entry = new JsonObject { ["battle_points"] = user.BattlePoints, ["level"] = user.Level, ["name"] = Base64(user.Name), ["social_id"] = user.Uid };
				top.Add(entry);
				if (user == self)
					selfEntries.Add(entry.DeepClone());
			}
			return new JsonObject { ["rank"] = _store.ByBattlePoints().IndexOf(self) + 1, ["self"] = selfEntries, ["top"] = top, ["hybrid"] = new JsonObject() };
		}

		// {"Input":"dra","Excluded":["g1"],..} -> {"guilds":{..}}: the guilds whose name holds the input.
		private static JsonNode FindGuild(Dictionary<string, string> fields)
		{
			var asked = ParseField(fields, "params");
			string input = (asked?["Input"]?.ToString() ?? "").Trim();
			var excluded = (asked?["Excluded"] as JsonArray ?? new JsonArray()).Select(e => e?.ToString()).ToHashSet();
			var guilds = new JsonObject();
			foreach (var guild in _store.AllGuilds())
			{
				string id = (string)guild["GuildId"];
				if (!excluded.Contains(id) && (guild["Name"]?.ToString() ?? "").IndexOf(input, StringComparison.OrdinalIgnoreCase) >= 0)
					guilds[id] = GuildInfoOf(guild);
			}
			return new JsonObject { ["guilds"] = guilds };
		}

		private static JsonNode GuildTop()
		{
			var all = _store.AllGuilds().OrderByDescending(g => (int)g["Level"]).ToList();
			var guilds = new JsonObject();
			foreach (var guild in all)
				guilds[(string)guild["GuildId"]] = GuildInfoOf(guild);
			return new JsonObject
			{
				["top"] = new JsonObject { ["level"] = new JsonArray(all.Select(g => (JsonNode)(string)g["GuildId"]).ToArray()) },
				["guilds"] = guilds
			};
		}

		// {"GuildIds":["g1"]} -> the player_info shape for the guilds' members.
		private static JsonNode GuildInfo(Dictionary<string, string> fields)
		{
			var ids = (ParseField(fields, "params")?["GuildIds"] as JsonArray ?? new JsonArray()).Select(i => i?.ToString());
			var reply = (JsonObject)PlayerInfo(ids.Select(_store.FindGuild).Where(g => g != null).SelectMany(g => ((JsonArray)g["Members"]).Select(m => m.DeepClone())).ToList());
			var guilds = (JsonObject)reply["guilds"];
			foreach (var guild in ids.Select(_store.FindGuild).Where(g => g != null))
				guilds[(string)guild["GuildId"]] = GuildInfoOf(guild);
			return reply;
		}

		// The ad stand-in reports every ad watched to the end, so the reward in the request is given: it
		// waits for the player's next reply as the "ad_reward" service result.
		private static JsonNode AdReward(Dictionary<string, string> fields)
		{
			var result = new JsonObject { ["reward"] = Get(fields, "reward") ?? "", ["referrer"] = Get(fields, "referrer") };
			var user = RequestUser(fields);
			int id = user != null ? _store.QueueService(user, "ad_reward", result.DeepClone()) : _store.NextOperationId();
			return new JsonObject { ["operation_id"] = id, ["result"] = result };
		}

		// Log and statistics collectors: each request's fields and attachments are kept.
		private static JsonNode Collect(HttpContext context, Dictionary<string, string> fields)
		{
			var record = new JsonObject
			{
				["time"] = Now(), ["path"] = context.Request.Path.Value,
				["fields"] = new JsonObject(fields.Select(p => new KeyValuePair<string, JsonNode>(p.Key, p.Value)))
			};
			var files = context.Items["files"] as JsonArray;
			if (files != null)
				record["files"] = files.DeepClone();
			_store.Record("logs", record);
			return new JsonObject();
		}

		// Guild chat relay. Fields: room (the guild's chat token, globals.guild.token), uid (social_id
		// when absent), m (the text). Reply: the kept message {id, uid, m, t}.
		private static JsonNode ChatSend(Dictionary<string, string> fields)
		{
			var message = _store.PostChat(Get(fields, "room") ?? "", Get(fields, "uid") ?? Get(fields, "social_id"), Get(fields, "m") ?? "", Now());
			_store.Record("chat", new JsonObject { ["room"] = Get(fields, "room") ?? "", ["message"] = message.DeepClone() });
			return message;
		}
	}
}

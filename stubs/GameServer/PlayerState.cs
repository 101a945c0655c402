// Stand-in for the game's server (not available): the data files it ships with. The player state
// that init returns (Assets/Server/gamedata.json, or a minimal new-player state when that file is
// missing; a file named by GAME_SERVER_STATE is laid over it), the opponents that the league and
// tournament services hand out (Assets/Server/opponents.json, none when missing) and the league
// length read from the game's defs.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
	public class PlayerState
	{
		private static readonly JsonDocumentOptions ReadOptions = new JsonDocumentOptions
		{
			CommentHandling = JsonCommentHandling.Skip,
			AllowTrailingCommas = true
		};

		private readonly string _assets;

		public PlayerState(string assets)
		{
			_assets = assets;
		}

		public string StatePath { get { return Path.Combine(_assets ?? "", "Server", "gamedata.json"); } }
		public string OpponentsPath { get { return Path.Combine(_assets ?? "", "Server", "opponents.json"); } }
		public string ManifestPath { get { return Path.Combine(_assets ?? "", "Server", "manifest.json"); } }

		public static JsonNode ReadJson(string path)
		{
			if (path == null || !File.Exists(path))
				return null;
			return JsonNode.Parse(File.ReadAllText(path), null, ReadOptions);
		}

		/// <summary>
		/// The "gamedata" object of an init reply for the user: the shipped file read afresh (either
		/// the gamedata object itself or a whole reply holding one), with the player's and the map's
		/// social ids set to the user.
		/// </summary>
		public JsonObject GameData(User user)
		{
			var file = ReadJson(StatePath) as JsonObject;
			if (file != null && file["gamedata"] is JsonObject)
				file = (JsonObject)file["gamedata"];
			var data = file ?? MinimalState();
			data = (JsonObject)data.DeepClone();
			// A test may lay a state of its own over the shipped one (GAME_SERVER_STATE, a file under
			// Assets/Server), e.g. a player at the start of the tutorial.
			string over = Environment.GetEnvironmentVariable("GAME_SERVER_STATE");
			if (!string.IsNullOrEmpty(over))
				Overlay(data, ReadJson(Path.Combine(_assets ?? "", "Server", over)) as JsonObject);

			var player = data["player"] as JsonObject;
			if (player == null)
				data["player"] = player = new JsonObject();
			player["social_id"] = user.Uid;
			if (player["is_app_user"] == null)
				player["is_app_user"] = true;
			// The client reads the player's name as base64 UTF-8.
			if (player["name"] == null)
				player["name"] = Convert.ToBase64String(Encoding.UTF8.GetBytes(user.Name ?? "Player"));
			else if (user.Name == null || user.Name == "Player")
				user.Name = Encoding.UTF8.GetString(Convert.FromBase64String(player["name"].ToString()));

			var map = data["map"] as JsonObject;
			if (map != null)
				SetMapOwner(map, user.Uid);
			return data;
		}

		/// <summary>
		/// The map part of the shipped state for a visit to another user's map (switch).
		/// </summary>
		public JsonObject VisitData(string ownerId)
		{
			var own = GameData(new User { Uid = ownerId });
			var data = new JsonObject();
			if (own["map"] != null)
				data["map"] = own["map"].DeepClone();
			if (own["tokens"] != null)
				data["tokens"] = own["tokens"].DeepClone();
			return data;
		}

		/// <summary>Objects are merged key by key; a null removes the key (e.g. a quest that the shipped player has
		/// done); any other value replaces the one it lies over.</summary>
		private static void Overlay(JsonObject data, JsonObject over)
		{
			foreach (var pair in over?.ToList() ?? new())
			{
				if (pair.Value == null)
					data.Remove(pair.Key);
				else if (pair.Value is JsonObject inner && data[pair.Key] is JsonObject under)
					Overlay(under, inner);
				else
					data[pair.Key] = pair.Value.DeepClone();
			}
		}

		private static void SetMapOwner(JsonObject map, string uid)
		{
			var options = map["options"] as JsonObject;
			if (options == null)
				map["options"] = options = new JsonObject();
			var location = options["location"] as JsonObject;
			if (location == null)
				options["location"] = location = new JsonObject();
			location["map_social_id"] = uid;
		}

		/// <summary>
		/// A new player: no game_inited, so the client's first session_start applies the defs'
		/// start_game_effect.
		/// </summary>
		public static JsonObject MinimalState()
		{
			return (JsonObject)JsonNode.Parse(@"{
				""options"": {""random_seed"": 1, ""last_command_time"": 0, ""last_command_id"": 0, ""last_post_id"": 0, ""sharing"": {}, ""last_reward_id"": 0},
				""player"": {""is_app_user"": true, ""friend_info"": {}, ""friend_invite_dates"": {}, ""item_storage"": {""last_item_index"": 0, ""items"": {}}, ""hidden_events"": {}},
				""quests"": {""ready"": {}, ""done"": {}, ""known"": {}, ""accessible"": {}, ""accepted"": {}, ""completed"": {}, ""failed"": {}},
				""tokens"": {},
				""map"": {
					""options"": {""location"": {}, ""last_item_id"": 0, ""size"": {""left"": 0, ""right"": 0, ""front"": 0, ""back"": 0}},
					""archipelagos"": {}, ""items"": {}, ""islands"": {}, ""dragons"": {}, ""crops"": {}, ""squares"": {}, ""item_type_index"": {}
				},
				""globals"": {""guild"": {""token"": """"}}
			}");
		}

		/// <summary>
		/// The shipped opponents: {"<id>":{"name":..,"level":..,"team":[..],..}}, empty when no file is shipped.
		/// </summary>
		public JsonObject Opponents()
		{
			return ReadJson(OpponentsPath) as JsonObject ?? new JsonObject();
		}

		/// <summary>
		/// dlf.dlf_common.league_duration_in_hours from the first defs file found under Assets;
		/// 24 when none is found.
		/// </summary>
		public double LeagueDurationHours()
		{
			if (_assets == null || !Directory.Exists(_assets))
				return 24;
			var defs = Directory.EnumerateFiles(_assets, "defs*", SearchOption.AllDirectories)
				.Where(p => Path.GetFileNameWithoutExtension(p) == "defs")
				.OrderBy(p => p.Length)
				.FirstOrDefault();
			try
			{
				var hours = ReadJson(defs)?["dlf"]?["dlf_common"]?["league_duration_in_hours"];
				return hours != null ? hours.GetValue<double>() : 24;
			}
			catch (Exception)
			{
				return 24;
			}
		}

		/// <summary>
		/// The value at a path of the first defs file found under Assets, e.g. ("guilds",
		/// "guild_messages", "request_lifetimes", "EntryRequest"); null when missing.
		/// </summary>
		public JsonNode Def(params string[] path)
		{
			var defs = _assets == null || !Directory.Exists(_assets) ? null : Directory.EnumerateFiles(_assets, "defs*", SearchOption.AllDirectories)
				.Where(p => Path.GetFileNameWithoutExtension(p) == "defs")
				.OrderBy(p => p.Length)
				.FirstOrDefault();
			JsonNode node = defs == null ? null : ReadJson(defs);
			foreach (var key in path)
				node = node?[key];
			return node;
		}
	}
}

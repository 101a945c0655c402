/*
 * Builds a tournament opponent from a parsed hash: identity and filter strings, optional numeric
 * stats that fall back to 0, and a dragon team keyed by list position.
 */
using System.Collections.Generic;
using Guilds.Models;

public class DLFTournamentEnemyModel
{
	public UserId PlayerID;
	public string Name;
	public int Level;
	public int BattlePoints;
	public int Rank;
	public int TeamPower;
	public string Filter;
	public Dictionary<int, DLFLeagueDragonModel> DragonTeam = new Dictionary<int, DLFLeagueDragonModel>();

	public static DLFTournamentEnemyModel Parse(string ID, AJSValue value)
	{
		DLFTournamentEnemyModel enemy = new DLFTournamentEnemyModel();

		enemy.PlayerID = new UserId(value["id"].AsString);
		enemy.Name = value["name"].AsString;

		// Level, battle points, rank and team power each default to 0 when their key is absent or
		// holds null.
		enemy.Level = value.HasProperty("level") && !value["level"].IsNull
						  ? value["level"].AsInt
						  : 0;
		enemy.BattlePoints = value.HasProperty("battlePoints") && !value["battlePoints"].IsNull
				? value["battlePoints"].AsInt
				: 0;
		enemy.Rank = value.HasProperty("rank") && !value["rank"].IsNull
				? value["rank"].AsInt
				: 0;
		enemy.TeamPower = value.HasProperty("team_power") && !value["team_power"].IsNull
						  ? value["team_power"].AsInt
						  : 0;

		enemy.Filter = value["filter"].AsString;
		// Dragons get keys 0, 1, 2 and so on in list order, and each key is also passed to the
		// dragon parser as a string.
		int key = 0;
		foreach (AJSValue dragonValue in value["dragons"].ToList())
		{
			enemy.DragonTeam.Add(key, DLFLeagueDragonModel.Parse(key.ToString(), dragonValue));
			key++;
		}

		return enemy;
	}
}

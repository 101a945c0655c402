/*
 * Holds a tournament leaderboard read from JSON: the player's rank, their own entries, the top
 * entries, and hybrid ids keyed by string.
 */
using Guilds.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

[Serializable]
public class DLFTournamentLeaderboards
{
  [JsonProperty("rank")]
  public int Rank;
  [JsonProperty("self")]
  public List<DLFTournamentTopUser> Self;
  [JsonProperty("top")]
  public List<DLFTournamentTopUser> Top;
  [JsonProperty("hybrid")]
  public Dictionary<string, DLFTournamentTopUserHybridId> Hybrid;
}

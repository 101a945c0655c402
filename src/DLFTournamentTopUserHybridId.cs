/*
 * Serializable pair of string ids, stored as values in the leaderboard's hybrid dictionary.
 */
using System;

[Serializable]
public class DLFTournamentTopUserHybridId
{
  public string FB;
  public string GC;
}

/*
 * Serializable record of one leaderboard: title, id, icon URL and order.
 */
using System;
using UnityEngine;

[Serializable]
public class GPGLeaderboardMetadata
{
	public string title;
	public double order;
	public string leaderboardId;
	public string iconUrl;
}

/*
 * Serializable record of one achievement: ids, texts, icon URLs, step counts with formatted forms,
 * progress, state, type and timestamp.
 */
using System;
using UnityEngine;

[Serializable]
public class GPGAchievementMetadata
{
	public string formattedCompletedSteps;
	public string achievementId;
	public string achievementDescription;
	public int numberOfSteps;
	public int type;
	public double lastUpdatedTimestamp;
	public string formattedNumberOfSteps;
	public int state;
	public double progress;
	public string revealedIconUrl;
	public string unlockedIconUrl;
	public string name;
	public int completedSteps;

}

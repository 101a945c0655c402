using System.Collections.Generic;
using Assets.Scripts.Rewards;
using UnityEngine;

/// <summary>
/// A row of reward tiles (one TournamentRewardElement each) in the tournament tabs and reward
/// lists.
/// </summary>
public class DLFTournamentRewardsGUIMediator : MonoBehaviour
{
	private const string REWARD_ELEMENT_PREFAB = "TournamentRewardElement";

	[SerializeField]
	private UIGrid mRewardsGrid;

	public void SetRewards(List<RecievedReward> _rewards)
	{
		// Old tiles are hidden at once, as Destroy takes effect at the end of the frame.
		for (int i = mRewardsGrid.transform.childCount - 1; i >= 0; --i)
		{
			GameObject child = mRewardsGrid.transform.GetChild(i).gameObject;
			NGUITools.SetActive(child, false);
			Destroy(child);
		}

		GameObject rewardPrefab = ResourceStorage.Instance.Get<GameObject>(REWARD_ELEMENT_PREFAB);
		foreach (RecievedReward reward in _rewards)
		{
			GameObject element = NGUITools.AddChild(mRewardsGrid.gameObject, rewardPrefab);
			element.GetComponent<RewardElementMediator>().Init(reward, false, true);
		}
		mRewardsGrid.Reposition();
	}
}

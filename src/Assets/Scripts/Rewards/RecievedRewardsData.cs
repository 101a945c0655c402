/*
 * Holds the rewards granted together as one list and provides a sample set for testing. The sample
 * creates one reward for each reward type plus a second item, taking its definitions from the data
 * center by id.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Rewards
{
	public class RecievedRewardsData
	{
		public RecievedRewardsData()
		{
			Rewards = new List<RecievedReward>();
		}

		public List<RecievedReward> Rewards { get; private set; }

		/// <summary>
		/// Currency-like types get null definitions, which is enough because their table entries
		/// supply name and icon keys; item, material and essence get definitions since their
		/// display falls back to them.
		/// </summary>
		public static RecievedRewardsData GetTestReceivedRewardsData(IDataCenter dataCenter)
		{
			RecievedRewardsData receivedRewards = new RecievedRewardsData();
			BaseDefinition dragonDefinition = dataCenter.Definitions.GetDefinition("lava_dragon");
			ResourceDefinition resDefinition = dataCenter.Definitions.Resources.Resources["granite_piece"];
			ResourceDefinition adornmentDefinition = dataCenter.Definitions.Resources.Resources["earth_essence"];

			BaseDefinition randomEgg = dataCenter.Definitions.GetDefinition("random_egg_1");

			receivedRewards.Rewards.Add(new RecievedReward(RewardType.BATTLE_POINTS, 100, null));
			receivedRewards.Rewards.Add(new RecievedReward(RewardType.ENERGY, 100, null));
			receivedRewards.Rewards.Add(new RecievedReward(RewardType.EXPERIENCE, 100, null));
			receivedRewards.Rewards.Add(new RecievedReward(RewardType.FOOD, 100, null));
			receivedRewards.Rewards.Add(new RecievedReward(RewardType.GAME_BALANCE, 100, null));
			receivedRewards.Rewards.Add(new RecievedReward(RewardType.REAL_BALANCE, 100, null));
			// Amount 0 makes GetHint return only the item name.
			receivedRewards.Rewards.Add(new RecievedReward(RewardType.ITEM, 0, definition: dragonDefinition, isRandomEgg: false));
			receivedRewards.Rewards.Add(new RecievedReward(RewardType.ITEM, 0, definition: randomEgg, isRandomEgg: true));
			// The negative amount also skips the hint template, so only the material's name is
			// shown.
			receivedRewards.Rewards.Add(new RecievedReward(RewardType.MATERIAL, -100, definition: resDefinition, isRandomEgg: false));
			receivedRewards.Rewards.Add(new RecievedReward(RewardType.ESSENCE, 10, definition: adornmentDefinition, isRandomEgg: false));
			return receivedRewards;
		}
	}
}

/*
 * Describes one granted reward and turns it into display data: icon ids, a localized name, a hint
 * and a label. A static table, filled once on first use of the class, maps each reward type to
 * optional keys and format templates. Every getter looks up the entry for RewardType and uses a
 * field from it when set, otherwise falling back to the attached Definition or to the formatted
 * Amount. Types whose entries lack a name or thumbnail key (essence, item, material) depend on
 * Definition implementing the matching interface, or the getter throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Rewards
{
	public class RecievedReward
	{
		/// <summary>
		/// Shared by all instances and written only by FillMap; a RewardType with no entry here
		/// makes each getter below throw KeyNotFoundException from the dictionary indexer.
		/// </summary>
		private static readonly Dictionary<RewardType, RewardTypeInfo> _rewardTypeMap = new Dictionary<RewardType, RewardTypeInfo>();

		public RecievedReward(RewardType rewardType, int amount, BaseDefinition definition, bool isRandomEgg = false)
		{
			Definition = definition;
			RewardType = rewardType;
			Amount = amount;
			IsRandomEgg = isRandomEgg;
		}

		/// <summary>
		/// Static field initializers run before this body, so the dictionary already exists when
		/// FillMap writes into it.
		/// </summary>
		static RecievedReward()
		{
			FillMap();
		}

		private static void FillMap()
		{
			_rewardTypeMap[RewardType.BATTLE_POINTS] = new RewardTypeInfo
			{
				HintTextKey = "dlf_tournament_reward_battle_points_hint_web",
				NameKey = "dlf_dialog_tournament_battle_rewards",
				LableTextTemplate = "+ {0} %",
				ThumbIconKey = "icon_reward_battle_points_128",
			};

			_rewardTypeMap[RewardType.ENERGY] = new RewardTypeInfo
			{
				HintTextKey = "dlf_tournament_reward_energy_hint_web",
				NameKey = "energy",
				ThumbIconKey = "icon_reward_energy_128"
			};

			_rewardTypeMap[RewardType.ESSENCE] = new RewardTypeInfo {HintTextTemplate = "{0}: {1}"};

			_rewardTypeMap[RewardType.EXPERIENCE] = new RewardTypeInfo
			{
				ThumbIconKey = "icon_reward_experience_128",
				NameKey = "experience",
				HintTextKey = "dlf_tournament_reward_points_hint_web"
			};

			_rewardTypeMap[RewardType.FOOD] = new RewardTypeInfo
			{
				ThumbIconKey = "icon_reward_food_128",
				RandomRewardIconKeyTemplate = "icon_quest_food_0",
				NameKey = "food",
				HintTextKey = "dlf_tournament_reward_food_hint_web"
			};

			_rewardTypeMap[RewardType.GAME_BALANCE] = new RewardTypeInfo
			{
				ThumbIconKey = "icon_reward_gold_128",
				RandomRewardIconKeyTemplate = "icon_quest_gold_0",
				NameKey = "game_balance",
				HintTextKey = "dlf_tournament_reward_gold_hint_web"
			};
			_rewardTypeMap[RewardType.ITEM] = new RewardTypeInfo {HintTextTemplate = "{0}: {1}"};
			_rewardTypeMap[RewardType.MATERIAL] = new RewardTypeInfo
			{
				HintTextTemplate = "{0}: {1}"
			};

			_rewardTypeMap[RewardType.REAL_BALANCE] = new RewardTypeInfo
			{
				ThumbIconKey = "icon_reward_crystals_128",
				RandomRewardIconKeyTemplate = "icon_crystal_{0}",
				NameKey = "real_balance",
				HintTextKey = "dlf_tournament_reward_real_hint_web"
			};
		}

		public RewardType RewardType { get; private set; }

		public int Amount { get; private set; }

		public BaseDefinition Definition { get; private set; }

		public IObjectDefinitionDescription Description
		{
			get
			{
				// Null when Definition is null or does not implement the interface.
				return Definition as IObjectDefinitionDescription;
			}
		}

		public bool IsRandomEgg { get; private set; }

		public bool IsBuffed
		{
			get { return Definition is DLFDragonBuffDefinition; }
		}

		public Rarity Rarity
		{
			get
			{
				// A null Definition or one without the rarity interface counts as Common.
				var rarity = (Definition as Assets.Scripts.GameData.Definitions.IRarity);
				return rarity == null ? Rarity.Common : rarity.Rarity;
			}
		}

		public string GetThumbIconId()
		{
			// The table key wins; otherwise the definition's own icon key is used, which is the
			// path for essence, item and material since their entries set no ThumbIconKey.
			if (!string.IsNullOrEmpty(_rewardTypeMap[RewardType].ThumbIconKey))
			{
				return _rewardTypeMap[RewardType].ThumbIconKey;
			}
			if (Definition is IRewardSource)
			{
				return (Definition as IRewardSource).RewardIconKey;
			}
			
			throw new ArgumentOutOfRangeException("recievedReward.RewardType :" + RewardType);
		}

		public string GetRandomRewardIconId()
		{
			// The template is formatted with Amount, so REAL_BALANCE with Amount 100 gives
			// "icon_crystal_100"; the food and gold templates have no placeholder and come back
			// unchanged.
			if (!string.IsNullOrEmpty(_rewardTypeMap[RewardType].RandomRewardIconKeyTemplate))
			{
				return string.Format(_rewardTypeMap[RewardType].RandomRewardIconKeyTemplate, Amount);
			}

			return GetThumbIconId();
		}

		public string GetName()
		{
			// Localized table name first, then the definition's own name, which is how essence,
			// item and material get theirs.
			if (!string.IsNullOrEmpty(_rewardTypeMap[RewardType].NameKey))
			{
				return Locale.Get(_rewardTypeMap[RewardType].NameKey);
			}
			else if (Definition is IObjectDefinitionDescription)
			{
				return (Definition as IObjectDefinitionDescription).Name;
			}
			
			throw new ArgumentOutOfRangeException("recievedReward.RewardType :"+RewardType.ToString());
		}

		public string GetHint()
		{

			// Template types (essence, item, material) pair the name with the stringified amount;
			// a zero or negative amount, such as an item at 0 or a material at -100, yields the
			// name alone.
			if (!string.IsNullOrEmpty(_rewardTypeMap[RewardType].HintTextTemplate))
			{
				if (Amount > 0)
				{
					return string.Format(_rewardTypeMap[RewardType].HintTextTemplate, GetName(), ToolHelper.StringifyValue(Amount, null));
				}
				else
				{
					return GetName();
				}
			}

			if (!string.IsNullOrEmpty(_rewardTypeMap[RewardType].HintTextKey))
			{
				// The localized hint receives the stringified amount as its format argument.
				return Locale.Instance.GetString(_rewardTypeMap[RewardType].HintTextKey, ToolHelper.StringifyValue(Amount, null));
			}
			
			return ToolHelper.StringifyValue(Amount, null);
		}

		public string GetLabelText()
		{
			
			// Only BATTLE_POINTS sets a label template, so 100 becomes "+ ", the stringified 100
			// and " %"; every other type shows the bare stringified amount.
			if (!string.IsNullOrEmpty(_rewardTypeMap[RewardType].LableTextTemplate))
			{
				return string.Format(_rewardTypeMap[RewardType].LableTextTemplate, ToolHelper.StringifyValue(Amount, null));
			}

			return ToolHelper.StringifyValue(Amount, null);
		}
	}
}

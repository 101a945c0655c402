/*
 * Builds keyed parameter dictionaries for dragon training, tournament, league, energy and battle
 * actions, and passes each to Locator.SharedController.OnAction under an action name. Every public
 * method first checks AllowSendCommand and returns without doing anything if it fails. The skill,
 * super skill, dragon change and skip actions share one "DLFTurnAction" payload shape; they differ
 * only in command_state and in which of skill_id or new_dragonId is filled. UpdateTournament and
 * UpdateLeague also request a non-forced save right after the action.
 */
using Guilds.Models;
using System.Collections.Generic;

public static class DLFSharedLogicCommands
{
	/// <summary>
	/// _dragon must be non-null because its ItemId is read. _buyForRealCost is passed through as a
	/// boolean under buy_for_real_cost.
	/// </summary>
	public static void InitiateDragonTraining(DragonObjectModel _dragon, int _replacedSkillId, int _learningSkillId, int _trainingCenterId, int _slotId, bool _buyForRealCost)
	{
		if (!AllowSendCommand())
		{
			return;
		}
		Dictionary<string, object> data = new Dictionary<string, object>
		{
			{
				"training_center_id",
				_trainingCenterId
			},
			{
				"learn_item_id",
				_learningSkillId
			},
			{
				"replace_item_id",
				_replacedSkillId
			},
			{
				"dragon_id",
				_dragon.ItemId
			},
			{
				"slot_id",
				_slotId
			},
			{
				"buy_for_real_cost",
				_buyForRealCost
			}
		};
		Locator.SharedController.OnAction("DLFInitiateDragonTraining", data);
	}

	public static void FinishDragonTraining(int _trainingCenterId)
	{
		if (!AllowSendCommand())
		{
			return;
		}
		Dictionary<string, object> data = new Dictionary<string, object>
		{
			{
				"training_center_id",
				_trainingCenterId
			}
		};
		Locator.SharedController.OnAction("DLFFinishDragonTraining", data);
	}

	/// <summary>
	/// Sends the model's item, state and type ids under the generic "buy_next_state" action rather
	/// than a dragon-specific action name.
	/// </summary>
	public static void SpeedUpDragonTraining(IObjectModel _model)
	{
		if (!AllowSendCommand())
		{
			return;
		}
		Dictionary<string, object> data = new Dictionary<string, object>
		{
			{
				"item_id",
				_model.ItemId
			},
			{
				"state_id",
				_model.StateId
			},
			{
				"type_id",
				_model.TypeId
			}
		};
		Locator.SharedController.OnAction("buy_next_state", data);
	}

	public static void UpdateDragonAvailableSkills(DragonObjectModel _dragon)
	{
		if (!AllowSendCommand())
		{
			return;
		}
		Dictionary<string, object> data = new Dictionary<string, object>
		{
			{
				"dragon_id",
				_dragon.ItemId
			}
		};
		Locator.SharedController.OnAction("DLFUpdateDragonAvailableSkillsCommand", data);
	}

	public static void UnlockDragonSlot(DragonObjectModel _dragon, int _lockedSlotId)
	{
		if (!AllowSendCommand())
		{
			return;
		}
		Dictionary<string, object> data = new Dictionary<string, object>
		{
			{
				"dragon_id",
				_dragon.ItemId
			},
			{
				"locked_slot_id",
				_lockedSlotId
			}
		};
		Locator.SharedController.OnAction("DLFUnlockDragonSelectedSkillSlotCommand", data);
	}

	public static void UpdateTournament()
	{
		if (!AllowSendCommand())
		{
			return;
		}
		Dictionary<string, object> data = new Dictionary<string, object>();
		Locator.SharedController.OnAction("DLFUpdateTournamentCommand", data);
		// Requests an immediate save with force set to false straight after the tournament update
		// action.
		Locator.Transport.SaveGameDataImmidiately(force: false);
	}

	public static void CollectTournamentRewards(int _rewardId)
	{
		if (!AllowSendCommand())
		{
			return;
		}
		// The key here is camel case ("rewardId"), unlike the snake case keys used elsewhere in
		// this class.
		Dictionary<string, object> data = new Dictionary<string, object>
		{
			{
				"rewardId",
				_rewardId
			}
		};
		Locator.SharedController.OnAction("DLFCollectTournamentRewardsCommand", data);
	}

	public static void StartBattle(string _battleType, UserId _enemyId)
	{
		if (!AllowSendCommand())
		{
			return;
		}
		// field_type is always "air", and enemy_ids is a one-element array holding _enemyId.
		Dictionary<string, object> data = new Dictionary<string, object>
		{
			{
				"field_type",
				"air"
			},
			{
				"battle_type",
				_battleType
			},
			{
				"enemy_ids",
				new UserId[1]
				{
					_enemyId
				}
			}
		};
		Locator.SharedController.OnAction("DLFStartBattle", data);
	}

	public static void ApplySkill(int skillId)
	{
		if (!AllowSendCommand())
		{
			return;
		}
		ApplySkillLocal(skillId, isSuper: false);
	}

	public static void ApplySuperSkill(int skillId)
	{
		if (!AllowSendCommand())
		{
			return;
		}
		ApplySkillLocal(skillId, isSuper: true);
	}

	private static void ApplySkillLocal(int skillId, bool isSuper)
	{
		// Checked again here even though both callers have already checked it.
		if (AllowSendCommand())
		{
			Dictionary<string, object> data = new Dictionary<string, object>
			{
				{
					"battle_type",
					Locator.GlobalModel.PlayerModel.Battles.CurrentBattle.BattleType
				},
				{
					"command_state",
					isSuper ? 3 : 2
				},
				{
					"skill_id",
					skillId.ToString()
				},
				{
					"new_dragonId",
					string.Empty
				}
			};
			Locator.SharedController.OnAction("DLFTurnAction", data);
		}
	}

	public static void ChangeDragon(string dragonId)
	{
		if (!AllowSendCommand())
		{
			return;
		}
		Dictionary<string, object> data = new Dictionary<string, object>
		{
			{
				"battle_type",
				Locator.GlobalModel.PlayerModel.Battles.CurrentBattle.BattleType
			},
			{
				"command_state",
				1
			},
			{
				"skill_id",
				string.Empty
			},
			{
				"new_dragonId",
				dragonId
			}
		};
		Locator.SharedController.OnAction("DLFTurnAction", data);
	}

	public static void SkipTurn()
	{
		if (!AllowSendCommand())
		{
			return;
		}
		Dictionary<string, object> data = new Dictionary<string, object>
		{
			{
				"battle_type",
				Locator.GlobalModel.PlayerModel.Battles.CurrentBattle.BattleType
			},
			{
				"command_state",
				4
			},
			{
				"skill_id",
				string.Empty
			},
			{
				"new_dragonId",
				string.Empty
			}
		};
		Locator.SharedController.OnAction("DLFTurnAction", data);
	}

	public static void UpdateEnergy()
	{
		if (AllowSendCommand())
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			Locator.SharedController.OnAction("DLFUpdateEnergy", data);
		}
	}

	public static void EndBattle()
	{
		if (!AllowSendCommand())
		{
			return;
		}
		Dictionary<string, object> data = new Dictionary<string, object>
		{
			{
				"battle_type",
				Locator.GlobalModel.PlayerModel.Battles.CurrentBattle.BattleType
			}
		};
		Locator.SharedController.OnAction("DLFEndBattle", data);
	}

	public static void TournamentSetRank(int rank)
	{
		if (AllowSendCommand())
		{
			Dictionary<string, object> data = new Dictionary<string, object>
			{
				{
					"rank",
					rank
				}
			};
			Locator.SharedController.OnAction("DLFTournamentSetRankCommand", data);
		}
	}

	/// <summary>
	/// _sellReward defaults to false and is sent under sell_resources.
	/// </summary>
	public static void UpdateLeague(bool _sellReward = false)
	{
		if (AllowSendCommand())
		{
			Dictionary<string, object> data = new Dictionary<string, object>
			{
				{
					"sell_resources",
					_sellReward
				}
			};
			Locator.SharedController.OnAction("DLFUpdateLeague", data);
			Locator.Transport.SaveGameDataImmidiately(force: false);
		}
	}

	private static bool AllowSendCommand()
	{
		// Short-circuit evaluation means SocialManager.Instance is read only once SharedController
		// exists.
		return Locator.SharedController != null && SocialManager.Instance.IsAtHome;
	}
}

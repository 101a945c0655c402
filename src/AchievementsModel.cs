using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.GameData.Definitions;

/// <summary>
/// Mirrors the server state of the achievements: quests of the achievement type, kept under
/// "quests.accepted" while in progress and "quests.done" once finished. Each condition of an
/// achievement is a step with its own reward that the player collects.
/// </summary>
public class AchievementsModel : AContextEventHandler, IDataCenterModel, IClearable
{
	/// <summary>
	/// An achievement: a quest whose conditions also record whether their reward was collected.
	/// </summary>
	public class Achievement : QuestModel.Quest
	{
		public class AchievementCondition : QuestModel.Quest.QuestCondition
		{
			public bool RewardCollected { get; set; }
		}

		public Achievement(QuestConditionFactory factory, AJSValue model, string questId, QuestDefinition questDef, bool done = false)
			: base(factory, model, questId, questDef, done)
		{
			if (done)
			{
				// A finished achievement has paid out every step.
				foreach (var condition in _conditions.Values.OfType<AchievementCondition>())
				{
					condition.RewardCollected = true;
				}
			}
		}

		public bool IsDone { get; set; }

		public AchievementCondition GetCondition(string id)
		{
			QuestCondition condition;
			_conditions.TryGetValue(id, out condition);
			return condition as AchievementCondition;
		}

		/// <summary>
		/// Conditions in the order of the definition.
		/// </summary>
		public IEnumerable<AchievementCondition> Conditions
		{
			get
			{
				foreach (var id in Definition.Conditions)
				{
					var condition = GetCondition(id);
					if (condition != null)
					{
						yield return condition;
					}
				}
			}
		}

		public void SetCondition(string id, AchievementCondition condition)
		{
			_conditions[id] = condition;
		}

		public int NotCollectedCompletedCount
		{
			get { return Conditions.Count(c => c.Complete && !c.RewardCollected); }
		}
	}

	private readonly Dictionary<string, Achievement> _achievements = new Dictionary<string, Achievement>();
	private readonly QuestConditionFactory _conditionFactory = new QuestConditionFactory();

	public event Action<QuestModel.Quest, string> OnConditionChanged;

	public event Action<QuestModel.Quest, string> OnRewardCollected;

	public AchievementsModel(IServiceContainer container) : base(container)
	{
	}

	/// <summary>
	/// Steps completed whose reward waits to be collected, over every achievement in progress.
	/// </summary>
	public int NotCollectedCompletedCondiditonCount
	{
		get { return _achievements.Values.Where(a => !a.IsDone).Sum(a => a.NotCollectedCompletedCount); }
	}

	public IEnumerable<Achievement> GetAchievements()
	{
		return _achievements.Values.ToList();
	}

	public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
	{
		if (splitPropertyName.Length < 2)
		{
			return;
		}
		if (splitPropertyName[1] == "done" && splitPropertyName.Length == 2)
		{
			if (!propertyValue.IsNull)
			{
				// The shared logic keeps the done quests as an object keyed by quest id.
				foreach (string doneId in propertyValue.GetPropertyNames())
				{
					SetDone(doneId);
				}
			}
			return;
		}
		if (splitPropertyName.Length < 3)
		{
			return;
		}
		string id = splitPropertyName[2];
		var definition = Use<IDataCenter>().Definitions.GetDefinition<QuestDefinition>(id);
		if (definition == null || definition.Type != QuestDefinition.QuestType.ACHEVEMENT)
		{
			return;
		}
		if (splitPropertyName[1] == "accepted")
		{
			HandleAccepted(splitPropertyName, propertyValue, id, definition);
		}
		else if (splitPropertyName[1] == "done" && splitPropertyName.Length == 3 && !propertyValue.IsNull && propertyValue.AsBool)
		{
			SetDone(id);
		}
	}

	private void HandleAccepted(string[] path, AJSValue value, string id, QuestDefinition definition)
	{
		Achievement achievement;
		_achievements.TryGetValue(id, out achievement);
		if (path.Length == 3)
		{
			if (value.IsNull)
			{
				// Leaving "accepted" means the achievement moved on to "done" or "completed".
				return;
			}
			achievement = new Achievement(_conditionFactory, value, id, definition, false);
			_achievements[id] = achievement;
			if (OnConditionChanged != null)
			{
				OnConditionChanged(achievement, null);
			}
			return;
		}
		if (achievement == null || path[3] != "conditions" || path.Length < 5)
		{
			return;
		}
		string conditionId = path[4];
		if (path.Length == 5)
		{
			achievement.SetCondition(conditionId, (Achievement.AchievementCondition)_conditionFactory.CreateCondition(value, definition, conditionId, false));
			if (OnConditionChanged != null)
			{
				OnConditionChanged(achievement, conditionId);
			}
			return;
		}
		var condition = achievement.GetCondition(conditionId);
		if (condition == null)
		{
			condition = (Achievement.AchievementCondition)_conditionFactory.CreateCondition(null, definition, conditionId, false);
			achievement.SetCondition(conditionId, condition);
		}
		switch (path[5])
		{
			case "count":
				condition.Count = value.AsInt;
				break;
			case "complete":
				achievement.SetConditionCompletionStatus(conditionId, !value.IsNull && value.AsBool);
				break;
			case "reward_collected":
				condition.RewardCollected = !value.IsNull && value.AsBool;
				if (OnRewardCollected != null)
				{
					OnRewardCollected(achievement, conditionId);
				}
				return;
			default:
				return;
		}
		if (OnConditionChanged != null)
		{
			OnConditionChanged(achievement, conditionId);
		}
	}

	private void SetDone(string id)
	{
		var definition = Use<IDataCenter>().Definitions.GetDefinition<QuestDefinition>(id);
		if (definition == null || definition.Type != QuestDefinition.QuestType.ACHEVEMENT)
		{
			return;
		}
		var achievement = new Achievement(_conditionFactory, null, id, definition, true);
		achievement.IsDone = true;
		_achievements[id] = achievement;
		if (OnConditionChanged != null)
		{
			OnConditionChanged(achievement, null);
		}
	}

	public void Clear()
	{
		_achievements.Clear();
	}
}

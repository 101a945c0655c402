/*
 * Tracks the player's quests from server context updates whose path segments name a category
 * (accepted, completed, known, done) and a quest id. HandleContextEvent drops ids whose definition
 * is missing or not of type QUEST, and HandleQuestData updates the quest sets and raises the
 * matching events. Quest objects are created on first acceptance or completion through
 * AddActiveQuest and are dropped only when marked done or on Clear. Every id in _acceptedQuestIds
 * is also a key of _activeQuests, because adds go through AddActiveQuest first and removals go
 * through RemoveActiveQuest or Clear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garsatia.Core.Log;

public class QuestModel : AContextEventHandler, IDataCenterModel, IClearable
{
	public class QuestEvent
	{
		/// <summary>
		/// Event type names; the class keeps the type but exposes only the quest.
		/// </summary>
		public const string PROGRESS = "progress";
		public const string NEW_QUEST = "newQuest";
		public const string QUEST_ACCEPTED = "questAccepted";
		public const string QUEST_COMPLETED = "questCompleted";
		public const string QUEST_FAILED = "questFailed";

		private readonly QuestModel.Quest _quest;
		private readonly string _type;

		public QuestEvent(string type, QuestModel.Quest quest)
		{
			_type = type;
			_quest = quest;
		}

		public QuestModel.Quest Quest
		{
			get { return _quest; }
		}

		/// <summary>
		/// The copy shares the same Quest instance rather than copying it.
		/// </summary>
		public QuestModel.QuestEvent Clone()
		{
			return new QuestModel.QuestEvent(_type, _quest);
		}
	}

	public class Quest
	{
		protected Dictionary<string, QuestCondition> _conditions;
		protected QuestConditionFactory _factory;

		private readonly QuestDefinition _definition;
		private readonly string _id;
		private readonly double _startDate;

		public event Action OnProgress;

		public QuestDefinition Definition
		{
			get { return _definition; }
		}

		public string Id { get { return _id; } }

		public long StartDate
		{
			// Convert.ToInt64 rounds the stored double to the nearest whole number instead of
			// truncating it.
			get { return Convert.ToInt64(_startDate); }
		}

		/// <summary>
		/// With done set, start_date is not read and conditions are built from the definition's
		/// condition ids with null data and completion set to true; otherwise start_date is
		/// required and conditions come only from the data's "conditions" object, keyed by its
		/// property names.
		/// </summary>
		public Quest(QuestConditionFactory factory, AJSValue model, string questId, QuestDefinition questDef, bool done = false)
		{
			this._definition = questDef;
			this._factory = factory;
			this._id = questId;

			if (!done)
			{
				if (!model.HasProperty("start_date")) throw new System.Exception("no start date in data");
				this._startDate = model.GetProperty("start_date").AsNumber;
			}

			this._conditions = new Dictionary<string, QuestCondition>();

			if (done)
			{
				foreach (string conditionId in questDef.Conditions)
				{
					this._conditions.Add(conditionId, this._factory.CreateCondition(null, questDef, conditionId, true));
				}
			}
			else if (model.HasProperty("conditions"))
			{
				AJSValue conditions = model.GetProperty("conditions");

				var conditionIndices = conditions.GetPropertyNames();
				foreach (var conditionIndex in conditionIndices)
				{
					this._conditions.Add(conditionIndex, this._factory.CreateCondition(conditions[conditionIndex], questDef, conditionIndex, false));
				}
			}
		}

		public int GetConditionCount(string conditionIndex)
		{
			// Throws KeyNotFoundException for an unknown condition, unlike GetConditionCompleted,
			// which logs and returns false.
			return _conditions[conditionIndex].Count;
		}

		public bool GetConditionCompleted(string conditionIndex)
		{
			if (_conditions.ContainsKey(conditionIndex))
				return _conditions[conditionIndex].Complete;

			DebugLogs.D.LogError("Common", "QuestCondition not found: " + conditionIndex + " quest: " + Id);
			return false;
		}

		public void SetConditionCount(string id, int count)
		{
			_conditions[id].Count = count;
		}

		/// <summary>
		/// OnProgress fires only when a condition becomes complete, not when it is reset to false.
		/// </summary>
		public void SetConditionCompletionStatus(string id, bool status)
		{
			_conditions[id].Complete = status;
			if (status)
				if (OnProgress != null)
					OnProgress();
		}

		public class QuestCondition
		{
			public string Id { get; set; }

			public bool Complete { get; set; }

			public int Count { get; set; }
		}
	}

	/// <summary>
	/// Moved to the front of QuestsIds whenever it is active.
	/// </summary>
	private const string FIRST_QUEST_IN_QUEUE = "dragon_quest_1";
	private readonly Dictionary<string, Quest> _activeQuests;
	private readonly HashSet<string> _acceptedQuestIds;
	private readonly HashSet<string> _completeQuestIds;
	private readonly HashSet<string> _doneQuestIds;
	private readonly HashSet<string> _knownQuestIds;
	private  HashSet<string> _progressQuestIds;

	/// <summary>
	/// Always empty here, and as a fixed-size array it cannot be added to.
	/// </summary>
	public readonly IList<string> ExceptedQuestsIds = new string[] { };

	public event Action<Quest> OnStateDone;

	public event Action<Quest> OnStateCompleted;

	public event Action<Quest> OnStateAccepted;

	public event Action<Quest, string> OnConditionChanged;

	public event Action OnKnowAboutProgressChanged;

	public event Action OnQuestSeen;

	public IEnumerable<string> QuestsIds
	{
		get {
			// Completed quests sort first (false orders before true), then newest start date
			// first; for example complete A plus open B started at 200 and C started at 100 gives
			// A, B, C.
			List<string> ids = this._activeQuests.Values.OrderBy(p => !_completeQuestIds.Contains(p.Id)).ThenByDescending(p => p.StartDate).Select(p => p.Id).ToList();

			MakeQuestFirst(ids, FIRST_QUEST_IN_QUEUE);

			return ids;
		}
	}

	/// <summary>
	/// A quest present in both the accepted and the complete set is counted twice.
	/// </summary>
	public int QuestCount { get { return _acceptedQuestIds.Count + _completeQuestIds.Count; } }
	
	public QuestModel(IServiceContainer container) : base(container)
	{
		_activeQuests = new Dictionary<string, Quest>();
		_acceptedQuestIds = new HashSet<string>();
		_completeQuestIds = new HashSet<string>();
		_knownQuestIds = new HashSet<string>();
		_doneQuestIds = new HashSet<string>();
		_progressQuestIds = new HashSet<string>();
	}

	/// <summary>
	/// Swaps rather than shifts: for [a, b, q] the result is [q, b, a]; an absent id (-1) or one
	/// already first leaves the list unchanged.
	/// </summary>
	private void MakeQuestFirst(List<string> list, string questId)
	{
		int index = list.IndexOf(questId);

		if (index <= 0) return;

		var item = list[index];

		list[index] = list[0];
		list[0] = item;
	}

	public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
	{
		// Segment 2 is the quest id, so shorter paths are ignored.
		if (splitPropertyName.Length > 2)
		{
			string id = splitPropertyName[2];
			var questDef = this.Use<IDataCenter>().Definitions.GetDefinition<QuestDefinition>(id);
			if (questDef == null)
				return;

			if (questDef.Type == QuestDefinition.QuestType.QUEST)
				HandleQuestData(splitPropertyName, propertyValue);
		}
	}

	protected void HandleQuestData(string[] splitPropertyName, AJSValue propertyValue)
	{
		string questId = splitPropertyName[2];

		if (splitPropertyName[1] == "accepted")
		{
			Quest quest;

			// Path accepted.<id>: a null value means the quest left the accepted state and is
			// reported as completed; it must already be in _activeQuests or the indexer throws.
			if (splitPropertyName.Length == 3)
			{
				if (propertyValue.IsNull)
				{
					quest = _activeQuests[questId];
					if (_acceptedQuestIds.Contains(questId))
						_acceptedQuestIds.Remove(questId);

					if (OnStateCompleted != null)
						OnStateCompleted(quest);
				}
				else
				{
					// Reuses an existing Quest if one is present, so a repeated accept keeps the
					// original object and conditions.
					quest = AddActiveQuest(questId, propertyValue, false);
					_acceptedQuestIds.Add(questId);

					if (OnStateAccepted != null)
						OnStateAccepted(quest);
				}
			}
            else if (splitPropertyName[3] == "conditions")
            {
                // Path accepted.<id>.conditions.<conditionId>.count or .complete; the quest must
                // already be active.
                string conditionId = splitPropertyName[4];
                quest = _activeQuests[questId];
                if (splitPropertyName[5] == "count")
                {
                    quest.SetConditionCount(conditionId, propertyValue.AsInt);
                    if (OnConditionChanged != null)
                        OnConditionChanged(quest, conditionId);
                }
                else if (splitPropertyName[5] == "complete")
                {
                    // Only the first completion update starts the timer; later ones while the id
                    // is still flagged reuse it.
                    if (!_progressQuestIds.Contains(questId))
                    {
                        _progressQuestIds.Add(questId);

                        var timer = Timer.Create<DummyTimer>();
                        timer.SetTime(15f, 0f);
                        // The callback re-checks the flag because KnowAboutQuestProgress or Clear
                        // may already have removed it, in which case nothing is raised.
                        timer.OnTimeIsUp += (t) =>
                            {
                                t.Stop();
                                if (!_progressQuestIds.Contains(questId))
                                    return;

                                _progressQuestIds.Remove(questId);
                                if (OnKnowAboutProgressChanged != null)
                                    OnKnowAboutProgressChanged();
                            };
                    }
                    // Sets the status after the progress flag so OnConditionChanged handlers
                    // already see the quest as in progress.
                    quest.SetConditionCompletionStatus(conditionId, propertyValue.AsBool);
                    if (OnConditionChanged != null)
                        OnConditionChanged(quest, conditionId);
                }
            }
		}
		else if (splitPropertyName[1] == "completed")
		{
			if (splitPropertyName.Length == 3)
			{
				if (propertyValue.IsNull)
				{
					_completeQuestIds.Remove(questId);
				}
				else
				{
					_completeQuestIds.Add(questId);

                    UserEventLog.LogEvent(UserEventType.quest_completed, null, questId);
                    EventTracker.SendQuestCompleted(questId);
					// Builds the quest in done mode only if it was never accepted; otherwise the
					// accepted instance stays.
					AddActiveQuest(questId, propertyValue, true);
				}
				// Runs for both completion and its removal, clearing any pending progress flag.
				KnowAboutQuestProgress(questId);
			}
		}
		else if (splitPropertyName[1] == "known")
		{
			// A missing or non-boolean value counts as false and removes the known mark.
			bool value = propertyValue.IsBool ? propertyValue.AsBool : false;
			if (value)
			{
				if (!_knownQuestIds.Contains(questId))
					_knownQuestIds.Add(questId);
				KnowAboutQuestProgress(questId);
			}
			else
				_knownQuestIds.Remove(questId);
		}
		else if (splitPropertyName[1] == "done")
		{
			KnowAboutQuestProgress(questId);
			
			if (splitPropertyName.Length == 2 && !propertyValue.IsNull)
			{
				foreach (AJSValue doneQuestId in propertyValue.ToList())
				{
					this._doneQuestIds.Add(doneQuestId.AsString);
					RemoveActiveQuest(questId);
				}
			}
			
			if (splitPropertyName.Length == 3)
			{
				// A null value counts as not done and only clears the done mark; the quest is not
				// restored.
				bool isDone = !propertyValue.IsNull && propertyValue.AsBool;

				if (isDone)
				{
					_doneQuestIds.Add(questId);
					// Removing also drops the id from the accepted and complete sets, so it leaves
					// QuestsIds and GetNewQuests.
					Quest quest = RemoveActiveQuest(questId);

					if (quest != null && OnStateDone != null)
						OnStateDone(quest);
				}
				else
					this._doneQuestIds.Remove(questId);
			}
		}
	}

	private Quest AddActiveQuest(string questId, AJSValue propertyValue, bool isDone)
	{
		Quest result;
		
		// Creation goes through IQuestFactory with the current definitions; an existing entry is
		// returned unchanged and propertyValue is ignored.
		if (!_activeQuests.TryGetValue(questId, out result))
		{
			result = Use<IQuestFactory>().CreateQuest(this.Use<IDataCenter>().Definitions, questId, propertyValue, isDone);
			_activeQuests.Add(questId, result);
		}

		return result;
	}
	
	private Quest RemoveActiveQuest(string questId)
	{
		Quest result;

		// Returns null when the quest was never active, yet still clears both id sets.
		if (_activeQuests.TryGetValue(questId, out result))
		{
			_activeQuests.Remove(questId);
		}

		_acceptedQuestIds.Remove(questId);
		_completeQuestIds.Remove(questId);

		return result;
	}

	public Quest GetQuest(string id)
	{
		if (_activeQuests.ContainsKey(id))
			return _activeQuests[id];

		DebugLogs.D.LogWarning("Common", "No quest with id: " + id);
		return null;
	}

	public Dictionary<string, Quest> AcceptedQuests()
	{
		// Returns the live dictionary, including completed quests, so changes by the caller alter
		// the model.
		return this._activeQuests;
	}

	public IList<string> GetNewQuests()
	{
		// A quest is new only while accepted, not complete, not flagged in progress, not known and
		// not hidden.
		return _acceptedQuestIds.Where(id => !IsQuestComplete(id) && !IsQuestInProgress(id) && !IsKnownQuest(id) && !IsHidden(id)).ToList();
	}

	private bool IsHidden(string id)
	{
		// Safe to index because every accepted id is kept in _activeQuests.
		return _activeQuests[id].Definition.Hidden;
	}

	public bool IsQuestComplete(string id)
	{
		return _completeQuestIds.Contains(id);
	}

	public bool IsQuestDone(string id)
	{
		return this._doneQuestIds.Contains(id);
	}

	public bool IsKnownQuest(string id)
	{
		return _knownQuestIds.Contains(id);
	}

	public bool IsQuestInProgress(string id)
	{
		return _progressQuestIds.Contains(id);
	}

	/// <summary>
	/// Raises OnKnowAboutProgressChanged even when the id was not flagged.
	/// </summary>
	public void KnowAboutQuestProgress(string id)
	{
		_progressQuestIds.Remove(id);
		if (OnKnowAboutProgressChanged != null)
			OnKnowAboutProgressChanged();
	}

	public void MarkQuestSeen()
	{
		if (OnQuestSeen != null)
			OnQuestSeen();
	}

	/// <summary>
	/// Subscribers stay attached; pending progress timers find their ids gone and raise nothing.
	/// </summary>
	public virtual void Clear()
	{
		_activeQuests.Clear();
		_acceptedQuestIds.Clear();
		_completeQuestIds.Clear();
		_knownQuestIds.Clear();
		_doneQuestIds.Clear();
		_progressQuestIds.Clear();
	}
}

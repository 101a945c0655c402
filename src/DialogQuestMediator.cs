/*
 * Backs the quest dialog. DialogQuestViewModel keeps the visible quests and the selected one,
 * rebuilding both when the quest model accepts or completes a quest, and decides what the action
 * button and condition hints do. DialogQuestMediator binds to CurrentQuest, draws title,
 * description and condition progress, and on a click asks for a RewardAction or ConditionAction.
 * It then collects, places an egg, opens the market or moves the camera, and closes.
 * QuestConditionWrapper carries one condition's ids, progress and definition between them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Gui.Dialog;
using Garsatia.Gui;
using UnityEngine;

public class DialogQuestViewModel : ViewModelBase
{
	/// <summary>
	/// FillQuests sets this field directly, so after a refill listeners only hear of it through
	/// UpdateQuests.
	/// </summary>
	private QuestWrapper _currentQuest;

	private readonly  List<QuestWrapper> _quests = new List<QuestWrapper>();

	/// <summary>
	/// The three subscriptions are removed again in OnDispose. The list is built here, so
	/// CurrentQuest already holds the first quest when the view model is created.
	/// </summary>
	public DialogQuestViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
	{
		Use<IDataCenter>().QuestModel.OnConditionChanged += ConditionChangedHandler;
		Use<IDataCenter>().QuestModel.OnStateAccepted += QuestsChanged;
		Use<IDataCenter>().QuestModel.OnStateCompleted += QuestsChanged;
		FillQuests();
	}

	public QuestWrapper CurrentQuest
	{
		get { return _currentQuest; }
		set
		{
			if (_currentQuest == value)
			{
				return;
			}
			_currentQuest = value;
			PropertyChanged(() => CurrentQuest);
		}
	}

	/// <summary>
	/// Prefers the first quest with no active dragon-quest obstacle and falls back to the first
	/// quest of all. Returns null when the list is empty.
	/// </summary>
	private QuestWrapper GetFirstQuest()
	{
		var firstInCollectionQuest = _quests.FirstOrDefault(a => DragonBoxModelId(a) == null);
		return firstInCollectionQuest ?? _quests.FirstOrDefault();
	}

	/// <summary>
	/// Scans every map object of item type dragon_quest and keeps the active ones whose definition
	/// names this quest. Returns the first match, or null when none matches.
	/// </summary>
	public int? DragonBoxModelId(QuestWrapper res)
	{
		var boxes = Use<IDataCenter>().ModelsPool.GetMapObjectsOfMapItemType("dragon_quest");
		var list = boxes.Where(box =>
			{
				var model = Use<IDataCenter>().ModelsPool.GetObjectModel(box) as DragonQuestObstacleMapObjectModel;
				var definition = model.Definition as DragonQuestObstacleDefinition;
				return definition.QuestId == res.Quest.Id && model.IsActive;
			})
			.ToList();

		if (!list.Any())
		{
			return null;
		}
		return list.First();
	}

	/// <summary>
	/// Removes the same three handlers the constructor added and disposes the wrappers this view
	/// model created, before the base cleanup.
	/// </summary>
	protected override void OnDispose()
	{
		Use<IDataCenter>().QuestModel.OnConditionChanged -= ConditionChangedHandler;
		Use<IDataCenter>().QuestModel.OnStateAccepted -= QuestsChanged;
		Use<IDataCenter>().QuestModel.OnStateCompleted -= QuestsChanged;
		_quests.ForEach(a => a.Dispose());
		base.OnDispose();
	}

	private void QuestsChanged(QuestModel.Quest quest)
	{
		UpdateQuests();
	}

	/// <summary>
	/// Only a change on the selected quest matters. The first child condition element with the
	/// matching id is marked complete, and the loop stops there.
	/// </summary>
	private void ConditionChangedHandler(QuestModel.Quest source, string conditionId)
	{
		if (_currentQuest == null || _currentQuest.Quest != source)
		{
			return;
		}
		foreach (var condition in Children.OfType<QuestConditionElementViewModel>())
		{
			if (condition.Condition.ConditionId != conditionId)
			{
				continue;
			}
			condition.ConditionComplete = true;
			break;
		}
	}

	public bool ShowNpcDialog
	{
		get
		{
			// && binds tighter than ||. This is true when exactly one quest is listed and it has
			// an active dragon box. It is also true when, outside the tutorial, the selected quest
			// is still NEW and its definition asks for the NPC dialog.
			return _quests.Count == 1 && DragonBoxModelId(_quests.Single()) != null ||
			       (!Use<IDataCenter>().TutorialModel.InTutrotial && CurrentQuest != null &&
				   CurrentQuest.State == QuestData.State.NEW && CurrentQuest.Quest.Definition.OpenNpcDialog);
		}
	}

	/// <summary>
	/// Disposes the old wrappers before clearing. Keeps quest ids outside the excepted set whose
	/// definitions are not hidden, and wraps each one. The selection is reset to GetFirstQuest, so
	/// any accepted or completed quest moves the selection back.
	/// </summary>
	private void FillQuests()
	{
		_quests.ForEach(a => a.Dispose());
		_quests.Clear();

		var list = Use<IDataCenter>().QuestModel.QuestsIds
			.Except(Use<IDataCenter>().QuestModel.ExceptedQuestsIds)
			.Where(a => !Use<IDataCenter>().QuestModel.GetQuest(a).Definition.Hidden)
			.Select(a => new QuestWrapper(Use<IDataCenter>().QuestModel.GetQuest(a), Use<IDataCenter>().QuestModel)).
			ToList();
		
		_quests.AddRange(list);
		_currentQuest = GetFirstQuest();
	}

	public List<QuestWrapper> Quests
	{
		get { return _quests; }
	}
	
	public bool IsComlete
	{
		get
		{
			// Asks the quest model by id, so a selected quest must exist.
			return Use<IDataCenter>().QuestModel.IsQuestComplete(_currentQuest.Quest.Id);
		}
	}

	public void CollectQuestReward()
	{
		var param = new Dictionary<string, object>
		{
			{ "quest_id", CurrentQuest.Quest.Id }
		};
		Use<ISharedController>().OnAction("collect_quest_reward", param, false);
	}

	/// <summary>
	/// Defers the set_quest_known action and the local seen mark through the coroutine dispatcher
	/// with a zero delay, after calling StopForObject for this view model.
	/// </summary>
	public void SetQuestKnown(string questId)
	{
		Use<CoroutineDispatcher>().StopForObject(this);
		Use<CoroutineDispatcher>().Invoke(this, () => { SetQuestKnownIntrnal(questId); }, 0f);
	}

	private void SetQuestKnownIntrnal(string questId)
	{
		var dictionary = new Dictionary<string, object>
		{
			{ "quest_id", questId }
		};
		Use<ISharedController>().OnAction("set_quest_known", dictionary, false);

		Use<IDataCenter>().QuestModel.MarkQuestSeen();
	}

	/// <summary>
	/// Order matters. No quest gives Close. An unfinished quest gives GoTo, or Close on Web builds.
	/// A finished quest gives Dragon when it rewards any dragon, even if it also rewards buildings,
	/// then BuildingReward, then CollectReward.
	/// </summary>
	public RewardAction GetRewardAction()
	{
		if (CurrentQuest == null)
		{
			return RewardAction.Close;
		}
		if (!IsComlete)
		{
			if (Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.Web)
			{
				return RewardAction.Close;
			}
			return RewardAction.GoTo;
		}
		if (_currentQuest.Quest.Definition.DragonsReward.Count > 0)
		{
			return RewardAction.Dragon;
		}
		if (_currentQuest.Quest.Definition.BuildingsReward.Count > 0)
		{
			return RewardAction.BuildingReward;
		}
		return RewardAction.CollectReward;
	}

	public int BreedingCaveId
	{
		get
		{
			// Looks for a breeding_cave first and for an advanced_breeding_cave only when none
			// exists. With neither it logs a warning and returns -1; otherwise it returns the
			// first id found.
			var itemsIdByType = Use<IDataCenter>().ModelsPool.GetItemsIdByType("breeding_cave");
			if (itemsIdByType == null || itemsIdByType.Count == 0)
			{
				itemsIdByType = Use<IDataCenter>().ModelsPool.GetItemsIdByType("advanced_breeding_cave");
			}
			if (itemsIdByType == null || itemsIdByType.Count == 0)
			{
				DebugLogs.D.LogWarning("Common", "No breeding place!");
				return -1;
			}
			return itemsIdByType[0];
		}
	}

	public NurseryMapObjectModel Nursery
	{
		get
		{
			return Use<IDataCenter>().ModelsPool.GetObjectModel(1) as NurseryMapObjectModel;
		}
	}

	public void ExecuteQuestHintAction(QuestConditionWrapper condition)
	{
		Use<IQuestHintPool>().Execute(condition.Def.HintActionName, condition.Def.HintParams);
	}

	/// <summary>
	/// A hint such as market_dragons opens the category after the prefix, here dragons. Any other
	/// hint is looked up as a definition, and its TypeId becomes the item. Tab stays null in both
	/// cases.
	/// </summary>
	public MarketPosition GetMarketPosition(QuestConditionWrapper condition)
	{
		if (condition.Def.Hint.StartsWith("market_"))
		{
			return new MarketPosition
			{
				Category = condition.Def.Hint.Substring("market_".Length)
			};
		}
		else
		{
			var def = Use<IDataCenter>().Definitions.GetDefinition(condition.Def.Hint);
			
			return new MarketPosition
			{
				Item = def.TypeId
			};
		}
	}

	/// <summary>
	/// The hint is cast to a crop definition, so a hint naming anything else gives null, and
	/// GetFarm then returns null.
	/// </summary>
	public FarmMapObjectModel GetCropFarmId(QuestConditionWrapper condition)
	{
		var def = Use<IDataCenter>().Definitions.GetDefinition(condition.Def.Hint) as CropDefinition;

		return GetFarm(def);
	}

	/// <summary>
	/// Logs a tutorial event on every call, then takes the first match in this order: a named hint
	/// action, the hint breed, a market_ prefix, the hint crops, then the type of the definition
	/// the hint names. A hint market_eggs yields Market even if a definition of that name exists.
	/// Anything unmatched yields None.
	/// </summary>
	public ConditionAction GoToCondition(QuestConditionWrapper condition)
	{
		var def = condition.Def;

		TutorialLogger.Instance.LogEvent(TutorialLogger.GetEventId("go_to_quest_condition_{0}", def));

		if (def.HintActionName != null)
		{
			return ConditionAction.HintAction;
		}

		bool isItem = Use<IDataCenter>().Definitions.HasDefinition(def.Hint);

		if (def.Hint == "breed")
		{
			return ConditionAction.Breed;
		}

		if (def.Hint.StartsWith("market_"))
		{
			return ConditionAction.Market;
		}

		if (def.Hint == "crops")
		{
			return ConditionAction.Crop;
		}

		if (isItem)
		{
			var itemDef = Use<IDataCenter>().Definitions.GetDefinition(def.Hint);

			if (itemDef is CropDefinition)
			{
				return ConditionAction.Crop;
			}
			if (itemDef is DragonDefinition || itemDef is MapObjectDefinition || itemDef is IslandDefinition)
			{
				return ConditionAction.Market;
			}
		}

		return ConditionAction.None;
	}

	/// <summary>
	/// Returns the first farm whose CropId is 0 and whose farm definition lists this crop's TypeId,
	/// or null.
	/// </summary>
	private FarmMapObjectModel GetFarm(CropDefinition def)
	{
		if (def == null)
			return null;

		return Use<IDataCenter>().ModelsPool.GetObjects<FarmMapObjectModel>(a => a.CropId == 0 &&
			((FarmDefinition)a.Definition).CropIds.Contains(def.TypeId)).FirstOrDefault();
	}

	/// <summary>
	/// Only view models that are already children are removed; the rest are ignored.
	/// </summary>
	public void DeleteChildren(IEnumerable<IViewModel> vms)
	{
		foreach (var child in vms)
		{
			if (Children.Contains(child))
			{
				Children.Remove(child);
			}
		}
	}

	/// <summary>
	/// Rebuilds the list, which also reselects the first quest, then notifies both properties so
	/// the bound view redraws.
	/// </summary>
	public void UpdateQuests()
	{
		FillQuests();
		PropertyChanged(() => Quests);
		PropertyChanged(() => CurrentQuest);
	}

	public void PlaceEgg()
	{
		// The id is read now, so the reward collected in the egg helper's callback belongs to the
		// quest selected at the click, even if the selection changes before the callback runs.
		string questId = CurrentQuest.Quest.Id;

		Use<IEggHelper>().PlaceEgg(nurceryId =>
		{
			SharedLogicCommands.CollectQuestReward(questId);
		}, null);
	}
}

/// <summary>
/// Where the market dialog opens; GetMarketPosition fills either Category or Item.
/// </summary>
public class MarketPosition
{
	public string Category;
	public string Tab;
	public string Item;
}

public class QuestConditionElementViewModel : ViewModelBase
{
	public QuestConditionWrapper Condition;

	public QuestConditionElementViewModel(IServiceContainer container, IViewModelFactory factory) : base(container,
		factory)
	{
	}

	/// <summary>
	/// The setter does nothing until a Condition is assigned. Otherwise it stores the flag on the
	/// wrapper and notifies the binding.
	/// </summary>
	public bool ConditionComplete
	{
		get { return Condition.Completed; }
		set
		{
			if (Condition == null)
			{
				return;
			}
			Condition.Completed = value;
			PropertyChanged(() => ConditionComplete);
		}
	}

	public void BuyQuestState(QuestConditionWrapper vo)
	{
		var param = new Dictionary<string, object>
		{
			{ "quest_id", vo.QuestId },
			{ "condition_id", vo.ConditionId }
		};
		Use<ISharedController>().OnAction("buy_quest_state", param, false);
	}
}

/// <summary>
/// One condition as the dialog shows it. CompleteProgress is the count reached so far, and Def
/// holds the target count and the hint.
/// </summary>
public class QuestConditionWrapper
{
	public string QuestId;
	public string ConditionId;

	public bool Completed;
	public int CompleteProgress;
	public QuestConditionDefinition Def;
}

public class RareDragonMediator : ViewBase
{
	protected DragonObjectModel mDragon;

	public override ViewType ViewType
	{
		get { return ViewType.Unknown; }
	}
}

/// <summary>
/// The quest dialog: the selected quest's title, description and conditions with their progress,
/// and one button whose action follows the quest state (go to the goal, collect, place the egg).
/// </summary>
[PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(DialogQuestMediator), "DialogQuest")]
public class DialogQuestMediator : ViewBaseForViewModel<DialogQuestViewModel>
{
	[SerializeField]
	private UILabel mTitleLabel;

	[SerializeField]
	private UILabel mDescriptionLabel;

	[SerializeField]
	private UILabel mConditionsLabel;

	[SerializeField]
	private UILabel mActionLabel;

	[SerializeField]
	private UIButton mActionButton;

	[SerializeField]
	private UIButton mCloseButton;

	public override ViewType ViewType
	{
		get { return ViewType.Dialog; }
	}

	/// <summary>
	/// The binding in PrepareBindings writes the view model's CurrentQuest here, so each change
	/// redraws through ShowQuest. Reads go straight to the view model.
	/// </summary>
	public QuestWrapper CurrentQuest
	{
		get { return ViewModel.CurrentQuest; }
		set { ShowQuest(value); }
	}

	protected override void PrepareBindings()
	{
		base.PrepareBindings();
		Bind(() => CurrentQuest, model => model.CurrentQuest);
	}

	/// <summary>
	/// Reads ViewModel.CurrentQuest, so the view model must be attached before this runs. A
	/// selected quest is marked known before it is drawn.
	/// </summary>
	public void Init()
	{
		Events.Map(mCloseButton.onClick, Close);
		Events.Map(mActionButton.onClick, OnActionClick);
		RegisterTutorialObject("ActionButton", mActionButton.gameObject);
		if (ViewModel.CurrentQuest != null)
		{
			ViewModel.SetQuestKnown(ViewModel.CurrentQuest.Quest.Id);
		}
		ShowQuest(ViewModel.CurrentQuest);
	}

	/// <summary>
	/// The Select is lazy: each enumeration builds fresh wrappers from the quest's current
	/// completion and counts.
	/// </summary>
	private IEnumerable<QuestConditionWrapper> Conditions(QuestWrapper quest)
	{
		QuestDefinition definition = quest.Quest.Definition;
		return definition.Conditions.Select(id => new QuestConditionWrapper
		{
			QuestId = quest.Quest.Id,
			ConditionId = id,
			Def = definition.GetCondition(id),
			Completed = quest.Quest.GetConditionCompleted(id),
			CompleteProgress = quest.Quest.GetConditionCount(id)
		});
	}

	/// <summary>
	/// With no quest the labels clear and the button reads ok_button. Each condition line is name,
	/// progress, target and a plus when done: progress 3 of Count 5 gives "Name 3/5", and a
	/// completed one gives "Name 5/5 +". A missing Count shows as 1.
	/// </summary>
	private void ShowQuest(QuestWrapper quest)
	{
		if (quest == null)
		{
			mTitleLabel.text = string.Empty;
			mDescriptionLabel.text = string.Empty;
			mConditionsLabel.text = string.Empty;
			mActionLabel.text = Locale.Instance.GetString("ok_button");
			return;
		}
		QuestDefinition definition = quest.Quest.Definition;
		mTitleLabel.text = Locale.Instance.GetString(definition.Title);
		mDescriptionLabel.text = Locale.Instance.GetString(definition.Description);
		mConditionsLabel.text = string.Join("\n", Conditions(quest).Select(c => string.Format("{0} {1}/{2}{3}",
			Locale.Instance.GetString(c.Def.Name), c.CompleteProgress, c.Def.Count ?? 1, c.Completed ? " +" : string.Empty)).ToArray());
		RewardAction action = ViewModel.GetRewardAction();
		// go_to for GoTo, ok_button for Close, and collect for every other action.
		mActionLabel.text = Locale.Instance.GetString(action == RewardAction.GoTo ? "go_to" : action == RewardAction.Close ? "ok_button" : "collect");
	}

	private void OnActionClick()
	{
		switch (ViewModel.GetRewardAction())
		{
			case RewardAction.GoTo:
				// Targets the first condition not yet completed. The dialog closes first, and
				// nothing more happens when every condition is complete.
				QuestConditionWrapper condition = Conditions(ViewModel.CurrentQuest).FirstOrDefault(c => !c.Completed);
				Close();
				if (condition != null)
				{
					GoTo(condition);
				}
				break;
			case RewardAction.Dragon:
				ViewModel.PlaceEgg();
				Close();
				break;
			case RewardAction.BuildingReward:
			case RewardAction.CollectReward:
				ViewModel.CollectQuestReward();
				Close();
				break;
			default:
				Close();
				break;
		}
	}

	/// <summary>Leads to where the condition is met: the market, the farm or cave on the map, or the hint's own action.</summary>
	private void GoTo(QuestConditionWrapper condition)
	{
		// Results without a case here, such as None, do nothing, and the dialog is already closed
		// by then.
		switch (ViewModel.GoToCondition(condition))
		{
			case ConditionAction.HintAction:
				ViewModel.ExecuteQuestHintAction(condition);
				break;
			case ConditionAction.Market:
				MarketPosition position = ViewModel.GetMarketPosition(condition);
				GuiManager.I.ShowDialog<DialogMarketMediatorBase>().Init(position.Category, position.Tab, position.Item, true, true, null);
				break;
			case ConditionAction.Crop:
				FarmMapObjectModel farm = ViewModel.GetCropFarmId(condition);
				if (farm != null)
				{
					// The camera moves only when a farm that can take the crop was found.
					MoveCameraTo(farm.ItemId);
				}
				break;
			case ConditionAction.Breed:
				MoveCameraTo(ViewModel.BreedingCaveId);
				break;
		}
	}

	private void MoveCameraTo(int itemId)
	{
		// Does nothing when the map has no IMapObjectView for the id.
		IMapObjectView view = MapView.GetView(itemId) as IMapObjectView;
		if (view != null)
		{
			view.MoveCamera(GameCamera);
		}
	}
}

/*
 * Holds the quest and the optional dragon quest model that the quest-complete dialog shows, and
 * turns them into reward collection commands. SetModels has to run before any reward call. A
 * non-null dragon model makes every collection go to the dragon quest by ItemId; otherwise the
 * quest Id is used. PlaceEgg takes its reward snapshot before the egg helper is called, so the
 * callback collects for the models set at that moment.
 */
using System.Runtime.InteropServices;

public class DialogQuestCompleteViewModel : ViewModelBase
{
    private QuestModel.Quest _quest;
    private DragonQuestObstacleMapObjectModel _dragonQuestModel;

    public DialogQuestCompleteViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
    {}

    public QuestModel.Quest QuestModel
    {
        get
        {
            return _quest;
        }
    }

    public DragonQuestObstacleMapObjectModel DragonQuestModel
    {
        get
        {
            return _dragonQuestModel;
        }
    }

    public string QuestId
    {
        get
        {
            // Returns an empty string instead of null when there is no quest or no id, so it can
            // go straight into log text.
            return _quest != null ? (_quest.Id ?? string.Empty) : string.Empty;
        }
    }

    public string DragonQuestModelId
    {
        get
        {
            return _dragonQuestModel != null ? (_dragonQuestModel.TypeId ?? string.Empty) : string.Empty;
        }
    }

    public void PlaceEgg()
    {
        var rewardInfo = Reward;
        // rewardInfo is captured before the asynchronous egg placement. The nursery id passed to
        // the callback is ignored.
        Use<IEggHelper>().PlaceEgg(nurceryId => { CollectReward(rewardInfo); }, null, true);
    }

    public void CollectReward()
    {
        CollectReward(Reward);
    }

    /// <summary>
    /// The dragon model takes precedence. With no dragon model, _quest must be set, because its Id
    /// is read without a null check.
    /// </summary>
    private RewardInfo Reward
    {
        get
        {
            bool isDragonQuest = _dragonQuestModel != null;
            int dragonQuestRewardid = isDragonQuest ? _dragonQuestModel.ItemId : -1;
            string questId = isDragonQuest ? string.Empty : _quest.Id;
            RewardInfo rewardInfo = new RewardInfo();
            rewardInfo.IsDragonQuest = isDragonQuest;
            rewardInfo.DragonQuestRewardid = dragonQuestRewardid;
            rewardInfo.QuestId = questId;
            return rewardInfo;
        }
    }

    /// <summary>
    /// Sends exactly one shared-logic command: the dragon quest reward by item id, or the quest
    /// reward by quest id.
    /// </summary>
    private static void CollectReward(RewardInfo rewardInfo)
    {
        if (rewardInfo.IsDragonQuest)
        {
            SharedLogicCommands.CollectDragonQuestReward(rewardInfo.DragonQuestRewardid);
        }
        else
        {
            SharedLogicCommands.CollectQuestReward(rewardInfo.QuestId);
        }
    }

    /// <summary>
    /// Passing null for dragonQuestModel puts the dialog into normal quest mode.
    /// </summary>
    public void SetModels(QuestModel.Quest quest, DragonQuestObstacleMapObjectModel dragonQuestModel)
    {
        _quest = quest;
        _dragonQuestModel = dragonQuestModel;
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    private struct RewardInfo
    {
        public bool IsDragonQuest { get; set; }
        public int DragonQuestRewardid { get; set; }
        public string QuestId { get; set; }
    }
}

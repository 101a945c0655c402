/*
 * Reads a quest, tutorial or achievement from its data hash: its kind, display texts and icons,
 * NPC dialog lines, sharing options, completion conditions and rewards. The constructor presets
 * the kind to QUEST and the building and dragon reward lists to empty. Parse then overwrites
 * whatever the hash supplies. Conditions are generated as QuestConditionDefinition objects keyed
 * by property name and looked up with GetCondition.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Gui.Dialog;

using UnityEngine;

public class QuestDefinition : BaseDefinition, INpcData
{
    public enum QuestType
    {
        QUEST,
        TUTORIAL,
        ACHEVEMENT
    }



    /// <summary>
    /// Field initializers run before the base constructor, so both collections exist when Parse
    /// runs from this constructor.
    /// </summary>
    private List<string> mNpcDialogs = new List<string>();
    private Dictionary<string, QuestConditionDefinition>  mConditions = new Dictionary<string, QuestConditionDefinition>();

    public QuestDefinition(string typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        // Default kind; Parse replaces it only for a tutorial section or a true achievement flag.
        Type = QuestType.QUEST;

        BuildingsReward = new List<string>();
        // Starting empty means these lists are never null, even when the hash has no rewards.
        DragonsReward = new List<string>();

        Parse(hash);
    }

    public bool Hidden { get; private set; }

    public string Title { get; private set; }
    public string Description { get; private set; }
    public string SmallIcon { get; private set; }
    public string MediumIcon { get; private set; }
    public string BigIcon { get; private set; }
    public string HugeIcon { get; private set; }
    public bool NeedStream { get; private set; }
    public StreamPost StreamOptions { get; private set; }
    public string EventId { get; private set; }
    public bool OpenNpcDialog { get; private set; }
    public NPCDialogOptions NpcDialogOptions { get; private set; }

    public int ConditionsCount { get { return mConditions.Count; } }
    public IEnumerable<string> Conditions { get { return mConditions.Keys; } }
    /// <summary>
    /// Each read returns a new array copy of the dialog lines.
    /// </summary>
    public string[] NpcDialogs { get { return mNpcDialogs.ToArray(); } }

    
    public int ExpReward { get; private set; }
    public int GameBalanceReward { get; private set; }
    public int RealBalanceReward { get; private set; }
    public int FoodReward { get; private set; }
    public List<string> BuildingsReward { get; private set; }
    public List<string> DragonsReward { get; private set; }

    public QuestType Type { get; private set; }
    /// <summary>
    /// Null unless the hash has tutorial.stages.
    /// </summary>
    public List<TutorialStageDefinition> TutorialStages { get; private set; }

    private void Parse(AJSValue hash)
    {
        if (hash.HasProperty("hidden"))
        {
            Hidden = hash["hidden"].AsBool;
        }

        // A tutorial section takes precedence: a quest with both a tutorial section and a true
        // achievement flag is typed TUTORIAL.
        if (hash.HasProperty("tutorial"))
        {
            Type = QuestType.TUTORIAL;
            var tutorial = hash["tutorial"];

            if (tutorial.HasProperty("stages"))
            {
                List<AJSValue> stagesList = tutorial["stages"].ToList();
                TutorialStages = new List<TutorialStageDefinition>();

                foreach (AJSValue stage in stagesList)
                {
                    // Stages get an empty type id and share this definition's generator, in list
                    // order.
                    TutorialStages.Add(new TutorialStageDefinition(string.Empty, stage, _defGenerator));
                }
            }
        }
        else if (hash.HasProperty("achievement") && hash["achievement"].AsBool)
        {
            Type = QuestType.ACHEVEMENT;
        }            

        if (hash.HasProperty("sharing"))
        {
            // The presence of a sharing section alone turns streaming on, whatever it contains.
            NeedStream = true;

            AJSValue streamOptions = hash["sharing"];
            StreamOptions = ParseStreamOptions(streamOptions);
        }

        if (hash.HasProperty("event_id"))
        {
            EventId = hash["event_id"].AsString;
        }

        if (hash.HasProperty("view"))
        {
            AJSValue viewVar = hash["view"];

            if (viewVar != null)
            {
                // title and description are required inside view. Inside pics, small, medium and
                // big are required, while huge falls back to an empty string.
                Title = viewVar["title"].AsString;
                Description = viewVar["description"].AsString;

                if (viewVar.HasProperty("pics"))
                {
                    AJSValue picsVar = viewVar["pics"];

                    if (picsVar != null)
                    {
                        SmallIcon = picsVar["small"].AsString;
                        MediumIcon = picsVar["medium"].AsString;
                        BigIcon = picsVar["big"].AsString;
                        HugeIcon = picsVar.HasProperty("huge") ? picsVar["huge"].AsString : string.Empty;
                    }
                }

		        if(viewVar.HasProperty("npc_dialog"))
                {
                    AJSValue npcDialogsVar = viewVar["npc_dialog"];

		            if(npcDialogsVar != null)
                    {
			            foreach (AJSValue lineVar in npcDialogsVar.ToList())
                        {
                            // Lines are appended in list order; a missing npc_dialog leaves the
                            // list empty.
                            mNpcDialogs.Add(lineVar.AsString);
                        }
                    }
                }

                if(viewVar.HasProperty("open_dialog"))
                {
                    AJSValue dialogSign = viewVar["open_dialog"];

                    // Non-boolean open_dialog values are ignored, leaving OpenNpcDialog false.
                    if (dialogSign.IsBool)
                    {
                        OpenNpcDialog = dialogSign.AsBool;
                    }
                }
            }
        }

        if (hash.HasProperty("complete"))
        {
            AJSValue completeVar = hash["complete"];

            if(completeVar != null && completeVar.HasProperty("conditions"))
            {
                AJSValue conditionsVar = completeVar["conditions"];

                if(conditionsVar != null)
                {
		            foreach (string key in conditionsVar.GetPropertyNames())
                    {
                        // Each condition gets its property name as type id, which is also the key
                        // GetCondition uses.
                        mConditions.Add(key, _defGenerator.GenerateDefinition<QuestConditionDefinition>(key, conditionsVar[key]));
                    }
                }
            }
        }

        // Same reward layout as in QuestConditionDefinition: resource amounts stay 0 when absent,
        // and the building and dragon lists are replaced only when present.
        if (hash.HasProperty("rewards"))
        {
            AJSValue reward = hash.GetProperty("rewards");

            if (reward.HasProperty("resources"))
            {
                AJSValue resources = reward.GetProperty("resources");

                if (resources.HasProperty("xp"))
                {
                    ExpReward = resources.GetProperty("xp").AsInt;
                }
                
                if (resources.HasProperty("game_balance"))
                {
                    GameBalanceReward = resources.GetProperty("game_balance").AsInt;
                }

                if (resources.HasProperty("real_balance"))
                {
                    RealBalanceReward = resources.GetProperty("real_balance").AsInt;
                }

                if (resources.HasProperty("food"))
                {
                    FoodReward = resources.GetProperty("food").AsInt;
                }
            }

            if (reward.HasProperty("buildings"))
            {
                List<AJSValue> buildings = reward.GetProperty("buildings").ToList();
                BuildingsReward = new List<string>();
                
                foreach (AJSValue building in buildings)
                {
                    BuildingsReward.Add(building.AsString);
                }
            }

            if (reward.HasProperty("dragons"))
            {
                List<AJSValue> dragons = reward.GetProperty("dragons").ToList();
                DragonsReward = new List<string>();
                
                foreach (AJSValue dragon in dragons)
                {
                    DragonsReward.Add(dragon.AsString);
                }
            }
        }

    }

    private StreamPost ParseStreamOptions(AJSValue streamOptions)
    {
        if (streamOptions != null)
        {
            // Stream options get an empty type id; a null section gives null.
            return _defGenerator.GenerateDefinition<StreamPost>(string.Empty, streamOptions);
        }
        return null;
    }

    public QuestConditionDefinition GetCondition(string typeId)
    {
        // Unknown condition ids give null.
        return mConditions.ContainsKey(typeId) ? mConditions[typeId] : null;
    }
}

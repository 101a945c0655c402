/*
 * Builds the progress record for one quest condition from its stored value, using the quest
 * definition to choose the condition class and to fill in completed conditions.
 */
using System;
using Assets.Scripts.GameData.Definitions;


public class QuestConditionFactory
{
    public QuestConditionFactory()
    {
    }

    public QuestModel.Quest.QuestCondition CreateCondition(AJSValue model, QuestDefinition def, string id, bool done = false)
    {
        QuestModel.Quest.QuestCondition questCondition;
        // Achievement quests get an AchievementCondition, which also records whether its reward
        // was collected; a missing reward_collected reads as false.
        if (def.Type == QuestDefinition.QuestType.ACHEVEMENT)
        {
            questCondition = new AchievementsModel.Achievement.AchievementCondition();
            if (model != null && model.IsObject)
            {
                (questCondition as AchievementsModel.Achievement.AchievementCondition).RewardCollected = model.HasProperty("reward_collected") && model["reward_collected"].AsBool;
            }
        }
        else
            questCondition = new QuestModel.Quest.QuestCondition();           

        // Count and Complete come from the value only when it is an object: absent properties
        // default to 0 and false, while a null or non-object value leaves them as the constructor
        // set them.
        if (model != null && model.IsObject)
        {
            questCondition.Count = model.HasProperty("count") ? model.GetProperty("count").AsInt : 0;
            questCondition.Complete = model.HasProperty("complete") ? model.GetProperty("complete").AsBool : false;
        }
        questCondition.Id = id;

        // done overrides stored progress: Complete becomes true and Count becomes the definition's
        // target, or 1 when the target is null; for example, a target of 5 gives Count 5 whatever
        // was stored.
        if (done)
        {
            questCondition.Complete = true;
            questCondition.Count = def.GetCondition(id).Count == null ? 1 : (int)def.GetCondition(id).Count;
        }

        return questCondition;
    }

}

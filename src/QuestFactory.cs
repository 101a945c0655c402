/*
 * Creates quest models from a definition id and a stored value, choosing an achievement or a plain
 * quest by the definition's type.
 */
using Assets.Scripts.GameData.Definitions;


public class QuestFactory : ServiceBase, IQuestFactory
{
    /// <summary>
    /// One condition factory is shared by every quest this service creates.
    /// </summary>
    private readonly QuestConditionFactory _factory = new QuestConditionFactory();
    public QuestFactory()
    {
    }

    public QuestModel.Quest CreateQuest(Definitions defs, string questId, AJSValue questValue, bool done = false)
    {
        // The definition decides the class, while questValue and done are passed through
        // unchanged.
        var proto = defs.GetDefinition<QuestDefinition>(questId);

        QuestModel.Quest quest;
        if (proto.Type == QuestDefinition.QuestType.ACHEVEMENT)
        {
            quest = new AchievementsModel.Achievement(_factory, questValue, questId, proto, done);
        }
        else
        {
            quest = new QuestModel.Quest(_factory, questValue, questId, proto, done);
        }

        return quest;
    }
}

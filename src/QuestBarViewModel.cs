/*
 * Lets a quest bar mark a quest as known through the shared controller and wrap a quest from the
 * data center's quest model for display.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestBarViewModel : ViewModelBase
{
    public QuestBarViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
    {}

    public void SetQuestKnown(string questId)
    {
        var parameters = new Dictionary<string, object>{{"quest_id", questId}};
        Use<ISharedController>().OnAction("set_quest_known", parameters, false);
    }

    public QuestWrapper CreateQuestWrapper(string questId)
    {
        // Each call returns a new wrapper subscribed to model events; the caller must Dispose it
        // to unsubscribe.
        return new QuestWrapper(Use<IDataCenter>().QuestModel.GetQuest(questId), Use<IDataCenter>().QuestModel);
    }
}

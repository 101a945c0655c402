using UnityEngine;

/// <summary>
//	Фабрика создания квестов.
//
//	Task-Force: Выставыление целей, создание квестов, по текущему состоянию модели
/// </summary>
public interface IQuestFactory : IServiceBase, IModelService
{
    /// <summary>
    /// done defaults to false, so a quest is created unfinished unless the caller says otherwise.
    /// </summary>
    QuestModel.Quest CreateQuest(Definitions defs, string questId, AJSValue questValue, bool done = false);
}

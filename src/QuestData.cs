/// <summary>
/// Maps a quest to a display state by checking the model in priority order: complete gives FINISH,
/// then in progress PROGRESS, then known NONE, otherwise NEW.
/// </summary>
public class QuestData
{
    public enum State
    {
        NONE,
        NEW,
        FINISH,
        PROGRESS
    }

    static public State GetQuestState(QuestModel _model, QuestModel.Quest _quest)
    {
        State state;

        if (_model.IsQuestComplete(_quest.Id))
            state = State.FINISH;
        else if (_model.IsQuestInProgress(_quest.Id))
            state = State.PROGRESS;
        else if (_model.IsKnownQuest(_quest.Id))
            state = State.NONE;
        else
            state = State.NEW;

        return state;
    }
}
